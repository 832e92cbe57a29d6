/*
 * Plays game audio through fixed pools of AudioSources owned by a singleton that is created on
 * demand and survives scene loads. ClearClip tears down any existing sources, empties the clip
 * cache and calls LoadAudioSource to build the pools. It therefore has to run before PlayClip, the
 * volume properties or the Set*On switches, which use those sources without checking the arrays.
 * Clips are loaded by name from the Resources "Audios" folder on first request and cached, and
 * each AudioType routes to its own source or pool. Volumes are kept in private fields and pushed
 * to the sources by the property setters.
 */
using UnityEngine; 
using System.Collections.Generic; 

[System.Serializable]
public class AudioManager : MonoBehaviour {
	/// <summary>
	/// Size of the general sound-effect pool. It is read only when LoadAudioSource allocates the
	/// pool, so a change takes effect on the next ClearClip.
	/// </summary>
	public int sourceNumber = 8;
	/// <summary>
	/// Size of the reserve pool, used only when PlayClip is called with force and every general
	/// pool source is busy.
	/// </summary>
	public int importantSourceNumber = 4;

	AudioSource[] _sfxSources;
	AudioSource[] _sfxSourcesImportant;
	AudioSource _vfxSource;
	AudioSource _musicSource;	
	AudioSource _envmSource;

	/// <summary>
	/// Public counters that ResetSoundCount sets back to zero.
	/// </summary>
	public float _soundLastFootman = 0f;
	public float _soundLastSniper = 0f;
	public float _soundLastGreed = 0f;
	public float _soundLastBomb = 0f;
	public float _soundLastGolem = 0f;

	private float _musicVolume = 1f;
	private float _sfxVolume = 1f;
	private float _envmVolume = 1f;

	
	/// <summary>
	/// Cache from clip name to loaded clip. A name that failed to load stays mapped to null, so
	/// later requests for it return false without another Resources.Load.
	/// </summary>
	Dictionary<string,AudioClip> _clips = new Dictionary<string,AudioClip>();
	public enum AudioType {sfx,vfx,envm,bg};

	//singleton
	private static AudioManager _instance = null;
	public static AudioManager Instance{
		//will lazily initialize singleton
		get{
			if(_instance == null)
			{
				GameObject new_inst = new GameObject ("__AudioManager");	//name and create object
				// AddComponent runs OnEnable before this assignment. SetInstance accepts the new
				// component there because _instance is still null.
				_instance = new_inst.AddComponent<AudioManager>();	//attach class

				DontDestroyOnLoad (new_inst);	//don't destroy
			}
			return _instance;
		}
	}
	/// <summary>
	/// Claims the singleton slot for inst unless a different instance already holds it. Registering
	/// the same instance again succeeds.
	/// </summary>
	private static bool SetInstance(AudioManager inst)
	{
		if(_instance != null && _instance != inst)
		{
			return false;
		}
		_instance = inst;
		return true;
	}

