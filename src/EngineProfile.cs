using System.Xml.Serialization;

/// <summary>
/// The gears of an engine, first gear first. In each gear the RPM thresholds rise from min through
/// early, good, perfect and over to max, and the speeds rise from gear to gear.
/// </summary>
public class EngineProfile
{
	[XmlAttribute]
	public string id;

	[XmlElement("gear")]
	public GearData[] gears;

	public class GearData
	{
		[XmlAttribute]
		public int minRPM;

		[XmlAttribute("earlyRPM")]
		public int EarlyRPM;

		[XmlAttribute("goodRPM")]
		public int GoodRPM;

		[XmlAttribute("perfectRPM")]
		public int PerfectRPM;

		[XmlAttribute("overRPM")]
		public int OverRPM;

		[XmlAttribute]
		public int maxRPM;

		[XmlAttribute]
		public float minSpeed;

		[XmlAttribute]
		public float maxSpeed;
	}
}
