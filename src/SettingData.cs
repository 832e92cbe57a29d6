/*
 * Holds the music, sound effect and rate-popup settings. Each setter applies its change and saves
 * the whole record through RMS at once. The stream layout is three bools followed by the popup
 * date as ticks.
 */
using System;
using System.IO;

/// <summary>
/// 声音与界面设置
/// </summary>
internal class SettingData : IRecordData
{
	private bool _musicOn = true;
	private bool _sfxOn = true;
	private bool _neverShowPopup = false;
	private DateTime _dateTimeForPopupRate = DateTime.Now;

	/// <summary>
	/// 音乐开关
	/// </summary>
	public bool MusicOn
	{
		get	{ return _musicOn; }
		set
		{
			_musicOn = value;
			AudioManager.Instance.SetMusicOn(value);
			AudioManager.Instance.SetEnvmOn(value);
			SaveRecord();
		}
	}

	/// <summary>
	/// 音效开关
	/// </summary>
	public bool SfxOn
	{
		get	{ return _sfxOn; }
		set
		{
			_sfxOn = value;
			AudioManager.Instance.SetSfxOn(value);
			SaveRecord();
		}
	}

    public bool NeedPopup
    {
        // Only the day of the month is compared, so a popup dismissed on 5 March is not shown
        // again on 5 April. It also stays hidden while an event runs or after NeverShowPopupRate
        // is set.
        get { return !_neverShowPopup && !EventManage.Instance.GetEventRun && (_dateTimeForPopupRate.Day != DateTime.Now.Day); }
        // Only false has an effect: it stamps the current time and saves, which hides the popup
        // for the rest of that day. True is ignored.
        set { if (value == false) { _dateTimeForPopupRate = DateTime.Now; SaveRecord(); } }
    }

	public bool NeverShowPopupRate
	{
		get	{ return _neverShowPopup; }
		set	{ _neverShowPopup = value; SaveRecord(); }
	}

	public void OnNeverShowPopupRateCallBack(string param)
	{
		NeverShowPopupRate = true;
	}

	#region Implementation of IRecordData

	public RecordDataType GetRecordDataType()
	{
		return RecordDataType.Setting;
	}
	
	public short GetRecordVersion()
	{
		return 2;
	}

	public string GetDataSubfix()
	{
		return string.Empty;
	}
	
	public void WriteToStream(MemoryStream stream)
	{
		RecordHelper.WriteBool(stream, _musicOn);
		RecordHelper.WriteBool(stream, _sfxOn);
		RecordHelper.WriteBool(stream, _neverShowPopup);
		RecordHelper.WriteLong(stream, _dateTimeForPopupRate.Ticks);
	}

	public void ReadFromStream(MemoryStream stream)
	{
		_musicOn = RecordHelper.ReadBool(stream);
		_sfxOn = RecordHelper.ReadBool(stream);
		_neverShowPopup = RecordHelper.ReadBool(stream);
		_dateTimeForPopupRate = new DateTime(RecordHelper.ReadLong(stream));
	}

	#endregion

	public void SaveRecord()
	{
		RMS.Instance.SaveRecord(this);
	}
}
