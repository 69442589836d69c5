using System;
using System.Xml.Serialization;

/// <summary>
/// The street races of a tier.
/// </summary>
public class ZoneRaceGroup
{
	[XmlElement("race")]
	public ZoneRaceData[] races;

	[XmlIgnore]
	public int Tier;

	/// <summary>
	/// The street races the player has won in the tier.
	/// </summary>
	public int CurrentStep {
		get { return RaceManager.Instance.GetStep(RaceVariant.Zone, Tier); }
	}

	public RaceData GetRace(ZoneRaceData.Rank rank)
	{
		return Array.Find(races, race => race.rank == rank);
	}
}
