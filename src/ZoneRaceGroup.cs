using System;
using System.Xml.Serialization;

/// <summary>
/// The street races of a tier.
/// </summary>
public class ZoneRaceGroup
{
	[XmlElement("race")]
	public ZoneRaceData[] races;

	public RaceData GetRace(ZoneRaceData.Rank rank)
	{
		return Array.Find(races, race => race.rank == rank);
	}
}
