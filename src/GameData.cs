using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's data, read by Init from the XML text asset Resources/GameData.xml. Lists are looked
/// up by id; player levels start at 1.
/// </summary>
[XmlRoot("gameData")]
public class GameData
{
	const string DataPath = "GameData";

	public static GameData instance;

	/// <summary>
	/// Whether races run their logic in fixed time steps.
	/// </summary>
	[XmlAttribute]
	public bool fixedStep;

	public MechanicData mechanic;

	public UpgradeData upgrades;

	public TutorialData tutorialData;

	[XmlElement("shop")]
	public ShopData shopData;

	[XmlArrayItem("level")]
	public PlayerLevelData[] levels;

	[XmlArrayItem("line")]
	public string[] credits;

	[XmlArrayItem("name")]
	public string[] opponentNames;

	[XmlArrayItem("color")]
	public CarColorPreset[] colors;

	[XmlArrayItem("color")]
	public string[] decalColors;

	[XmlArrayItem("decal")]
	public DecalData[] decals;

	[XmlArrayItem("engine")]
	public EngineProfile[] engines;

	[XmlArrayItem("car")]
	public CarData[] cars;

	[XmlArrayItem("tier")]
	public TierData[] tiers;

	[XmlArrayItem("race")]
	public DailyRaceData[] dailyRaces;

	[XmlArrayItem("race")]
	public TutorialRaceData[] tutorialRaces;

	public string creditsJoined {
		get { return string.Join("\n", credits); }
	}

	public static void Init()
	{
		if (instance != null)
			return;

		TextAsset asset = Resources.Load<TextAsset>(DataPath);
		using (StringReader reader = new StringReader(asset.text))
		{
			instance = (GameData)new XmlSerializer(typeof(GameData)).Deserialize(reader);
		}

		for (int i = 0; i < instance.tiers.Length; i++)
			instance.tiers[i].SetTier(i + 1);
	}

	/// <summary>
	/// Levels past the last listed one use the last level's data.
	/// </summary>
	public PlayerLevelData GetLevelData(int level)
	{
		return levels[Mathf.Clamp(level - 1, 0, levels.Length - 1)];
	}

	public CarData GetCar(string id)
	{
		return Array.Find(cars, car => car.id == id);
	}

	public EngineProfile GetEngineProfile(string id)
	{
		return Array.Find(engines, engine => engine.id == id);
	}

	public DecalData GetDecal(string id)
	{
		return Array.Find(decals, decal => decal.id == id);
	}

	public CarColorPreset GetColor(int id)
	{
		return Array.Find(colors, color => color.id == id);
	}

	public Color GetDecalColor(int id)
	{
		return ParseColor(decalColors[id]);
	}

	/// <summary>
	/// Reads "#rrggbb".
	/// </summary>
	public static Color ParseColor(string hex)
	{
		int rgb = int.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}
}
