/*
 * Keeps named sound-effect and music sources, each a persistent GameObject carrying one
 * AudioSource, and plays, stops and sets volume on them by name. Initialise must run once before
 * any other call; a second call logs and returns false without reloading. The volume properties
 * store the value and push it to every registered source. Per-name methods log and return false
 * for a null, empty or unknown name instead of throwing.
 */
using UnityEngine;

using System.Collections.Generic;

public static class CSoundManager {
	/// <summary>
	/// A null mSFX tells Initialise that it has not run yet; mMusic is created at the same time.
	/// </summary>
	static Dictionary<string, GameObject> mSFX = null;

	static Dictionary<string, GameObject> mMusic;

    private static float    mfSFXVolume;
    private static float    mfMusicVolume;

    /// <summary>
    /// The setter stores the raw value, while SetVolumeSFXAll clamps what the sources get, so after
    /// setting 1.5 the getter returns 1.5 but the sources play at 1.
    /// </summary>
    public static float SFXVolume {
        set {
            mfSFXVolume = value;
            SetVolumeSFXAll(mfSFXVolume);
        }
        get {
            return mfSFXVolume;
        }
    }

    /// <summary>
    /// Same split as SFXVolume: the getter returns the unclamped value.
    /// </summary>
    public static float MusicVolume {
        set {
            mfMusicVolume = value;
            SetVolumeMusicAll(mfMusicVolume);
        }
        get {
            return mfMusicVolume;
        }
    }

    #region Initialisation
	
	public static bool Initialise() {
		if (mSFX == null) {
			mSFX = new Dictionary<string, GameObject>();
			mMusic = new Dictionary<string, GameObject>();
		}
		else {
			Debug.Log("SoundManager Initialized already");
			return false;
		}
		
		// load all sfxs 
		AddSFX("SFX_Wounds", "Sounds/SFX/Wounds");
		AddSFX("SFX_Time", "Sounds/SFX/Time_Advance");
		AddSFX("SFX_Reload", "Sounds/SFX/Reload");
		AddSFX("SFX_Object_Activate", "Sounds/SFX/Object_Activate");
		AddSFX("SFX_Message", "Sounds/SFX/Message_Alert");
		AddSFX("SFX_Item_Broken", "Sounds/SFX/Item_Broken");
		AddSFX("SFX_Trap", "Sounds/SFX/Trap");
		AddSFX("SFX_Cave_In", "Sounds/SFX/Cave_In");
		AddSFX("SFX_Crazy_Laugh", "Sounds/SFX/Crazy_Chuckle");
		AddSFX("SFX_Evil_Laugh", "Sounds/SFX/Evil_Laugh");
		AddSFX("SFX_Floorboards", "Sounds/SFX/Floorboards");
		AddSFX("SFX_Wire_Cut", "Sounds/SFX/Wire_Cut");
		AddSFX("SFX_Swish", "Sounds/SFX/Swish");
		AddSFX("SFX_Chainsaw", "Sounds/SFX/Chainsaw_Short");
		AddSFX("SFX_RPG", "Sounds/SFX/RPG");
		AddSFX("SFX_Machine_Gun", "Sounds/SFX/Machine_Gun");
		AddSFX("SFX_Card_Flip", "Sounds/SFX/Card_Flip");
		// Loads the same clip as SFX_Time into a second, separate source, so the two play and stop
		// independently.
		AddSFX("SFX_Time_Advance", "Sounds/SFX/Time_Advance");
		AddSFX("SFX_Fail", "Sounds/SFX/UI_Fail");
		AddSFX("SFX_DiceVanish", "Sounds/SFX/Dice_Vanish");
		AddSFX("SFX_Message2", "Sounds/SFX/Message_Alert_02");
		AddSFX("SFX_Select", "Sounds/SFX/UI_Hud_Inc");
		AddSFX("SFX_DeSelect", "Sounds/SFX/UI_Hud_Dec");
		AddSFX("SFX_Shotgun", "Sounds/SFX/Shotgun");
		
		// CSceneManager.EnterMenuScene checks and plays this key by name, so renaming it here
		// breaks that check.
		AddMusic("Music_Title", "Sounds/Music/CW_Frontend");
		
		AddMusic("Music_Game_01", "Sounds/Music/CW_In_Game_01");
		AddMusic("Music_Game_02", "Sounds/Music/CW_In_Game_02");
		AddMusic("Music_Game_03", "Sounds/Music/CW_In_Game_03");
		AddMusic("Music_Game_04", "Sounds/Music/CW_In_Game_04");
		
		AddMusic("Music_Win", "Sounds/Music/CW_Win_Game");
		AddMusic("Music_Lose", "Sounds/Music/CW_Lose_Game");
		
		return true;
	}

