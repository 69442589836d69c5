using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A car as it races: which car, its colour preset (a negative id picks one of the car's presets
/// at random), its decal with the decal colour, and its upgrade levels.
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

	public int Rating { get; set; }
	public StatGroup Stats { get; set; }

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

	public int GetSimTime(bool withUpgrades = true, bool isPlayerBoosted = false) { throw new System.NotImplementedException(); }

	public bool IsColorRandom()
	{
		return colorId < 0;
	}
}
