/*
 * Adds several tilt contributions into the car body's x angle each LateUpdate, clamped to plus or
 * minus tiltMax, and can loop a vertical bobbing. Slot 0 holds the rev tilt, which eases toward a
 * curve value while revving and tweens back to zero afterwards. Start, shift and nitro each append
 * a new slot driven by its own one-shot tween. Init must run first so that slot 0 and the base
 * tilt exist.
 */
using System;
using System.Collections.Generic;

using DG.Tweening;

using UnityEngine;

public class CarModelAnimation : MonoBehaviour {
  public CarModel carModel;
  public DataGroup rev;
  public DataGroup revInteria;
  Tweener revInteriaTween;
  public DataGroup start;
  public DataGroup shift;
  public DataGroup nitro;
  public DataGroup bodyBobbing;

  List<float> vals = new List<float>();

  bool bobbingEnabled;
  Vector3 initialBodyTilt;
  Vector3 currentBodyTilt;
  float initialY;
  float currentY;

  public float tiltMax;

  float lastRpm;

  bool wasRevvingUp;

  public void Init(CarModel carModel) {
    vals.Add(0f);
    this.carModel = carModel;
    initialBodyTilt = currentBodyTilt = carModel.bodyGroup.localEulerAngles;
    initialY = carModel.bodyGroup.localPosition.y;
  }

  public void SetForRevUp(float rpmProgress) {
    if (!wasRevvingUp && revInteriaTween != null && revInteriaTween.IsActive()) {
      revInteriaTween.Kill();
    }
    // The blend factor is deltaTime * 4, so at 60 fps each call closes about 6.7% of the gap.
    vals[0] = Mathf.Lerp(vals[0], rev.ValueAt(rpmProgress), Time.deltaTime * 4f);
    wasRevvingUp = true;
  }

  public void SetForRevDown(float rpmProgress) {
    // Only the first call after revving up starts the ease back to zero; repeated rev-down calls
    // leave that tween running.
    if (wasRevvingUp) {
      if (revInteriaTween != null && revInteriaTween.IsActive()) {
        revInteriaTween.Kill();
      }
      revInteriaTween = DOTween.To(x => { vals[0] = x; } ,
          vals[0], 0,
          revInteria.time).SetEase(revInteria.curve);
      wasRevvingUp = false;
    }
  }

  public void SetForStart() {
    // Appended slots are never removed, so each finished event keeps adding its curve value at
    // progress 1 to the sum.
    vals.Add(0f);
    int valIndex = vals.Count - 1;
    DOTween.To(x => { vals[valIndex] = start.ValueAt(x); } ,
        0, 1,
        start.time);

    // Start also eases the rev slot back to zero over rev.time.
    DOTween.To(x => { vals[0] = x; } ,
        vals[0], 0,
        rev.time).SetEase(Ease.InOutSine);
  }

  public void SetForNitro() {
    vals.Add(0f);
    int valIndex = vals.Count - 1;
    DOTween.To(x => { vals[valIndex] = nitro.ValueAt(x); } ,
        0, 1,
        nitro.time);
  }

  public void SetForShift() {
    vals.Add(0f);
    int valIndex = vals.Count - 1;
    DOTween.To(x => { vals[valIndex] = shift.ValueAt(x); } ,
        0, 1,
        shift.time);
  }

  void LateUpdate() {
    currentBodyTilt.x = initialBodyTilt.x + TotalVal();
    carModel.TiltBody(currentBodyTilt);
  }

  public void EnableBobbing() {
    // The loop runs forever, so the guard stops a second call from stacking another bobbing tween.
    if (!bobbingEnabled) {
      DOTween.To(x => { carModel.MoveBodyTo(initialY + bodyBobbing.ValueAt(x)); },
          0, 1,
          bodyBobbing.time).SetLoops(-1);

      bobbingEnabled = true;
    }
  }

  float TotalVal() {
    float sum = 0f;

    for (int i = 0; i < vals.Count; i++) {
      sum += vals[i];
    }

    // Example: tiltMax 5 with slots of 3 and 4 gives 5.
    sum = Mathf.Clamp(sum, -tiltMax, tiltMax);

    return sum;
  }

  [Serializable] public class DataGroup {
    public AnimationCurve curve;
    public float time;
    public float amplitude;

    public float ValueAt(float progress) {
      return curve.Evaluate(progress) * amplitude;
    }
  }
}
