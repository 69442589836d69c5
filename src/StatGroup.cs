using System.Xml.Serialization;

/// <summary>
/// A car's performance stats.
/// </summary>
public class StatGroup
{
	[XmlAttribute("power")]
	public float Power;
}
