using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CarParams
{
	public int Rating { get; set; }
	public StatGroup Stats { get; set; }
	public int decalColorId { get; set; }
	public string decalId { get; set; }
	public string id { get; set; }
	public UpgradeLevels upgradeLevels { get; set; }
	public CarDecalData GetCarDecal() { throw new System.NotImplementedException(); }
	public CarPartGroupData GetCarPartGroup() { throw new System.NotImplementedException(); }
	public CarColorPreset GetColor() { throw new System.NotImplementedException(); }
	public Color GetDecalColor() { throw new System.NotImplementedException(); }
	public int GetSimTime(bool withUpgrades = true, bool isPlayerBoosted = false) { throw new System.NotImplementedException(); }
	public bool IsColorRandom() { throw new System.NotImplementedException(); }
}
