using System.Xml.Serialization;

/// <summary>
/// A decal as one car offers it: its price and the cash bonus it adds to won races.
/// </summary>
public class CarDecalData
{
	[XmlAttribute("id")]
	public string decalId;

	[XmlAttribute]
	public int cashBonus;

	public Price price;
}
