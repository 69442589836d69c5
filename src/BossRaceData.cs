using System.Xml.Serialization;

/// <summary>
/// One race against a boss of a tier; boss is the boss's index in its group and step the race's
/// place among that boss's races.
/// </summary>
public class BossRaceData : ProgressableRaceData
{
	[XmlAttribute]
	public int boss;

	[XmlAttribute]
	public string entryTextId;

	[XmlAttribute]
	public string winTextId;

	[XmlAttribute]
	public string loseTextId;

	/// <summary>
	/// A picture other than the group's map picture, or none.
	/// </summary>
	[XmlAttribute]
	public string picIdOverride;

	public override RaceVariant Variant {
		get { return RaceVariant.Boss; }
	}
}
