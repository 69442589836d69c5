using System.Xml.Serialization;

/// <summary>
/// A race that is one step of a group's ladder; step is its zero-based place there.
/// </summary>
public class ProgressableRaceData : RaceData
{
	[XmlIgnore]
	public int step;
}
