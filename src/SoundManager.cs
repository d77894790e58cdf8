using UnityEngine;

/// <summary>
/// Lazily created singleton that owns two audio objects: one looping music source and one shared
/// source for all effects.
/// </summary>
public class SoundManager
{
	// Sound manager instance for singleton pattern
	private static SoundManager instance;
	
	// Background sound object
	private GameObject backgroundSound;
	
	// Fx sound container
	private GameObject fxSound;
	
	private SoundManager()
	{
		// Background sound 
		backgroundSound = new GameObject("BackgroundSound");
		backgroundSound.transform.position = Vector3.zero;
		backgroundSound.AddComponent<AudioSource>();
		
		backgroundSound.audio.loop = true;
        backgroundSound.audio.playOnAwake = true;
		backgroundSound.audio.volume = 0.5f;
		// A panLevel of 0 plays the music as 2D sound, so its volume does not depend on where the
		// listener is.
		backgroundSound.audio.panLevel = 0f;
        backgroundSound.audio.pan = 0f;
		
		// FX song container audio source
		fxSound = new GameObject("FxSound");
		fxSound.transform.position = Vector3.zero;
        fxSound.AddComponent<AudioSource>();
		
		// Makes sure the game objects are never destroyed
		Object.DontDestroyOnLoad(backgroundSound);
		Object.DontDestroyOnLoad(fxSound);
	}
	
	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				// Created on first access. Later scenes reuse it because both objects survive
				// scene loads.
				instance = new SoundManager();
			}
			
			return instance;
		}
	}
	
	// Mute the background sound
	public bool MuteBackgroundSound
	{
		get
		{
			return backgroundSound.audio.mute;
		}
		
		set
		{
			// Mute keeps the source playing silently, so unmuting resumes at the current point in
			// the track.
			backgroundSound.audio.mute = value;
		}
	}
	
	// Mute the fx sound
	public bool MuteFxSound
	{
		get
		{
			return fxSound.audio.mute;
		}
		
		set
		{
			fxSound.audio.mute = value;
		}
	}
	
	// Sets the bakground clip by name
	public void SetBackgroundClip (string name)
	{
		SetBackgroundClip((AudioClip)Resources.Load(name, typeof(AudioClip)));
	}
	
	// Sets the bakground clip by audio clip
	public void SetBackgroundClip (AudioClip clip)
	{
		// Clips are compared by name, so asking for the track already set leaves it running
		// instead of restarting it. A clip that didn't load is ignored.
		if(clip != null && (backgroundSound.audio.clip == null || backgroundSound.audio.clip.name != clip.name)) // Checks if it's necessary to change and play the music
		{
			backgroundSound.audio.Stop();
			backgroundSound.audio.clip = clip;
			backgroundSound.audio.Play();
		}
	}
	
	// Stops the background song
	public void StopBackgroundSound ()
	{
		backgroundSound.audio.Stop();
	}
	
	// Pauses the background song
	public void PauseBackgroundSound ()
	{
		backgroundSound.audio.Pause();
	}
	
	// Plays the background song if it's stopped or paused
	public void PlayBackgroundSound ()
	{
		backgroundSound.audio.Play();
	}
	
	// Plays a fx sound - Names is a Resources path
	public void PlayFxSound (string name)
	{
		// A path that loads nothing gives null, and the overload below ignores null.
		PlayFxSound((AudioClip)Resources.Load(name, typeof(AudioClip)));
	}
	
	// Plays a fx sound
	public void PlayFxSound (AudioClip clip)
	{
		if (clip != null)
		{
			// PlayOneShot lets effects overlap on the one source, and the single mute flag
			// silences all of them.
			fxSound.audio.PlayOneShot(clip);
		}
	}
}
