using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A car as it races: which car, its colour preset (a negative id picks one of the car's presets
/// at random), its decal with the decal colour, and its upgrade levels, which give its stats.
/// </summary>
[Serializable]
public class CarParams
{
	[XmlAttribute]
	public string id;

	[XmlAttribute("color")]
	public int colorId;

	[XmlAttribute]
	public string decalId;

	[XmlAttribute("decalColor")]
	public int decalColorId;

	[XmlElement("upgrades")]
	public UpgradeLevels upgradeLevels;

	/// <summary>
	/// The car's power with its upgrades, rounded.
	/// </summary>
	public int Rating {
		get { return Mathf.RoundToInt(Stats.Power); }
	}

	public StatGroup Stats {
		get { return GetStats(upgradeLevels); }
	}

	public CarDecalData GetCarDecal()
	{
		return GameData.instance.GetCar(id).GetDecal(decalId);
	}

	/// <summary>
	/// The part group that comes with the current decal, if any.
	/// </summary>
	public CarPartGroupData GetCarPartGroup()
	{
		return GameData.instance.GetCar(id).GetPartGroup(decalId);
	}

	public CarColorPreset GetColor()
	{
		return GameData.instance.GetColor(colorId);
	}

	public Color GetDecalColor()
	{
		return GameData.instance.GetDecalColor(decalColorId);
	}

	/// <summary>
	/// The car's quarter-mile time in milliseconds with its upgrades as fitted (none when stock),
	/// boosted by the mechanic or not; the difficulty of a race is rated from it.
	/// </summary>
	public int GetSimTime(bool stock = false, bool isPlayerBoosted = false)
	{
		UpgradeLevels levels = stock ? default(UpgradeLevels) : upgradeLevels;
		return Car.SimulateTime(GetStats(levels), GameData.instance.GetCar(id).GetEngineProfile(levels.engine),
			isPlayerBoosted ? GameData.instance.mechanic.helpPowerMultiplier : 1f, levels.nitro, RaceDistance.Quarter);
	}

	StatGroup GetStats(UpgradeLevels levels)
	{
		return new StatGroup { Power = GameData.instance.upgrades.GetPower(GameData.instance.GetCar(id), levels) };
	}

	public bool IsColorRandom()
	{
		return colorId < 0;
	}
}
