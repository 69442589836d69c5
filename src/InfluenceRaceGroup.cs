using System.Xml.Serialization;

/// <summary>
/// The ranking ladder of a tier: one race per step, climbed in order.
/// </summary>
public class InfluenceRaceGroup
{
	[XmlAttribute("mapPicId")]
	public string MapPicId;

	[XmlElement("race", typeof(ProgressableRaceData))]
	public RaceData[] races;

	[XmlIgnore]
	public int Tier;

	/// <summary>
	/// The number of ladder races the player has won, which is the index of the next one.
	/// </summary>
	public int CurrentStep {
		get { return RaceManager.Instance.GetStep(RaceVariant.Influence, Tier); }
	}

	public int MaxStep {
		get { return races.Length; }
	}
}
