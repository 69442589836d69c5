using System.Xml.Serialization;

/// <summary>
/// One race of the game data: a ranking race unless a subclass gives another variant. Races listed
/// in a tier take that tier's number.
/// </summary>
public class RaceData
{
	[XmlAttribute("nameId")]
	public string NameId;

	[XmlAttribute("descriptionId")]
	public string DescriptionId;

	[XmlAttribute("tier")]
	public int Tier;

	[XmlAttribute]
	public RaceDistance distance;

	[XmlAttribute]
	public int fuelCost;

	/// <summary>
	/// The time in milliseconds that the race is tuned for; difficulty compares sim times with it.
	/// </summary>
	[XmlAttribute]
	public int targetTime;

	/// <summary>
	/// The car that a tutorial race gives the player, who may own none yet.
	/// </summary>
	[XmlElement("playerCar")]
	public CarParams playerCar;

	[XmlAttribute]
	public int idealShiftCashBonus;

	[XmlAttribute]
	public int idealStartCashBonus;

	public int? mapTierOverride;

	[XmlElement("win")]
	public Reward winReward;

	[XmlElement("lose")]
	public Reward loseReward;

	/// <summary>
	/// Null for a solo race.
	/// </summary>
	public Opponent opponent;

	public RaceData() {}

	public virtual RaceVariant Variant {
		get { return RaceVariant.Influence; }
	}

	public Opponent GetOpponent()
	{
		return opponent;
	}
}
