using System.Xml.Serialization;

/// <summary>
/// The race of one day of the daily chase; the player drives the opponent's car, shown with the
/// override model and name.
/// </summary>
public class DailyRaceData : RaceData
{
	[XmlAttribute]
	public int day;

	[XmlAttribute]
	public int criminalPicIndex;

	[XmlAttribute]
	public string carModelOverride;

	[XmlAttribute]
	public string carNameOverride;

	public override RaceVariant Variant {
		get { return RaceVariant.Daily; }
	}
}
