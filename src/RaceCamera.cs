/*
 * Scrubs a frozen camera animation by how far the player leads or trails the opponent, and layers
 * field-of-view effects on top. Update snaps the rig to the follow point, records its forward
 * speed, and watches the player's car for gear changes and the first nitro. LateUpdate turns the
 * clamped gap into a smoothed 0 to 1 progress that sets the clip time. At race end, the recorded
 * speed lets a spawned camera or listener coast to a stop.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.Serialization;

public class RaceCamera : MonoBehaviour
{
	[SerializeField]
	public RaceControl control;

	public Animation anim;

	public float minDistance;

	public float maxDistance;

	public float timeMin;

	public float timeMid;

	public float timeEnd;

	public Transform player;

	public Transform opponent;

	public Transform followPoint;

	public string clipName;
	public string clipNameMonster;

	private float currentProgress;

	private float lastProgress;

	public float speed;

	public Camera cam;

	public float fov;

	public ShiftFOVData shiftFOV;

	private float currentShiftFOV;

	public RandomFOVChangeData randomFOVChange;

	private float currentRandomFOV;

	private Car playerCar;

	private int lastPlayerGear;

	private bool nitroUsed;

	public SteadyCam nitroShake;

	public float nitroShakeTime;

	public float endFlashTime = 0.5f;

	public Transform root;

	private float moveSpeed;

	public AnimationCurve endSpeedFade;

	public float endSpeedFadeTime;

	[Serializable]
	public class ShiftFOVData
	{
		public float strength;
		public float time;
		public float backTime;
	}

	[Serializable]
	public class RandomFOVChangeData
	{
		public bool enabled;

		public MinMaxPair time;

		public MinMaxPair duration;

		public MinMaxPair delta;
	}

	[Serializable]
	public struct MinMaxPair
	{
		public float min;
		public float max;
	}

	private void Start()
	{
		playerCar = player.GetComponent<Car>();
		int carIdParsed;
		if (Int32.TryParse(control.player.carId, out carIdParsed) && carIdParsed >= 76)
		{
			// A speed of zero stops the clip from playing by itself, so LateUpdate can set its
			// time each frame. The monster clip is used when the car id parses as an integer of at
			// least 76.
			anim[clipNameMonster].speed = 0.0f;
		}
		else
		{
			anim[clipName].speed = 0.0f;
		}

		this.StartCoroutine(AnimateRandomFOVs);

		if (!root)
		{
			root = transform;
		}
	}

	public void Init()
	{
	}

	public float GetDistance()
	{
		// The gap is negated after clamping, so a positive result means the player is behind; with
		// minDistance -10 and maxDistance 10, leading by 4 gives -4 and trailing by 15 gives 10.
		float progressFactor = Mathf.Clamp(player.position.z - opponent.position.z, minDistance, maxDistance);

		return -progressFactor;
	}

	private void Update()
	{
		// This is taken before root moves, in units per second along z; the end camera and the end
		// listener start coasting at this speed.
		moveSpeed = (followPoint.position.z - root.position.z) / Time.deltaTime;
		root.position = followPoint.position;
		cam.fieldOfView = fov + currentShiftFOV + currentRandomFOV;

		if (playerCar)
		{
			if (lastPlayerGear != playerCar.GearNum)
			{
				AnimateForGearShift();

				lastPlayerGear = playerCar.GearNum;
			}

			if (!nitroUsed && playerCar.NitroOn)
			{
				nitroUsed = true;

				if (nitroShake)
				{
					nitroShake.enabled = true;

					this.Invoke(DisableNitroShake, nitroShakeTime);
				}
			}
		}
	}

	private void LateUpdate()
	{
		float distance = GetDistance();
		// With the same bounds, distance -4 gives 0.4, which is halved to 0.2 and shifted to 0.7;
		// distance 5 gives 5/-10 = -0.5, which becomes 0.25.
		float camProgress = distance >= 0 ? (distance / minDistance) : ((-distance) / maxDistance);

		camProgress /= 2.0f;
		camProgress += 0.5f;

		currentProgress = Mathf.Lerp(lastProgress, camProgress, Time.deltaTime * speed);

		lastProgress = currentProgress;

		float timeToUse = 0.0f;

		// Two linear pieces: 0 to 0.5 spans timeMin to timeMid, and 0.5 to 1 spans timeMid to
		// timeEnd, so 0.7 lands 40% of the way from timeMid to timeEnd.
		if (currentProgress <= 0.5f)
		{
			timeToUse = Mathf.Lerp(timeMin, timeMid, currentProgress / 0.5f);
		}
		else
		{
			timeToUse = Mathf.Lerp(timeMid, timeEnd, (currentProgress - 0.5f) / 0.5f);
		}

		int carIdParsed;
		if (Int32.TryParse(control.player.carId, out carIdParsed) && carIdParsed >= 76)
		{
			anim[clipNameMonster].time = timeToUse;

			anim.Play(clipNameMonster);
		}
		else
		{
			anim[clipName].time = timeToUse;

			anim.Play(clipName);
		}
	}

	public void AnimateForGearShift()
	{
		var seq = DOTween.Sequence();

		// The offset rises to shiftFOV.strength with an overshooting ease, then settles to 0; both
		// legs start from the current offset, so overlapping shifts continue rather than reset.
		seq.Append(DOTween.To(GetPunchFOV, SetPunchFOV, shiftFOV.strength, shiftFOV.time).SetEase(Ease.OutBack));
		seq.Append(DOTween.To(GetPunchFOV, SetPunchFOV, 0.0f, shiftFOV.backTime).SetEase(Ease.OutSine));

		seq.Play();
	}

	private IEnumerator AnimateRandomFOVs()
	{
		while (true)
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(randomFOVChange.time.min, randomFOVChange.time.max));

			if (randomFOVChange.enabled)
			{
				DOTween.To(GetRandomFOV, SetRandomFOV, UnityEngine.Random.Range(randomFOVChange.delta.min, randomFOVChange.delta.max), UnityEngine.Random.Range(randomFOVChange.duration.min, randomFOVChange.duration.max));
			}
		}
	}

	private void SetRandomFOV(float fov)
	{
		currentRandomFOV = fov;
	}

	private float GetRandomFOV()
	{
		return currentRandomFOV;
	}

	private void SetPunchFOV(float fov)
	{
		currentShiftFOV = fov;
	}

	private float GetPunchFOV()
	{
		return currentShiftFOV;
	}

	private void DisableNitroShake()
	{
		if (nitroShake)
		{
			nitroShake.enabled = false;
		}
	}

	public void SpawnEndCamera()
	{
		var endCamGO = new GameObject("EndingCamera");

		var endCam = endCamGO.AddComponent<Camera>();
		endCam.CopyFrom(cam);

		cam.enabled = false;

		// The object stays inactive while FlashOnEnable is added and its time is set, so the
		// component's enable-time callbacks run only at the SetActive(true) below, with time
		// already assigned.
		endCamGO.SetActive(false);

		endCamGO.AddComponent<FlashOnEnable>().time = this.endFlashTime;
		endCamGO.AddComponent<AudioListener>();
		endCamGO.SetActive(true);
		endCam.transform.position = cam.transform.position;
		endCam.transform.rotation = cam.transform.rotation;
		// The coasting speed falls from moveSpeed to 0 along endSpeedFade, moving the copy forward
		// along z on each late update.
		DOTween.To(x => MoveEndCam(endCam.transform, x), moveSpeed, 0.0f, this.endSpeedFadeTime).SetEase(endSpeedFade).SetUpdate(UpdateType.Late);
	}

	public void SpawnEndListener()
	{
		var endListenerGO = new GameObject("EndingListener");
		endListenerGO.AddComponent<AudioListener>();
		endListenerGO.transform.position = cam.transform.position;
		endListenerGO.transform.rotation = cam.transform.rotation;
		DOTween.To(x => MoveEndCam(endListenerGO.transform, x), moveSpeed * 0.5f, 0.0f, 1.0f).SetEase(Ease.OutSine).SetUpdate(UpdateType.Late).OnComplete(() =>
		{
			if (endListenerGO)
				Destroy(endListenerGO);
		});
	}

	private void MoveEndCam(Transform endCamTransform, float speed)
	{
		endCamTransform.SetPositionZ(endCamTransform.position.z + speed * Time.deltaTime);
	}

	public bool IsActive()
	{
		return cam.enabled;
	}

	public void SetActive(bool active)
	{
		cam.enabled = active;
		// This expects an AudioListener on the camera; toggling it together with the camera keeps
		// only the active camera listening.
		cam.GetComponent<AudioListener>().enabled = active;
	}
}
