using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Car : MonoBehaviour
{
	public Car.ShiftType CurrentPotentialShiftType { get; set; }
	public int GearNum { get; set; }
	public bool HasNitro { get; set; }
	public bool IsShifting { get; set; }
	public int MaxGear { get; set; }
	public float NitroCurrentTime { get; set; }
	public bool NitroOn { get; set; }
	public float Speed { get; set; }
	public int tier { get; set; }
	public int GetEarlyShiftCount() { throw new System.NotImplementedException(); }
	public int GetLateShiftCount() { throw new System.NotImplementedException(); }
	public int GetPerfectShiftCount() { throw new System.NotImplementedException(); }
	public Car.ShiftType GetStartShiftType() { throw new System.NotImplementedException(); }
	public bool HadPerfectRun() { throw new System.NotImplementedException(); }
	public bool HadPerfectStart() { throw new System.NotImplementedException(); }
	public void RaceStarted() { throw new System.NotImplementedException(); }
	public void RevvingStarted() { throw new System.NotImplementedException(); }
	public void SetPosition(float worldCoordStart) { throw new System.NotImplementedException(); }
	public void SetThrottle(bool pressed) { throw new System.NotImplementedException(); }
	public void Setup(StatGroup stats, string modelId, float powerMultiplier) { throw new System.NotImplementedException(); }
	public void SetupAudio(int nitroLevel) { throw new System.NotImplementedException(); }
	public void SetupEngine(EngineProfile profile) { throw new System.NotImplementedException(); }
	public void SetupForAI() { throw new System.NotImplementedException(); }
	public void SetupModel(CarColorPreset colorOverride, string decalId, int mapTier, int tier, Color decalColor) { throw new System.NotImplementedException(); }
	public void SetupModel(int mapTier, int tier) { throw new System.NotImplementedException(); }
	public bool ShiftUp() { throw new System.NotImplementedException(); }
	public void StartNitro() { throw new System.NotImplementedException(); }
	public void Tick(float deltaTime, float raceTime) { throw new System.NotImplementedException(); }
	public void Tick(float deltaTime) { throw new System.NotImplementedException(); }
	public enum ShiftType
	{
		Early1,
		Early2,
		Early3,
		Good,
		Late,
		Perfect,
		VeryEarly,
	}
}