	void OnEnable()
	{
		// A second AudioManager removes only its own component with DestroyImmediate, leaving its
		// GameObject in place, and skips the DontDestroyOnLoad below.
		if(!SetInstance(this))//Destory the unwanted component
		{
			DebugLog.LogWarning("Same Instance :"+this.name);
			DestroyImmediate(this);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
	}

	public void ResetSoundCount()
	{
		_soundLastFootman = 0;
		_soundLastSniper = 0;
		_soundLastGreed = 0;
		_soundLastBomb = 0;
		_soundLastGolem = 0;
	}

	/// <summary>
	/// Builds the pools by cloning one template object whose AudioSource does not play on awake.
	/// With the defaults 8 and 4 this gives 8 general and 4 reserve sources, plus one vfx, one
	/// music and one environment source: 15 in all.
	/// </summary>
	void LoadAudioSource() {
		
		DebugLog.Log("LoadAudioSource");
		
		GameObject audioSourceGO = new GameObject ("audioSource"); 
		AudioSource fxAS =audioSourceGO.AddComponent<AudioSource>();
		
		fxAS.playOnAwake = false;
		/// ios opengl not support mono to stereo converter (020E c2 scripting runtime failure)
		/// so use an array of mono audio sources instead (demo show convert 32 mono->stereo only allow 20channels at the same time)
		_sfxSources = new AudioSource[sourceNumber];
		for (int i=0;i<_sfxSources.Length;++i)
		{
			GameObject obj = Instantiate(audioSourceGO) as GameObject;
			obj.name += "_sfx"; 
			_sfxSources[i] = obj.GetComponent<AudioSource> (); 
		}
		
		_sfxSourcesImportant = new AudioSource[importantSourceNumber];
		for (int i=0;i<_sfxSourcesImportant.Length;++i)
		{
			GameObject obj = Instantiate(audioSourceGO) as GameObject;
			obj.name += "_sfx"; 
			_sfxSourcesImportant[i] = obj.GetComponent<AudioSource> (); 
		}
		
		GameObject vfxObj = Instantiate(audioSourceGO) as GameObject;
		vfxObj.name += "_vfx"; 
		_vfxSource = vfxObj.GetComponent<AudioSource> (); 
		
		GameObject musicObj = Instantiate(audioSourceGO) as GameObject;
		musicObj.name += "_bg"; 
		_musicSource = musicObj.GetComponent<AudioSource> (); 

		GameObject _envmObj = Instantiate(audioSourceGO) as GameObject;
		_envmObj.name += "_envm"; 
		_envmSource = _envmObj.GetComponent<AudioSource> (); 

		//SoundVolume setter will init sound volume;
		sfxVolume = 1;
		musicVolume = 1;
		envmVolume = 1;
	}


	
	/// <summary>
	/// Loads and caches the clip on first use, then delegates to the clip overload. Returns false
	/// when the resource does not exist or no source could take the clip.
	/// </summary>
	public bool PlayClip(string clipName,AudioType sourceType = AudioType.sfx, bool bLoop = false, bool force = false)
	{
		if(! _clips.ContainsKey(clipName)){
			AudioClip clip = Resources.Load ("Audios/" + clipName) as AudioClip;
			_clips.Add(clipName,clip);
		}	
		if(_clips[clipName] == null)
		{
			return false;
		}
		return PlayClip(_clips[clipName],sourceType,bLoop,force);
	}

	/// <summary>
	/// Only names already cached by PlayClip are recognised; any other name reports false without
	/// loading.
	/// </summary>
	public bool IsPlaying(string clipName,AudioType sourceType )
	{
		if(! _clips.ContainsKey(clipName)){
			return false;
		}
		
		return IsPlaying(_clips[clipName],sourceType);

	}

	/// <summary>
	/// A name never played returns false. A cached null means the resource was not found or the
	/// clip object was destroyed.
	/// </summary>
	public bool StopClip(string clipName)
	{
		if(! _clips.ContainsKey(clipName)){
			return false;
		}
		if(_clips[clipName] == null)
		{
			DebugLog.LogWarning("cant find clip, the object may be destroyed.");
			return false;
		}
		return StopClip(_clips[clipName]);
	}

	/// <summary>
	/// Each AudioType picks a source differently. sfx takes the first idle general source, then an
	/// idle reserve source if force is set, and returns false when none is free. vfx plays only if
	/// its source is idle but returns true either way. bg and envm restart unless the same clip is
	/// already playing, so repeated requests for the current track leave it running.
	/// </summary>
	public bool PlayClip(AudioClip clip, AudioType sourceType, bool bLoop,bool force = false)
	{
		if(sourceType == AudioType.sfx)
		{
			//my main event, ensure it should play!
			bool ret = false;
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				if(_sfxSources[i] == null) continue;
				// A source counts as busy only while it has a clip and is playing, so finished
				// sources are reused in index order.
				if(_sfxSources[i].clip != null && _sfxSources[i].isPlaying)
					continue;
				
				_sfxSources[i].loop = bLoop;
				_sfxSources[i].clip = clip;
				_sfxSources[i].Play();
				
				ret = true;
				return ret;
			}
			if(!ret && force)
			{
				for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
				{
					if(_sfxSourcesImportant[i] == null) continue;
					if(_sfxSourcesImportant[i].clip != null && _sfxSourcesImportant[i].isPlaying)
						continue;
					
					_sfxSourcesImportant[i].loop = bLoop;
					_sfxSourcesImportant[i].clip = clip;
					_sfxSourcesImportant[i].Play();
					
					ret = true;
					return ret;
				}
			}
		}else if(sourceType == AudioType.vfx){
		 	if(_vfxSource != null && !_vfxSource.isPlaying)
			{
				_vfxSource.loop = bLoop;
				_vfxSource.clip = clip;
				_vfxSource.Play();
			}
			return true;
		}else if(sourceType == AudioType.bg)
		{			
			if(_musicSource != null && (!_musicSource.isPlaying || _musicSource.clip != clip)){
				
				_musicSource.loop = bLoop;
				_musicSource.clip = clip;
				_musicSource.Play();
			}
			return true;
		}else if(sourceType == AudioType.envm)
		{			
			if(_envmSource != null && (!_envmSource.isPlaying || _envmSource.clip != clip)){
				
				_envmSource.loop = bLoop;
				_envmSource.clip = clip;
				_envmSource.Play();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// For sfx both pools are searched. For the single-source types the answer is false when that
	/// source holds a different clip.
	/// </summary>
	public bool IsPlaying(AudioClip clip, AudioType sourceType)
	{
		if(sourceType == AudioType.sfx)
		{
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				if(_sfxSources[i] != null && _sfxSources[i].clip == clip && _sfxSources[i].isPlaying)
				    return true;
			}
			for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
			{
				if(_sfxSourcesImportant[i] != null && _sfxSourcesImportant[i].clip == clip && _sfxSourcesImportant[i].isPlaying)
				    return true;
			}
		}else if(sourceType == AudioType.vfx){
		 	if(_vfxSource.clip == clip)
				return _vfxSource.isPlaying;
		}else if(sourceType == AudioType.envm)
		{
			if(_envmSource.clip == clip)
				return _envmSource.isPlaying;
		}else if(sourceType == AudioType.bg)
		{			
			if(_musicSource.clip == clip)
				return _musicSource.isPlaying;
		}
		return false;
	}
	/// <summary>
	/// Stops only the first matching playing source, checked in the order music, environment, vfx,
	/// general pool, reserve pool. A clip playing on several sources needs one call per source.
	/// </summary>
	public bool StopClip(AudioClip clip)
	{
		if(_musicSource != null && _musicSource.clip != null && _musicSource.clip.Equals(clip) && _musicSource.isPlaying){
			_musicSource.Stop();

			return true;
		}
		if(_envmSource != null && _envmSource.clip != null && _envmSource.clip.Equals(clip) && _envmSource.isPlaying){
			_envmSource.Stop();
			
			return true;
		}
		if(_vfxSource != null && _vfxSource.clip != null && _vfxSource.clip.Equals(clip) && _vfxSource.isPlaying){
			_vfxSource.Stop();
			
			return true;
		}
		for(int i = 0; i < _sfxSources.Length; ++i)
		{
			if(_sfxSources[i] != null && _sfxSources[i].clip != null && _sfxSources[i].clip.Equals(clip) && _sfxSources[i].isPlaying)
			{
				_sfxSources[i].Stop();
				return true;
			}
			
		}
		for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
		{
			if(_sfxSourcesImportant[i] != null && _sfxSourcesImportant[i].clip != null && _sfxSourcesImportant[i].clip.Equals(clip) && _sfxSourcesImportant[i].isPlaying)
			{
				_sfxSourcesImportant[i].Stop();
				return true;
			}
			
		}
		return false;
	}


	/// <summary>
	/// Stops and destroys every current AudioSource component, forgets all cached clips and
	/// rebuilds fresh pools. It also serves as first-time setup, since null sources and arrays are
	/// skipped.
	/// </summary>
	public void ClearClip()
	{
		if(_musicSource != null)
		{
			if(_musicSource.clip != null)
				_musicSource.Stop();
			_musicSource.transform.parent = null;
			Destroy(_musicSource);
		}
		if(_envmSource != null)
		{
			if(_envmSource.clip != null)
				_envmSource.Stop();
			_envmSource.transform.parent = null;
			Destroy(_envmSource);
		}
		if(_vfxSource != null)
		{
			if(_vfxSource.clip != null)
				_vfxSource.Stop();
			_vfxSource.transform.parent = null;
			Destroy(_vfxSource);
		}
		if(_sfxSources != null)
		{
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				if(_sfxSources[i] == null) continue;
				if(_sfxSources[i].clip != null)
					_sfxSources[i].Stop();
				
				_sfxSources[i].transform.parent = null;
				Destroy(_sfxSources[i]);
				
			}
		}
		if(_sfxSourcesImportant != null)
		{
			for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
			{
				if(_sfxSourcesImportant[i] == null) continue;
				if(_sfxSourcesImportant[i].clip != null)
					_sfxSourcesImportant[i].Stop();
				
				_sfxSourcesImportant[i].transform.parent = null;
				Destroy(_sfxSourcesImportant[i]);
				
			}
		}
		_clips.Clear();
		
		LoadAudioSource();
	}

	/// <summary>
	/// Muting sets only the source volume to 0 and keeps the stored envmVolume, so switching back
	/// on restores the previous level.
	/// </summary>
	public void SetEnvmOn(bool on)
	{
		DebugLog.Log ("SetEnvmOn "+on);
		if (!on)	{
			_envmSource.volume = 0;
		}
		else{
			_envmSource.volume = envmVolume;
		}
	}

	public void SetMusicOn(bool on)
	{
		DebugLog.Log ("SetMusicOn "+on);
		if (!on)	{
			_musicSource.volume = 0;
		}
		else{
			_musicSource.volume = musicVolume;
		}
	}
	
	/// <summary>
	/// Muting also silences NGUI sound through NGUITools.soundVolume. Unmuting restores both pools
	/// from sfxVolume and sets NGUI sound back to full.
	/// </summary>
	public void SetSfxOn(bool on)
	{
		DebugLog.Log ("SetSfxOn "+on);
		if (!on)	{
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				_sfxSources[i].volume = 0;
			}
			for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
			{
				_sfxSourcesImportant[i].volume = 0;
			}
			NGUITools.soundVolume = 0;
			_vfxSource.volume = 0;	
		}
		else{
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				_sfxSources[i].volume = sfxVolume;
			}
			for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
			{
				_sfxSourcesImportant[i].volume = sfxVolume;
			}
			NGUITools.soundVolume = 1;
			_vfxSource.volume = 1;	
		}
	}
	
	/// <summary>
	/// Setting any of these volume properties writes straight to the source, overriding a 0 that
	/// the matching Set*On call may have set.
	/// </summary>
	public float envmVolume{
		get{
			return _envmVolume;
		}set{
			_envmVolume = value;
			_envmSource.volume = _envmVolume;
		}
	}

	public float musicVolume{
		get{
			return _musicVolume;
		}set{
			_musicVolume = value;
			_musicSource.volume = _musicVolume;
		}
	}

	/// <summary>
	/// The vfx source shares this volume with both sound-effect pools.
	/// </summary>
	public float sfxVolume{
		get{
			return _sfxVolume;
		}set{
			_sfxVolume = value;
			
			for(int i = 0; i < _sfxSources.Length; ++i)
			{
				_sfxSources[i].volume = _sfxVolume;
			}
			for(int i = 0; i < _sfxSourcesImportant.Length; ++i)
			{
				_sfxSourcesImportant[i].volume = _sfxVolume;
			}
			
			
			_vfxSource.volume = _sfxVolume;
		}
	}
}
