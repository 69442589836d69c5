using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A car of the game data: its model, tier, price and base stats, the colour presets it offers
/// (ids of GameData's colours), its decals and part groups, and the engine profile id for each
/// engine upgrade level.
/// </summary>
public class CarData
{
	[XmlAttribute]
	public string id;

	[XmlAttribute]
	public string displayName;

	[XmlAttribute]
	public string modelId;

	[XmlAttribute]
	public int tier;

	[XmlAttribute("colors")]
	public int[] colorIds;

	[XmlAttribute("engines")]
	public string[] engineIds;

	public Price price;

	public StatGroup stats;

	[XmlElement("decal")]
	public CarDecalData[] decals;

	[XmlElement("partGroup")]
	public CarPartGroupData[] partGroups;

	/// <summary>
	/// Levels past the last listed one use the last profile.
	/// </summary>
	public EngineProfile GetEngineProfile(int engineLevel)
	{
		return GameData.instance.GetEngineProfile(engineIds[Mathf.Clamp(engineLevel, 0, engineIds.Length - 1)]);
	}

	public CarDecalData GetDecal(string decalId)
	{
		return Array.Find(decals, decal => decal.decalId == decalId);
	}

	/// <summary>
	/// Null when the decal brings no part group; most cars have none.
	/// </summary>
	public CarPartGroupData GetPartGroup(string decalId)
	{
		return partGroups == null ? null : Array.Find(partGroups, group => group.decalId == decalId);
	}
}
