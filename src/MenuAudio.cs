using UnityEngine;

/// <summary>
/// The menu's sound effects, each an ImprovedAudioSource, so they follow the sound volume in
/// Options.
/// </summary>
public class MenuAudio : MonoBehaviour
{
	public static MenuAudio instance;

	public ImprovedAudioSource buttonSound;
	public ImprovedAudioSource gratification;
	public ImprovedAudioSource swish;
	public ImprovedAudioSource woosh2;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}

	public void PlayButtonSound()
	{
		buttonSound.Play();
	}

	public void PlayGratification()
	{
		gratification.Play();
	}

	public void PlaySwish()
	{
		swish.Play();
	}

	public void PlayWoosh2()
	{
		woosh2.Play();
	}
}
