/*
 * Shared base for resource-producing buildings, managing a collect button shown above the
 * building. Subclasses decide when the button appears and what collecting does through
 * CanShowCollect, CanCollectAll and CollectResource. SubUpdate and OnPullDown pass those answers
 * into the private ShowCollect(bool, bool), which caches the last state and touches the UI only
 * when it changes. Selecting the building while the button shows collects at once.
 */
using UnityEngine;
using AutoGenerate.Type;
using AutoGenerate.Data;
using Message;

abstract class BuildingResourceBase : BuildingBase {

	protected ItemButton _btnCollect;
	/// <summary>
	/// Last shown state; ShowCollect(bool, bool) returns early when both flags match the request.
	/// </summary>
	private bool _bShowCollect;
	private bool _bCollectAll;
    private long _produceRecordTime = 0;
	
    protected abstract bool CanShowCollect();
    protected abstract bool CanCollectAll();
    protected abstract bool IsFull();
	public abstract void CollectResource();

	protected BuildingResourceBase(Role role, TileMap tilemap, Vector3 pos, int buildingType, int buildSize, int blockSize)
        : base(role, tilemap, pos, buildingType, buildSize, blockSize) {
			// Every instance subscribes OnDebugCheat to the debug message channel.
			MsgCenter.DebugCenter.AddListener(OnDebugCheat, MsgInternalDefine.Debug);
    }
	
	protected override void CreateUI()
    {
        base.CreateUI();
        // Resets the cached state so the next SubUpdate rebuilds the button.
        _bShowCollect = false;
    }
	
	protected virtual void ShowCollect()
    {
        if (_topHintManager == null)
            return;

        if (_btnCollect == null)
        {
            GameObject go = ObjectPoolManager.Instance.CreateObject("ui/BtnResourceCollect");
            go.name = ((BuildingType)(BuildingType)).ToString() + "_btnCollect";
            _btnCollect = go.GetComponentInChildren<ItemButton>();
            Level.Instance.AttachGameUI(_btnCollect.transform);
            _btnCollect.SetBtnCallback(0, OnCollect);
			_btnCollect.DeActive();
            _topHintManager.Add(go, TopHintType.BtnResourceCollect, 4f);
            _topHintManager.Sort();
        }

        _topHintManager.Show(TopHintType.BtnResourceCollect);
        _topHintManager.RePosition();
        _btnCollect.transform.localScale = Vector3.one;
    }
	
    protected void HideCollect()
    {
        if (_topHintManager == null)
            return;

        if (_btnCollect == null)
            return;

        _topHintManager.Remove(_btnCollect.gameObject);
        ObjectPoolManager.Instance.RemoveObject("ui/BtnResourceCollect", _btnCollect.gameObject);
        _btnCollect = null;
    }
    /// <summary>
    /// Normal mode only. If ShowCollect() could not create the button because there is no top hint
    /// manager, the cache is reset so a later call tries again. The frame is red when CanCollectAll
    /// is false.
    /// </summary>
    private void ShowCollect(bool bShow, bool bCollectAll = false)
    {
        if (Level.Instance.gameScene.GameMode != SceneBase.GameModeType.Normal)
            return;
        if (_bShowCollect == bShow && _bCollectAll == bCollectAll)
            return;

        _bShowCollect = bShow;
        _bCollectAll = bCollectAll;

        if (bShow)
        {
            ShowCollect();
            if (_btnCollect == null)
            {
                _bShowCollect = false;
                return;
            }
            bool bAvailabe = !bCollectAll;
            _btnCollect.SetFrameSprite(bAvailabe ? "ResourceCollectStatusRed" : "ResourceCollectStatus");
        }
        else
        {
            HideCollect();
        }
    }
	
	private void OnCollect(int idx)
	{
		CollectResource();
	}
	
	protected override void SubUpdate()
	{
		base.SubUpdate();
		if(!_isSelected)
			ShowCollect(CanShowCollect(), CanCollectAll());
	}
	
	/// <summary>
	/// Ignored on destroyed buildings. If the button is showing, selecting collects and hides it
	/// before the base selection logic runs.
	/// </summary>
	public override void OnSelect()
	{
		if(IsDestroyed())
			return;
		_isSelected = true;
		if(_bShowCollect)
		{
			CollectResource();
			ShowCollect(false, false);
		}
		base.OnSelect();
	}

	/// <summary>
	/// On deselect the button state is recomputed at once, because SubUpdate skips selected
	/// buildings.
	/// </summary>
	public override void OnPullDown(bool onlyRelease)
	{
		base.OnPullDown (onlyRelease);
		_isSelected = false;
		ShowCollect(CanShowCollect(), CanCollectAll());
	}
    protected override void OnPauseProcess(long endTime)
    {
        base.OnPauseProcess(endTime);
        
    }
	
	public override BuildingRecord CreateBuildingRecord()
    {
        return new RecordBuildingResource();
    }
	
	/// <summary>
	/// The body returns in every case, so any reaction to debug messages has to come from an
	/// override.
	/// </summary>
	protected virtual void OnDebugCheat(MsgBase msg)
	{
		if (this == null)
			return;
	}
}