	#endregion

	#region SFX Methods
	
	// Add sfx that you want loadable with a access name
	public static void AddSFX(string soundName, string loadPath, GameObject pToObject = null) {
        // The as-cast gives null when the path is missing or the asset is not an AudioClip, and
        // the check below catches both cases.
        AudioClip sfx = Resources.Load(loadPath) as AudioClip;
        if (!sfx) {
            Debug.Log("sfx - Load Failed: " + loadPath);
            return;
        }

        GameObject sfxGameObject = new GameObject("sfx_" + soundName);

        AudioSource audio = sfxGameObject.AddComponent<AudioSource>();
        // Keeps the source alive across the Application.LoadLevel calls in CSceneManager, so
        // sounds survive scene changes.
        Object.DontDestroyOnLoad(sfxGameObject);
        audio.clip = sfx;
        // New sources start at full volume, not the stored SFXVolume, until a volume setter runs
        // again.
        audio.volume = 1.0f;
        audio.pitch = 1.0f;

        if (pToObject != null) {
            sfxGameObject.transform.parent = pToObject.transform;
            sfxGameObject.transform.localPosition = Vector3.zero;

        }
        else {
            sfxGameObject.transform.position = Vector2.zero;
        }
        // Dictionary.Add throws on a name that is already registered, after the GameObject has
        // already been created.
        mSFX.Add(soundName, sfxGameObject);
    }
	
