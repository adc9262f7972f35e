/*
 * Plays one-shot sound effects through the AudioSource on this GameObject, each skipped when the
 * inherited PlayerSFX flag is false, and starts or stops music on a separate assigned source.
 * Start must run before any Play method, because that is where the effects source is fetched.
 */
using UnityEngine;

public class AudioManager : BaseObject
{
	public AudioClip ButtonClick;
	public AudioClip BubbleSelect;
	public AudioClip BubblePop;
	public AudioClip LevelWin;
	public AudioClip LevelLose;
	public AudioSource BackgroundMusicAudioSource;
	
	private AudioSource AudioSource
	{
		get;
		set;
	}	

	private void Start()
	{
		// The effects source is looked up once here, so a Play method called before Start would
		// have no source to play through.
		AudioSource = GetComponent<AudioSource>();
	}

	public void PlayLevelWin()
	{
		if(PlayerSFX == false)
			return;

		AudioSource.PlayOneShot(LevelWin);
	}

	public void PlayLevelLose()
	{
		if(PlayerSFX == false)
			return;

		AudioSource.PlayOneShot(LevelLose);
	}

	public void PlayButtonClick()
	{
		if(PlayerSFX == false)
			return;

		AudioSource.PlayOneShot(ButtonClick);
	}

	public void PlayBubbleSelect(bool popped)
	{
		if(PlayerSFX == false)
			return;

		if(popped == true)
		{
			AudioSource.PlayOneShot(BubblePop);
		}
		else
		{
			AudioSource.PlayOneShot(BubbleSelect);
		}
	}

	public void PlayBackgroundMusic(bool play)
	{
		// A repeated call with true does not restart a track that is already playing, and music is
		// controlled apart from the PlayerSFX flag.
		if(play == true && BackgroundMusicAudioSource.isPlaying == false)
		{
			BackgroundMusicAudioSource.Play();
		}
		else if(play == false)
		{
			BackgroundMusicAudioSource.Stop();
		}
	}
}
