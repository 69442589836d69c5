using System.Xml.Serialization;

/// <summary>
/// A street race of a tier, one for each rank.
/// </summary>
public class ZoneRaceData : RaceData
{
	public enum Rank
	{
		Amateur,
		Rookie,
	}

	[XmlAttribute]
	public Rank rank;

	public override RaceVariant Variant {
		get { return RaceVariant.Zone; }
	}
}
