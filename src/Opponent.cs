using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Opponent
{
	public string Name { get; set; }
	public CarParams carParams { get; set; }
	public CarColorPreset currentColor { get; set; }
	public string currentDecal { get; set; }
	public int rating { get; set; }
	public int GetCarTier() { throw new System.NotImplementedException(); }
	public float GetPowerMultiplier() { throw new System.NotImplementedException(); }
	public StatGroup GetStats() { throw new System.NotImplementedException(); }
	public void RefreshColor() { throw new System.NotImplementedException(); }
	public void RefreshDecal() { throw new System.NotImplementedException(); }
	public void RefreshName() { throw new System.NotImplementedException(); }
}
