using System;
using System.Xml.Serialization;

/// <summary>
/// A race's opponent. The Refresh methods draw what the data leaves open at random: a name from
/// GameData's opponent names, a decal from the car's decals, a colour from the car's presets.
/// </summary>
[Serializable]
public class Opponent
{
	[XmlAttribute]
	public string name;

	[XmlAttribute]
	public int rating;

	[XmlElement("car")]
	public CarParams carParams;

	string drawnName;

	[XmlIgnore]
	public CarColorPreset currentColor;

	[XmlIgnore]
	public string currentDecal;

	/// <summary>
	/// The data's name, or the one drawn by RefreshName when the data gives none.
	/// </summary>
	public string Name {
		get { return string.IsNullOrEmpty(name) ? drawnName : name; }
	}

	public int GetCarTier()
	{
		return GetCar().tier;
	}

	/// <summary>
	/// Scales the car's power from its own rating to the opponent's.
	/// </summary>
	public float GetPowerMultiplier()
	{
		return GameUtils.GetPowerMultiplier(carParams.Rating, rating);
	}

	public StatGroup GetStats()
	{
		return carParams.Stats;
	}

	public void RefreshColor()
	{
		currentColor = carParams.IsColorRandom() ? GameData.instance.GetColor(GetCar().colorIds.GetRandom()) : carParams.GetColor();
	}

	public void RefreshDecal()
	{
		currentDecal = string.IsNullOrEmpty(carParams.decalId) ? GetCar().decals.GetRandom().decalId : carParams.decalId;
	}

	public void RefreshName()
	{
		drawnName = GameData.instance.opponentNames.GetRandom();
	}

	CarData GetCar()
	{
		return GameData.instance.GetCar(carParams.id);
	}
}
