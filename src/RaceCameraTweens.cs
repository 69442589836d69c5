/*
 * Adds short pulses to three transforms on each gear shift and on the first nitro: the follow
 * point's local z, the camera's local z and the camera root's yaw. Each TweenData keeps a list of
 * pulses; each pulse is tweened from 0 to 1 through shiftCurve and removed when done. Update sums
 * the pulses, scales them by the amplitude and writes the result through the setter. A regain
 * tween, restarted after every pulse, sets a factor that scales the next pulse.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

public class RaceCameraTweens : MonoBehaviour
{
	[Serializable]
	public class ValPair
	{
		public float val;
		public float lastVal;
		private float speed;
		
		public float factor = 1.0f;

		private Action<ValPair> onComplete;

		public void Setup(Action<ValPair> onComplete)
		{
			this.onComplete = onComplete;
		}

		public void Anim(float progress)
		{
			// The eased progress, not the raw time, arrives here, so shiftCurve shapes the pulse
			// and factor scales its height.
			val = progress * this.factor;
		}

		public void Completed()
		{
			if (onComplete != null)
				onComplete(this);
		}
	}

	[Serializable]
	public class TweenData
	{
		public Transform tf;

		public List<ValPair> vals = new List<ValPair>();
		[NonSerialized]
		public float lastFrameVal;
		[NonSerialized]
		public float initialVal;
		private float amplitude = 1.0f;
		[NonSerialized]
		public Tweener currentTween;

		public bool overrideVals;
		
		public float overrideAmplitude = 1.0f;

		public Action<float> setter;

		public bool log;

		public void Setup(Action<float> setter, float defaultAmp)
		{
			this.setter = setter;

			// overrideVals lets one track use its own amplitude instead of shiftAmplitude.
			this.amplitude = this.overrideVals ? overrideAmplitude : defaultAmp;
		}

		public void StartAnim(float time, AnimationCurve curve, float factor = 1.0f)
		{
			// Each shift adds a new pulse instead of restarting one, so quick shifts stack; the
			// pulse leaves the list when its tween completes.
			var valPair = new ValPair();
			valPair.factor = factor;
			valPair.Setup(RemoveCompleted);

			this.vals.Add(valPair);

			DOTween.To(valPair.Anim, 0.0f, 1.0f, time).SetEase(curve).SetUpdate(UpdateType.Late).OnComplete(valPair.Completed);
		}

		public void Tick()
		{
			// Two live pulses at 0.4 and 0.2 with amplitude 2 write 1.2; with no pulses, the
			// setter writes 0 and the transform returns to its initial value.
			setter(this.GetTotalVal() * amplitude);
		}

		public float GetTotalVal()
		{
			float val = 0.0f;

			foreach (var v in vals)
			{
				val += v.val;
			}

			return val;
		}

		private void RemoveCompleted(ValPair valPair)
		{
			vals.Remove(valPair);
		}

		public void DrawOnGUI(string name, int column, int startRow)
		{
			int i = 0;
			
			GUIGrid.Box(column, startRow, name);

			for (; i < vals.Count; i++)
			{
				GUIGrid.Box(column, startRow + i + 1, (vals[i].val * amplitude).ToString("f2"));
			}
			
			GUIGrid.Box(column, startRow + i + 1, "Total:\n" + (GetTotalVal() * amplitude).ToString("f2"));
		}
	}

	public Car car;

	public RaceCamera followedCam;

	private int lastGear;

	public AnimationCurve shiftCurve;

	public AnimationCurve distanceCurve;

	public TweenData pointMove;

	public TweenData cameraMove;

	public TweenData cameraRootRotation;

	public float shiftTime = 0.5f;

	public float shiftAmplitude = 1.0f;

	public float shiftSpeed = 1.0f;

	public float maxDistance = 10.0f;

	private float lastFrameVal;

	private Vector3 initialPointPosition;

	public float minDistanceFactor = 0.3f;
	
	private float lastDistanceVal;

	public bool drawGUI;
	
	private void Start()
	{
		if (!followedCam)
		{
			followedCam = GetComponent<RaceCamera>();
		}

		if (!car && followedCam)
		{
			car = followedCam.player.GetComponent<Car>();
		}

		if (!pointMove.tf)
		{
			pointMove.tf = car.transform.Find("FollowPoint");
		}

		pointMove.initialVal = pointMove.tf.localPosition.z;
		cameraMove.initialVal = cameraMove.tf.localPosition.z;
		cameraRootRotation.initialVal = cameraRootRotation.tf.localEulerAngles.y;

		pointMove.Setup(AnimMovePoint, shiftAmplitude);
		cameraMove.Setup(AnimMoveCamera, shiftAmplitude);
		cameraRootRotation.Setup(AnimRotRoot, shiftAmplitude);

		closeFactorRegainTween = DOTween.To(x => {
			closeShiftFactor = closeShiftFactorRegainCurve.Evaluate(x);
		}, 0.0f, 1.0f, closeShiftFactorRegainTime);

		closeFactorRegainTween.Pause();

		// With auto-kill off, the tween is kept after completion so Restart can replay it, which
		// is why OnDestroy kills it explicitly.
		closeFactorRegainTween.SetAutoKill(false);
	}

	private void OnDestroy()
	{
		closeFactorRegainTween.Kill();
	}

	public float nitroFactor = 1.0f;

	private bool startedAcceptingGears;

	private bool nitroUsed;
	
	public float closeShiftFactorRegainTime = 1.0f;

	private float closeShiftFactor = 1.0f;

	public AnimationCurve closeShiftFactorRegainCurve;

	private Tweener closeFactorRegainTween;

	private void Update()
	{
		if (car)
		{
			if (followedCam.IsActive() && !startedAcceptingGears)
			{
				// The gear is captured once the followed camera becomes active, so shifts made
				// before then produce no pulse.
				startedAcceptingGears = true;

				lastGear = car.GearNum;
			}

			// The pulse waits until the car has finished shifting, so it starts after the gear
			// change.
			if (lastGear != car.GearNum && !car.IsShifting && startedAcceptingGears)
			{
				// The pulse uses the factor left by the last regain, and the regain then restarts
				// from 0; how small quick successive pulses get depends on
				// closeShiftFactorRegainCurve.
				AnimateForGearShift(closeShiftFactor);

				closeFactorRegainTween.Restart();

				lastGear = car.GearNum;
			}

			if (!nitroUsed && car.NitroOn)
			{
				AnimateForGearShift(closeShiftFactor * nitroFactor);
				
				closeFactorRegainTween.Restart();

				nitroUsed = true;
			}

			pointMove.Tick();
			cameraMove.Tick();
			cameraRootRotation.Tick();
		}
	}

	private void AnimateForGearShift(float factor = 1.0f)
	{
		pointMove.StartAnim(shiftTime, shiftCurve, factor);
		cameraMove.StartAnim(shiftTime, shiftCurve, factor);
		cameraRootRotation.StartAnim(shiftTime, shiftCurve, factor);
	}

	private void AnimMovePoint(float val)
	{
		pointMove.tf.SetLocalPositionZ(pointMove.initialVal + val);
	}

	private void AnimMoveCamera(float val)
	{
		// lastDistanceVal starts at 0, so the distance factor eases in from 0 over the first
		// frames rather than jumping.
		float distanceFactor = Mathf.Lerp(lastDistanceVal, GetDistanceFactor(), Time.deltaTime * shiftSpeed);

		lastDistanceVal = distanceFactor;

		cameraMove.tf.SetLocalPositionZ(cameraMove.initialVal + val * distanceFactor);
	}

	private void AnimRotRoot(float val)
	{
		cameraRootRotation.tf.SetLocalEulerY(cameraRootRotation.initialVal + val);
	}

	private float GetDistanceFactor()
	{
		// With maxDistance 10, a camera 5 ahead of the follow point gives 0.5, which maps to 0.75
		// on the curve; -10 or less maps to 0, and 10 or more maps to 1.
		float diff = Mathf.Clamp(cameraMove.tf.position.z - followedCam.followPoint.position.z, -maxDistance, maxDistance);

		float positiveFactor = diff / maxDistance;

		float distance = distanceCurve.Evaluate((positiveFactor + 1.0f) / 2.0f);

		return distance;
	}
}
