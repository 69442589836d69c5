/*
 * Holds three float time thresholds, named easy, challenging and hard; it is serializable so they
 * can be set as plain data.
 */
using System;

[Serializable]
public struct DifficultyThresholdGroup {

    public float easyTime;

    public float challengingTime;

    public float hardTime;

    public DifficultyThresholdGroup(float easyTime, float challengingTime, float hardTime) {
        this.easyTime = easyTime;
        this.challengingTime = challengingTime;
        this.hardTime = hardTime;
    }
}
