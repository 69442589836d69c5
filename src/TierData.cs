using System.Xml.Serialization;

/// <summary>
/// One of the five tiers: its street, modified, ranking and boss races and the time margins that
/// rate a car's difficulty there.
/// </summary>
public class TierData
{
	/// <summary>
	/// Margins in milliseconds of a car's sim time over a race's target time (negative: faster):
	/// up to easyTime a race is easy, up to challengingTime challenging, up to hardTime difficult,
	/// beyond it impossible.
	/// </summary>
	public DifficultyThresholdGroup difficulty;

	[XmlElement("zone")]
	public ZoneRaceGroup zoneRaceGroup;

	[XmlElement("modified")]
	public ModifiedRaceData modifiedRace;

	[XmlElement("ranking")]
	public InfluenceRaceGroup influenceRaceGroup;

	[XmlElement("bosses")]
	public BossRaceGroup bossRaceGroup;

	/// <summary>
	/// Gives the groups and every race of the tier its tier number, and each race its step in its group.
	/// </summary>
	public void SetTier(int tier)
	{
		zoneRaceGroup.Tier = influenceRaceGroup.Tier = bossRaceGroup.Tier = tier;
		foreach (RaceData race in zoneRaceGroup.races)
			race.Tier = tier;
		modifiedRace.Tier = tier;

		for (int i = 0; i < influenceRaceGroup.races.Length; i++)
		{
			ProgressableRaceData race = (ProgressableRaceData)influenceRaceGroup.races[i];
			race.Tier = tier;
			race.step = i;
		}

		int[] bossSteps = new int[bossRaceGroup.bossPicIds.Length];
		foreach (BossRaceData race in bossRaceGroup.races)
		{
			race.Tier = tier;
			race.step = bossSteps[race.boss]++;
		}
	}
}