	// Play SFX
	public static bool PlaySFX(string soundName, bool loop = false) {
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName)) {
			Debug.Log("Invalid SFX tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		// Loop is set on every play, so a non-looping call clears an earlier looping one.
		audioSource.loop = loop;
		
		// Calling Play on a source that is already playing restarts it from the beginning.
		audioSource.Play();
		
		return true;
	}
	
	public static bool IsSFXPlaying(string soundName) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName)) {
			Debug.Log("Invalid SFX tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		return audioSource.isPlaying;
	}
	
	public static bool StopSFX(string soundName) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName)) {
			Debug.Log("Invalid SFX tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		// Returns true only when a sound was actually stopped; an unknown name and an already
		// silent sound both give false.
		if (audioSource.isPlaying) {
			audioSource.Stop();
			return true;
		}
		return false;
	}
	
	public static void StopSFXAll() {
		foreach(KeyValuePair<string, GameObject> pair in mSFX) {
			// get the sound 
			AudioSource source = pair.Value.GetComponent<AudioSource>();
			if (source != null) {
				source.Stop();
			}
		}
	}
	
	public static bool SetVolumeSFX(string soundName, float volume) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mSFX.ContainsKey(soundName)) {
			Debug.Log("Invalid SFX tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mSFX[soundName].GetComponent<AudioSource>();
		
		// Clamping here turns -0.5 into 0 and 1.3 into 1.
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);

		audioSource.volume = volume;
		
		return true;
	}
	
	public static void SetVolumeSFXAll(float volume) {
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);

        // Also sets every UIButtonSound found in the loaded scene, so button clicks follow the
        // effect volume; buttons created later keep their own volume.
        UIButtonSound[] buttonSounds = Object.FindObjectsOfType(typeof(UIButtonSound)) as UIButtonSound[];
        foreach (UIButtonSound buttonSound in buttonSounds) {
            buttonSound.volume = volume;
        }
        foreach (KeyValuePair<string, GameObject> pair in mSFX) {
			// get the sound 
			AudioSource source = pair.Value.GetComponent<AudioSource>();
			if (source != null) {
				source.volume = volume;
			}
		}
	}

    /// <summary>
    /// Unlike SetVolumeSFXAll, this does not clamp the volume and touches only the button sounds.
    /// </summary>
    public static void SetButtonSFXAll(float volume) {
        UIButtonSound[] buttonSounds = Object.FindObjectsOfType(typeof(UIButtonSound)) as UIButtonSound[];
        foreach (UIButtonSound buttonSound in buttonSounds) {
            buttonSound.volume = volume;
        }
    }
	
	#endregion
	
	#region Music Methods

	// AddMusic - add music that you want loadable with a access name
	private static void AddMusic(string soundName, string loadPath, GameObject pToObject = null) {
        // This is private, so music can be registered only from Initialise.
        AudioClip music = Resources.Load(loadPath) as AudioClip;
        if (!music) {
            Debug.Log("Music - Load Failed: " + loadPath);
            return;
        }

        GameObject musicGameObject = new GameObject("music_" + soundName);

        AudioSource audio = musicGameObject.AddComponent<AudioSource>();
        Object.DontDestroyOnLoad(musicGameObject);
        audio.clip = music;
        audio.volume = 1.0f;
        audio.pitch = 1.0f;

        if (pToObject != null) {
            musicGameObject.transform.parent = pToObject.transform;
            musicGameObject.transform.localPosition = Vector3.zero;

        }
        else {
            musicGameObject.transform.position = Vector2.zero;
        }
        mMusic.Add(soundName, musicGameObject);
    }
	
	// PlayMusic
	public static bool PlayMusic(string soundName, bool loop = false) {
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName)) {
			Debug.Log("Invalid Music tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		// As with effects, a call without loop cancels an earlier looping play of the same track.
		audioSource.loop = loop;
		audioSource.Play();
		
		return true;
	}
	
	public static bool IsMusicPlaying(string soundName) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName)) {
			Debug.Log("Invalid Music tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		return audioSource.isPlaying;
	}
	
	public static bool StopMusic(string soundName) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName)) {
			Debug.Log("Invalid Music tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		// Returns true only if the track was playing when this was called.
		if (audioSource.isPlaying) {
			audioSource.Stop();
			return true;
		}
		return false;
	}
	
	public static void StopMusicAll() {
		foreach(KeyValuePair<string, GameObject> pair in mMusic) {
			// get the song 
			AudioSource source = pair.Value.GetComponent<AudioSource>();
			if (source != null) {
				source.Stop();
			}
		}
	}
	
	public static bool SetVolumeMusic(string soundName, float volume) {
		// check it exists
		if (string.IsNullOrEmpty(soundName) || !mMusic.ContainsKey(soundName)) {
			Debug.Log("Invalid Music tag: " + soundName);
			return false;
		}
		
		AudioSource audioSource = mMusic[soundName].GetComponent<AudioSource>();
		
		// clamp it incase
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		
		audioSource.volume = volume;
		
		return true;
	}
	
	public static void SetVolumeMusicAll(float volume) {
		// The same clamp as for effects, applied to every registered music source.
		volume = Mathf.Clamp(volume, 0.0f, 1.0f);
		
		foreach (KeyValuePair<string, GameObject> pair in mMusic) {
			// get the song 
			AudioSource source = pair.Value.GetComponent<AudioSource>();
			if (source != null) {
				source.volume = volume;
			}
		}
	}
	
	#endregion

	#region System Methods

	/// <summary>
	/// Silences every registered effect and music source; button sounds are not touched.
	/// </summary>
	public static void StopAll() {
		StopSFXAll();
		StopMusicAll();
	}

	#endregion
}
