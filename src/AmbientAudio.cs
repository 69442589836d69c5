/*
 * Holds one persistent pair of audio sources, ambient and carrier. The pair is spawned from a
 * prefab the first time Instance or EnsureCreated is used, and it survives scene loads.
 * SetForCarrier and Reset switch between the two with a two-step sequence: the current source
 * fades to zero over one second, then the other fades up to full over one second. Both switches
 * share one tween id, so starting a switch kills any switch still running. When the sequence ends,
 * StopIfMute stops any source whose volume factor is near zero.
 */
using UnityEngine;
using DG.Tweening;

public class AmbientAudio : MonoBehaviour
{
	private static AmbientAudio instance;
	public ImprovedAudioSource ambientSource;
	public ImprovedAudioSource carrierSource;

	public static AmbientAudio Instance
	{
		get
		{
			EnsureCreated();
			return instance;
		}
	}

	public static void EnsureCreated()
	{
		if(instance == null)
		{
			Create();
		}
	}

	private static void Create()
	{
		instance = CreationHelper.Spawn<AmbientAudio>("Prefabs/_Ambient", new Vector3());
		instance.Init();
		GameObject.DontDestroyOnLoad(instance.gameObject);
	}

	private void Init()
	{
		carrierSource.Init();
		// The carrier starts silent, so the first SetForCarrier fades it up from 0.
		carrierSource.Volume = 0.0f;
	}

	public void Play()
	{
		ambientSource.Play();
	}

	public void SetVolume(float vol)
	{
		ambientSource.Volume = vol;
	}

	public void StopIfMute()
	{
		// The check is on the volume factor, not the final AudioSource volume; below 0.01 the
		// source is treated as silent.
		if(ambientSource.Volume < 0.01f)
		{
			ambientSource.Stop();
		}

		if(carrierSource.Volume < 0.01f)
		{
			carrierSource.Stop();
		}
	}

	public void Stop()
	{
		ambientSource.Stop();
	}

	private bool isCarrier = false;

	public void Reset()
	{
		// isCarrier makes repeated calls to Reset or SetForCarrier do nothing until the state
		// flips.
		if(isCarrier)
		{
			isCarrier = false;

			var id = "ambient_fade_tween";
			DOTween.Kill(id);
			ambientSource.Play();

			var tween = DOTween.Sequence();
			tween.SetId(id);

			// The fade starts from the current value, so a killed switch resumes smoothly: a
			// carrier left at 0.4 fades from 0.4 to 0 over one second.
			tween.Append(DOTween.To(x => carrierSource.Volume = x, carrierSource.Volume, 0.0f, 1.0f));
			tween.Append(DOTween.To(x => ambientSource.Volume = x, ambientSource.Volume, 1.0f, 1.0f));
			tween.OnComplete(StopIfMute);
		}
	}

	public void SetForCarrier()
	{
		if(!isCarrier)
		{
			isCarrier = true;

			var id = "ambient_fade_tween";
			DOTween.Kill(id);
			carrierSource.Play();

			var tween = DOTween.Sequence();
			tween.SetId(id);

			tween.Append(DOTween.To(x => ambientSource.Volume = x, ambientSource.Volume, 0.0f, 1.0f));
			tween.Append(DOTween.To(x => carrierSource.Volume = x, carrierSource.Volume, 1.0f, 1.0f));
			tween.OnComplete(StopIfMute);
		}
	}
}
