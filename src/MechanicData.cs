using System.Xml.Serialization;

/// <summary>
/// The mechanic: the power boost of a helped race, the premium cost of a full fuel refill, and the
/// help packages offered.
/// </summary>
public class MechanicData
{
	[XmlAttribute]
	public float helpPowerMultiplier;

	[XmlAttribute]
	public int fullRefillCost;

	[XmlElement("help")]
	public MechanicHelpData[] help;
}
