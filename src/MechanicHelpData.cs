using System.Xml.Serialization;

/// <summary>
/// A mechanic's help package: boosted races for a premium cost.
/// </summary>
public class MechanicHelpData
{
	[XmlAttribute]
	public int raceCount;

	[XmlAttribute]
	public int premiumCost;
}
