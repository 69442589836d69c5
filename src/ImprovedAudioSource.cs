/*
 * Wraps an AudioSource so that its final volume is the source's own volume at Init, times the
 * options volume for its type, times the Volume factor. Music types follow the music setting, and
 * every other type follows the sound setting. Init subscribes to the matching options change event
 * and OnDestroy unsubscribes. Example: base 0.8 × options 0.5 × factor 0.5 gives 0.2.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class ImprovedAudioSource : MonoBehaviour
{
	private AudioSource source;
	public AudioType type;

	private float baseVolume;
	private float optionsVolume;

	private bool initialized;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Init can run before Awake, as when AmbientAudio calls it; the flag makes later calls do
		// nothing.
		if(initialized == false)
		{
			if(source == null)
			{
				source = GetComponent<AudioSource>();
			}

			// The base volume is captured once, so later direct edits to source.volume are
			// overwritten by RefreshVolume.
			baseVolume = source.volume;

			if(type == AudioType.Music)
			{

				optionsVolume = Options.MusicVolume;
				Options.MusicVolumeChangedEvent += VolumeChanged;
			}
			else
			{

				optionsVolume = Options.SoundVolume;
				Options.SoundVolumeChangedEvent += VolumeChanged;
			}

			RefreshVolume();
			initialized = true;
		}
	}

	public void Play()
	{
		source.Play();
	}

	public void Pause()
	{
		source.Pause();
	}

	public AudioClip Clip
	{
		set
		{
			source.clip = value;
		}

		get
		{
			return source.clip;
		}
	}

	private float volumeFactor = 1.0f;
	public float Volume
	{
		set
		{
			volumeFactor = value;
			RefreshVolume();
		}

		get
		{
			return volumeFactor;
		}
	}

	public bool IsPlaying
	{
		get
		{
			return source.isPlaying;
		}
	}

	public AudioSource Source
	{
		get
		{
			return source;
		}
	}

	public void Stop()
	{
		source.Stop();
	}

	private void VolumeChanged()
	{
		// Re-reads the matching options volume when that option changes and reapplies the product.
		optionsVolume = type == AudioType.Music ? Options.MusicVolume : Options.SoundVolume;
		RefreshVolume();
	}

	private void RefreshVolume()
	{
		source.volume = baseVolume * optionsVolume * volumeFactor;
	}

	public void Cleanup()
	{
		// Unsubscribes from the event chosen by the current type, which matches the one used in
		// Init if type has not changed.
		if(type == AudioType.Music)
		{
			Options.MusicVolumeChangedEvent -= VolumeChanged;
		}
		else
		{
			Options.SoundVolumeChangedEvent -= VolumeChanged;
		}
	}

	void OnDestroy()
	{
		Cleanup();
	}
}
