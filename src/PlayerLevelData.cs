using System.Xml.Serialization;

/// <summary>
/// One player level: the XP needed to leave it and whether leaving it refills the fuel.
/// </summary>
public class PlayerLevelData
{
	[XmlAttribute]
	public int xpToNextLevel;

	[XmlAttribute]
	public bool refillFuel;
}
