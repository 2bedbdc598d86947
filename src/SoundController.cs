/*
 * Central audio player that loads sound effect clips from Resources into a dictionary in Awake and
 * loads background tracks lazily on first request. Other code reaches it through the static
 * Instance property, which finds and caches the scene's SoundController. Start applies the volumes
 * saved in ConfigManager. Effects then play through this object's AudioSource, as looped clips or
 * overlapping one-shots. Music plays on the separate bgAudioSource at half the requested volume.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SoundController : MonoBehaviour
{
	//
	// public attributes
	//
	public AudioSource soundFXSource;
	public AudioSource bgAudioSource;

	//
	// private members
	//
	private static SoundController instance;
	private Dictionary<ESoundFX, AudioClip> soundFxPool = new Dictionary<ESoundFX, AudioClip>();
	private Dictionary<ESoundBgMusic, AudioClip> bgMusicPool = new Dictionary<ESoundBgMusic, AudioClip>();

	//
	// Initialize methods
	//
	public static SoundController Instance
	{
		get
		{
			// The scene is searched only while nothing is cached; if none is found, the error is
			// logged and null is returned to the caller.
			if (instance == null)
				instance = (SoundController)FindObjectOfType(typeof(SoundController));
			if (!instance)
				UnityEngine.Debug.LogError("SoundController could not find himself!");
			return instance;
		}
	}

	/// <summary>
	/// Gets the random enum.
	/// </summary>
	/// <returns>The random enum.</returns>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	private static T GetRandomEnum<T>()
	{
		// Picks uniformly among the declared values: integer Random.Range excludes its upper
		// bound, so an enum of 4 values yields index 0 to 3.
		Array values = Enum.GetValues(typeof(T));
		return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
	}

	/// <summary>
	/// Awake runs before Start on the scene's components, so the effect pool is filled before their
	/// Start code asks for clips. Each of the 21 entries is keyed by its enum value and loaded from
	/// _Audios/SoundFx; a failed load still adds the key, with a null clip.
	/// </summary>
	void Awake ()
	{
		//
		//sounds effects~~
		//
		soundFxPool.Add(ESoundFX.sound_alllevelcompleted, Resources.Load("_Audios/SoundFx/sound_alllevelcompleted") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_button, Resources.Load("_Audios/SoundFx/sound_button") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_canon, Resources.Load("_Audios/SoundFx/sound_canon") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_click, Resources.Load("_Audios/SoundFx/sound_click") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_deadelectric, Resources.Load("_Audios/SoundFx/sound_deadelectric") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_deadpalus, Resources.Load("_Audios/SoundFx/sound_deadpalus") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_failed, Resources.Load("_Audios/SoundFx/sound_failed") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_finishgate, Resources.Load("_Audios/SoundFx/sound_finishgate") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_getkey, Resources.Load("_Audios/SoundFx/sound_getkey") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_getstar, Resources.Load("_Audios/SoundFx/sound_getstar") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_handle, Resources.Load("_Audios/SoundFx/sound_handle") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_jump, Resources.Load("_Audios/SoundFx/sound_jump") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_levelunlock, Resources.Load("_Audios/SoundFx/sound_levelunlock") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_pushobject, Resources.Load("_Audios/SoundFx/sound_pushobject") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_succeed, Resources.Load("_Audios/SoundFx/sound_succeed") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_timeback, Resources.Load("_Audios/SoundFx/sound_timeback") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_timechange, Resources.Load("_Audios/SoundFx/sound_timechange") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_timeslowdown, Resources.Load("_Audios/SoundFx/sound_timeslowdown") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_timespeedup, Resources.Load("_Audios/SoundFx/sound_timespeedup") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_timestop, Resources.Load("_Audios/SoundFx/sound_timestop") as AudioClip);
		soundFxPool.Add(ESoundFX.sound_walk, Resources.Load("_Audios/SoundFx/sound_walk") as AudioClip);

	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Music volume passes through SetBgMusicVolume, which halves it.
		SetSoundFXVolume(ConfigManager.soundVolume);
		SetBgMusicVolume(ConfigManager.bgMusicVolume);
	}

	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="sound_fx">Sound effect.</param>
	/// <param name="isLoop">Whether the sound loops.</param>
	public void PlaySound (ESoundFX sound_fx, bool isLoop=false)
	{
		// Effects missing from the pool are ignored without error.
		if (soundFxPool.ContainsKey(sound_fx))
		{
			// A looped effect replaces this source's clip and restarts it, so only one looped
			// effect plays at a time.
			if(isLoop) //if playing a looped sound
			{
				// Effects use the AudioSource on this GameObject rather than soundFXSource, so
				// SetSoundFXVolume governs them only when both are the same component.
				this.GetComponent<AudioSource>().clip = soundFxPool[sound_fx];
				this.GetComponent<AudioSource>().loop = true;
				this.GetComponent<AudioSource>().Play();
			}
			else //if playing a single non looping "OneShot"
			{
				// Clearing loop stops an earlier looped clip from repeating after its current
				// pass; PlayOneShot layers the effect without changing the source's clip.
				this.GetComponent<AudioSource>().loop = false;
				this.GetComponent<AudioSource>().PlayOneShot(soundFxPool[sound_fx]);
			}
		}
	}

	public void PlaySoundUIButtonClick ()
	{
		// Goes through Instance, so the click plays on the scene's cached controller.
		Instance.PlaySound(ESoundFX.sound_click, false);
	}

	/// <summary>
	/// Stops all sounds.
	/// </summary>
	public void StopAllSounds()
	{
		// Stops only this object's AudioSource; bgAudioSource keeps playing unless it is the same
		// component.
		this.GetComponent<AudioSource>().Stop();
	}

	public void PlayRandomBgMusic()
	{
		//do random bg music background
		ESoundBgMusic[] bgMusicTypeArray = new ESoundBgMusic[]{
			ESoundBgMusic.music_Game1, 
			ESoundBgMusic.music_Game2,  
			ESoundBgMusic.music_Game3
		};
		// Integer Random.Range excludes the upper bound, giving index 0, 1 or 2; the menu track is
		// never chosen.
		int randIndex = UnityEngine.Random.Range(0, bgMusicTypeArray.Length);
		ESoundBgMusic randMusicType = bgMusicTypeArray[randIndex];
		PlayBgMusic(randMusicType);
	}
	
	/// <summary>
	/// Plays the background music.
	/// </summary>
	/// <param name="bg_music">Background music.</param>
	public void PlayBgMusic (ESoundBgMusic bg_music)
	{
		// Tracks load on first use and stay pooled afterwards. A value outside the four cases adds
		// nothing, so the lookup below throws KeyNotFoundException.
		if (!bgMusicPool.ContainsKey(bg_music))
		{
			switch (bg_music)
			{
			case ESoundBgMusic.music_Menu:
				bgMusicPool.Add(ESoundBgMusic.music_Menu, Resources.Load("_Audios/Music/music_Menu") as AudioClip);
				break;
			case ESoundBgMusic.music_Game1:
				bgMusicPool.Add(ESoundBgMusic.music_Game1, Resources.Load("_Audios/Music/music_Game1") as AudioClip);
				break;
			case ESoundBgMusic.music_Game2:
				bgMusicPool.Add(ESoundBgMusic.music_Game2, Resources.Load("_Audios/Music/music_Game2") as AudioClip);
				break;
			case ESoundBgMusic.music_Game3:
				bgMusicPool.Add(ESoundBgMusic.music_Game3, Resources.Load("_Audios/Music/music_Game3") as AudioClip);
				break;
			default:
				break;
			}
		}

		bgAudioSource.clip = bgMusicPool[bg_music];
		bgAudioSource.loop = true;
		// The saved volume is reapplied each time a track starts.
		SetBgMusicVolume (ConfigManager.bgMusicVolume);
		bgAudioSource.Play();
	}

	//
	public void ToggleBgMusic (bool isOff)
	{
		// Play after Stop starts the current clip again from its beginning.
		if (isOff)
			bgAudioSource.Stop();
		else
			bgAudioSource.Play();
	}

	/// <summary>
	/// Sets the SoundFX volume.
	/// </summary>
	public void SetSoundFXVolume(float val)
	{
		soundFXSource.volume = val;
	}

	/// <summary>
	/// Sets the BGM volume.
	/// </summary>
	public void SetBgMusicVolume(float val)
	{		
		// Music is held at half the given level: a saved volume of 0.8 plays at 0.4.
		bgAudioSource.volume = val*0.5f;
	}

}
