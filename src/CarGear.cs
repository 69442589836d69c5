/*
 * RPM bands and a speed range for one gear, set through the constructor or copied from engine
 * profile gear data, where the float min and max RPM are truncated to int. ScalePerfect narrows or
 * widens the perfect window around its midpoint.
 */
using System;

using UnityEngine;

[Serializable] public class CarGear {
  public int minRPM;
  public int earlyRPM;
  public int goodRPM;
  public int perfectRPM;
  public int perfectMaxRPM;
  public int maxRPM;

  public float minSpeed;
  public float maxSpeed;

  public CarGear() {}

  public CarGear(int minRPM, int earlyRPM, int goodRPM, int perfectRPM, int perfectMaxRPM, int maxRPM, float minSpeed,
      float maxSpeed) {
    this.minRPM = minRPM;
    this.earlyRPM = earlyRPM;
    this.goodRPM = goodRPM;
    this.perfectRPM = perfectRPM;
    this.perfectMaxRPM = perfectMaxRPM;
    this.maxRPM = maxRPM;
    this.minSpeed = minSpeed;
    this.maxSpeed = maxSpeed;
  }

  public void SetSpeeds(int minSpeed, int maxSpeed) {
    this.minSpeed = minSpeed;
    this.maxSpeed = maxSpeed;
  }

  public void SetData(EngineProfile.GearData data) {
    minRPM = (int)data.minRPM;
    maxRPM = (int)data.maxRPM;

    minSpeed = data.minSpeed;
    maxSpeed = data.maxSpeed;

    earlyRPM = data.EarlyRPM;
    goodRPM = data.GoodRPM;
    perfectRPM = data.PerfectRPM;
    perfectMaxRPM = data.OverRPM;
  }

  /// <summary>
  /// Example: perfect 5000 to 5400 with scale 0.5 gives mid 5200 and a perfect window of 5100 to
  /// 5300. goodRPM becomes 5099, so the good band ends just below perfect.
  /// </summary>
  public void ScalePerfect(float scale) {
    int mid = (perfectMaxRPM + perfectRPM) / 2;
    perfectRPM = mid - Mathf.RoundToInt((mid - perfectRPM) * scale);
    perfectMaxRPM = mid + Mathf.RoundToInt((perfectMaxRPM - mid) * scale);

    goodRPM = perfectRPM - 1;
  }
}
