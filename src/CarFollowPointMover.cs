/*
 * Nudges a follow point along its local z whenever the car's gear number changes. Each change
 * kills any running tween and starts a DOTween from 0 to 1 over shiftTime. Each tween step samples
 * shiftCurve, scales it by shiftAmplitude, smooths it toward the previous step's value and offsets
 * it from the point's starting z.
 */
using UnityEngine;
using DG.Tweening;

public class CarFollowPointMover : MonoBehaviour {
  public Car car;
  int lastGear;

  public Transform point;

  public float shiftTime = 0.5f;
  public float shiftAmplitude = 1f;
  public float shiftSpeed = 1f;

  public AnimationCurve shiftCurve;

  Tweener shiftTween;

  float lastFrameVal;

  Vector3 initialPointPosition;

  void Start() {
    if (!car) {
      car = GetComponent<Car>();
    }
    initialPointPosition = point.localPosition;
  }

  void Update() {
    if (car && lastGear != car.GearNum) {
      AnimateForGearShift();

      lastGear = car.GearNum;
    }
  }

  void AnimateForGearShift() {
    if (shiftTween != null && shiftTween.IsActive()) {
      shiftTween.Kill();
    }

    shiftTween = DOTween.To(AnimShift, 0f, 1f, shiftTime);
  }

  void AnimShift(float progress) {
    float eva = shiftCurve.Evaluate(progress);
    float temp = eva * shiftAmplitude;
    // The blend factor is deltaTime * shiftSpeed, so at 60 fps and speed 1 each step covers about
    // 1/60 of the gap.
    temp = Mathf.Lerp(lastFrameVal, temp, Time.deltaTime * shiftSpeed);
    lastFrameVal = temp;
    point.SetLocalPositionZ(initialPointPosition.z + temp);
  }
}
