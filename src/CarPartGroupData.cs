using System.Xml.Serialization;

/// <summary>
/// A set of body parts that comes with one of a car's decals; a race won with it pays winReward
/// instead of the decal's cash bonus.
/// </summary>
public class CarPartGroupData
{
	[XmlAttribute]
	public string decalId;

	[XmlElement("win")]
	public Reward winReward;
}
