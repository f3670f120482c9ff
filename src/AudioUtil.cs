/*
 * Plays the game's music and sound effects as a singleton. Its Init finds the "Audio" and
 * "MainController" objects and their AudioSources, so both must exist when GetInstance is first
 * called. The on/off flag is read from preferences once, toggled by ClickAudioButton and written
 * back only by SaveAudioState. Clips load from Resources under "_Audio/" by enum name: small
 * effects are cached, while large effects load on each call.
 */
using UnityEngine;

public class AudioUtil 
{
	private static AudioUtil instance;
	/// <summary>
	/// Size of the effect cache; each SoundEffectType value used as an index must be below 9.
	/// </summary>
	private const int soundTotal = 9;
	
	private AudioSource bgAudio;
	private GameObject audioObject;
	private AudioClip[] soundEffects;
	
	private AudioSource bgMusic;
	private AudioClip mainMenuMusic;
	private AudioClip inGameMusic;

	private bool isAudioOn;
	
	private void Init()
	{
		audioObject = GameObject.Find("Audio");
		bgAudio = audioObject.GetComponent("AudioSource") as AudioSource;

		GameObject mc = GameObject.Find("MainController");
		bgMusic = mc.GetComponent("AudioSource") as AudioSource;
		// The clip set on the MainController's source in the scene becomes the main-menu music.
		mainMenuMusic = bgMusic.clip;
		
		isAudioOn = PrefsUtil.GetBool(PrefName.PLAY_SOUND, true);
		soundEffects = new AudioClip[soundTotal];
	}
	
	public static AudioUtil GetInstance()
	{
		if(instance == null)
		{
			instance = new AudioUtil();
			instance.Init();
		}
	
		return instance;
	}
	
	public void PlaySoundEffect(SoundEffectType type)
	{
		if(isAudioOn)
		{
			// Loaded once and kept; a clip that fails to load stays null and is tried again on the
			// next call.
			if(soundEffects[(int) type] == null)
			{
				soundEffects[(int) type] = Resources.Load("_Audio/" + type) as AudioClip;
			}
			
			if(soundEffects[(int) type])
				AudioSource.PlayClipAtPoint(soundEffects[(int) type], audioObject.transform.position);
		}
	}

	public void PlayLargeSoundEffect(LargeSoundEffectType type)
	{
		if(isAudioOn)
		{
			// Loaded on every call and never cached.
			AudioClip clip = Resources.Load("_Audio/" + type) as AudioClip;
			if(clip != null)
			{
				AudioSource.PlayClipAtPoint(clip, audioObject.transform.position);
			}
		}
	}
	
	public void PlayButtonClickedSound()
	{
		PlaySoundEffect(SoundEffectType.ButtonClick);
	}
	
	public void ClickAudioButton(UIStateToggleBtn btnAudio)
	{
		// The click sound plays only when turning audio on, once the flag says it is on.
		if(isAudioOn)
		{
			bgAudio.Pause();
			StopBackgroundMusic();
		}
		else
		{
			bgAudio.Play();
			if(!bgMusic.isPlaying)
				bgMusic.Play();
		}
		
		isAudioOn = !isAudioOn;
		if(isAudioOn)
			PlayButtonClickedSound();
		RefreshAudioButtonState(btnAudio);
	}
	
	public void RefreshAudioButtonState(UIStateToggleBtn btnAudio)
	{
		if(isAudioOn)
		{
			// State 0 shows audio on, and state 1 shows it off.
			btnAudio.SetState(0);
		}	
		else
		{
			btnAudio.SetState(1);
		}
	}
	
	public void InitAudioStateOnGameStart()
	{
		if(isAudioOn)
		{
			bgAudio.Play();
			
			if(!bgMusic.isPlaying)
				bgMusic.Play();
		}
		else
		{
			bgAudio.Pause();
			
			StopBackgroundMusic();
		}
	}
	
	public void PlayMainMenuBGMusic()
	{
		if(isAudioOn)
		{
			// Switches the source back to the menu clip if the in-game music was set on it.
			if(bgMusic.clip != mainMenuMusic)
				bgMusic.clip = mainMenuMusic;
						
			bgMusic.Play();
		}
	}
	
	public void PlayInGameMusic()
	{
		if(isAudioOn)
		{
			if(inGameMusic == null)
			{
				inGameMusic = Resources.Load("_Audio/bg_playing") as AudioClip;
			}
			
			if(bgMusic.clip != inGameMusic)
				bgMusic.clip = inGameMusic;
						
			bgMusic.Play();
		}
	}
	
	public void StopBackgroundMusic()
	{
		if(bgMusic.isPlaying)
		{
			// Pauses the music instead of stopping it.
			bgMusic.Pause();
		}
		
	}
	
	public void SaveAudioState()
	{
		PrefsUtil.SetBool(PrefName.PLAY_SOUND, isAudioOn);
	}
}
