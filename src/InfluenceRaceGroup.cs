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

	/// <summary>
	/// The number of ladder races won: the player's progress, from the start (0) until RaceManager
	/// keeps it.
	/// </summary>
	[XmlIgnore]
	public int CurrentStep { get; set; }

	public int MaxStep {
		get { return races.Length; }
	}
}
