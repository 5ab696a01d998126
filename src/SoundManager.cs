/*
 * Lazily created sound singleton. Its GameObject holds one looping music source and a pool of up
 * to 60 effect sources. Clips are cached by id and loaded from Resources at "Sound/OS_<id>". One
 * on/off state is saved in PlayerPrefs and fed into the separate music and effect states. While
 * Locked is set, changes to those states are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    private string PP_SOUND_PLAY_STATE = "ppSoundPlayState";
	
	private AudioSource bgmAS;
	private List<AudioSource> effectASList;
	private Dictionary<int, AudioClip> audioClipArray;
    public readonly object _syncObject = new object();

	/// <summary>
	/// Static, so the lock outlives a destroyed instance.
	/// </summary>
	private static bool _locked;
	
	private static SoundManager _manage;
	public static SoundManager Manage
	{
		get
		{
			if(_manage == null)
			{
				GameObject soundObj = new GameObject();
				soundObj.name = "SoundManager";
				
				_manage = soundObj.AddComponent<SoundManager>();
			}
			
			return _manage;
		}
	}
	
	void Awake()
	{
		effectASList = new List<AudioSource>();
		audioClipArray = new Dictionary<int, AudioClip>();
		
		// The music source must exist before SavePlayState is assigned, because that assignment
		// reaches the music setter.
		bgmAS = createAudioSource();
		bgmAS.playOnAwake = false;
		bgmAS.loop = true;
		
        SavePlayState = PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);

		_manage = this;
	}
	void OnDestroy()
	{
		_manage = null;
	}
	
	public bool Locked
	{
		get{ return _locked; }
		set{ _locked = value; }
	}
	
	/// <summary>
	/// The getter reads PlayerPrefs every time; the setter saves the value, then applies it to both
	/// music and effects.
	/// </summary>
	public int SavePlayState 
	{
		get
		{
            return PlayerPrefs.GetInt(PP_SOUND_PLAY_STATE, 1);
		}
		set
		{
            PlayerPrefs.SetInt(PP_SOUND_PLAY_STATE, value);
			BGMPlayState = value;
			EffectPlayState = value;
		}
	}

    /// <summary>
    /// Static, so the states outlive a recreated instance.
    /// </summary>
    private static int _bgmState = 1;
	public int BGMPlayState
	{
		get
		{
			lock (_syncObject)
			{
				return _bgmState;
			}
		}
		set
		{
			lock (_syncObject)
			{
				if(Locked) return;
				if(_bgmState == value) return;

				_bgmState = value;

				// Turning music on still uses the saved state. If the saved state is 0 and 1 is
				// set, _bgmState ends at 0 and the music source is disabled.
				if(value >= 1)
					_bgmState = SavePlayState;

				bgmAS.enabled = _bgmState >= 1;
				if(_bgmState >= 1)
					bgmAS.Play();
				else
					bgmAS.Stop();
			}
		}
	}

    /// <summary>
    /// Unlike the music state, this setter takes no lock and still runs when the value is
    /// unchanged.
    /// </summary>
    private static int _effectState = 1;
	public int EffectPlayState 
	{
		get
		{
			return _effectState;
		}
		set
		{
			if(Locked) return;

			_effectState = value;
			
			if(value >= 1)
				_effectState = SavePlayState;

			for (int i = 0; i < effectASList.Count; i++)
			{
				effectASList[i].enabled = _effectState >= 1;
				// Effects already playing are stopped when effects are turned off.
				if(_effectState <= 0)
					effectASList[i].Stop();
			}
		}
	}
	
	
	public void playBGMByAudioClip(AudioClip audioClip)
	{
		bgmAS.Stop ();
		bgmAS.clip = audioClip;
		if (BGMPlayState >= 1)
			bgmAS.Play ();
	}
	
	public void playBGMById(int clipId)
	{
		playBGMByAudioClip(getAudioClipById(clipId));
	}
	
	public void setBGMPitch(int num)
	{
		// The parameter is an int, so only whole pitch values such as 1 or 2 can be set.
		bgmAS.pitch = num;
	}
	
	/// <summary>
	/// play the effect by clip
	/// </summary>
	/// <param name="audioClip">Audio clip.</param>
	public void playEffectByAudioClip(AudioClip audioClip)
	{
		if(EffectPlayState <= 0) return;

		AudioSource audioSource = null;

		if(audioSource == null)
		{
			// Reuses the first source that is not playing.
			for(int i = 0; i < effectASList.Count; i ++)
			{
				if(!effectASList[i].isPlaying)
				{
					audioSource = effectASList[i];
					break;
				}
			}
		}
		
		// When every source is busy and the pool already has 60, the clip is not played.
		if(audioSource == null && effectASList.Count < 60)
		{
			audioSource = createAudioSource();
			effectASList.Add(audioSource);
		}
		
		if(audioSource != null)
		{
			audioSource.Stop();
			audioSource.clip = audioClip;
			audioSource.Play();
		}
	}

	
	public void playEffectById(int clipId)
	{
		if(EffectPlayState <= 0) return;

		AudioClip audioClip = getAudioClipById(clipId);
		playEffectByAudioClip(audioClip);
	}
	
	
	
	private AudioSource createAudioSource()
	{
		return transform.gameObject.AddComponent<AudioSource>();
	}
	
	private AudioClip getAudioClipById(int id)
	{
		if (!audioClipArray.ContainsKey (id)) {
			// Resources.Load returns null for a missing clip, and that null is cached as well.
			audioClipArray.Add (id, Resources.Load<AudioClip> ("Sound/OS_"+id));
		}
		return audioClipArray [id];
	}

    /// <summary>
    /// Registers a clip under an id without loading it; an id that is already cached keeps its old
    /// clip.
    /// </summary>
    public void loadGameSceneBGM(int clipId, AudioClip clip)
    {
        if (!audioClipArray.ContainsKey(clipId))
        {
            audioClipArray.Add(clipId, clip);
        }
    }
}
