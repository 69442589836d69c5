/*
 * Drives an end-of-race camera by scrubbing a stopped animation clip according to how far the lead
 * car is from the end marker. Each frame the car's clamped distance is mapped onto three keyed
 * clip times. While this object is active, it also forces the global time scale.
 */
using UnityEngine;
using DG.Tweening;

public class RaceEndCamera : MonoBehaviour {

	public Camera cam;
	public Animation anim;
	public string clipName;
	public float minDistance;
	public float maxDistance;
	public float timeMin;
	public float timeMid;
	public float timeEnd;
	public float speed = 6f;
	public float timeScale = 1f;
	public Transform player;
	public Transform opponent;
	public Transform end;
	public bool playerOnly;
	Transform target;
	public float endOffset;

	float currentProgress;
	public RaceUI ui;

	public bool playFade;
	bool fadePlayed;
	public float fadeTime;

    void Start() {
		anim[clipName].speed = 0;
		if(!ui) {
			ui = FindObjectOfType<RaceUI>();
		}
		Animate();
	}

	public void RefreshPosition () {
		transform.SetLocalPositionZ(end.position.z);
	}

    public float GetDistance(Transform car) {
        // Positive while the car is still short of end plus endOffset; clamped to the range
        // -minDistance to maxDistance.
        return Mathf.Clamp(end.position.z + endOffset - car.position.z, -minDistance, maxDistance);
    }

    void Update() {
		Animate();
	}

	void LateUpdate() {
		// Reapplied every frame, overriding the value of 1 set elsewhere while this camera is
		// active.
		Time.timeScale = timeScale;
	}

	void Animate() {
		if(!target) {
			// Chosen once and then fixed; the lead car, with the higher z, is picked.
			target = playerOnly ? player : (player.position.z > opponent.position.z ? player : opponent);
		}
		float distance = GetDistance(target);
        // Maps the clamped distance to 0..1, with 0.5 at the end point. With maxDistance 50, a
        // distance of 25 gives 0.5 / 2 + 0.5 = 0.75, which is halfway from timeMid to timeEnd.
        float normalDistance = distance <= 0f ? distance/minDistance : distance/maxDistance;
		normalDistance /= 2f;
		normalDistance += 0.5f;
		currentProgress = normalDistance;

		float time = 0f;
		if(currentProgress <= 0.5f) {
			time = Mathf.Lerp(timeMin, timeMid, currentProgress / 0.5f);
		} else {
			time = Mathf.Lerp(timeMid, timeEnd, (currentProgress - 0.5f) / 0.5f);
		}

		if(playFade && !fadePlayed) {
			fadePlayed = true;
			FadeOut(fadeTime);
		}
		anim[clipName].time = time;
		anim.Play(clipName);
	}

	public void Flash (float time) {
		if(ui) {
			ui.Flash(time);
		}
	}

	public void FadeOut (float time) {
		if(ui) {
			ui.FadeOut(time);
		}
	}

	public void ForceTimescale () {
		Time.timeScale = 0.1733f;
	}

	public bool IsActive () {
		return gameObject.activeSelf;
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}
}
