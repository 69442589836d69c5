using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The start lights: the steps but the last are shown in turn over Duration (RaceUI counts on at
/// least 2.5 s), then the last (the go light) shows as the callback starts the race, and goes out
/// one step later. Runs in scaled time, so a pause holds it.
/// </summary>
public class RaceCountdown : MonoBehaviour
{
	const float Duration = 3f;

	public SpriteRenderer display;
	public Sprite[] steps;
	public ImprovedAudioSource beep;

	bool playing;

	public bool IsPlaying()
	{
		return playing;
	}

	public void Play(Action onFinished)
	{
		playing = true;
		StartCoroutine(Count(onFinished));
	}

	IEnumerator Count(Action onFinished)
	{
		float step = Duration / Mathf.Max(steps.Length - 1, 1);
		display.gameObject.SetActive(true);
		for (int i = 0; i < steps.Length; i++)
		{
			display.sprite = steps[i];
			beep.Play();
			if (i == steps.Length - 1)
			{
				playing = false;
				onFinished();
			}
			yield return new WaitForSeconds(step);
		}
		display.gameObject.SetActive(false);
	}
}
