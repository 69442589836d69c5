/*
 * Holds a car's level in each upgrade type in seven serialized fields, addressed by UpgradeType
 * through an indexer that UpgradeData.GetPower reads to weight each type's power gain.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// A car's level in each upgrade type, 0 (stock) to 5.
/// </summary>
[Serializable]
public struct UpgradeLevels
{
	[XmlAttribute]
	public int engine;

	[XmlAttribute]
	public int turbo;

	[XmlAttribute]
	public int intake;

	[XmlAttribute]
	public int nitro;

	[XmlAttribute]
	public int body;

	[XmlAttribute]
	public int tires;

	[XmlAttribute]
	public int gearbox;

	/// <summary>
	/// Engine through Tires each have their own case; any other UpgradeType value falls to the
	/// default branch and so reads or writes gearbox.
	/// </summary>
	public int this[UpgradeType type] {
		get {
			switch (type) {
			case UpgradeType.Engine: return engine;
			case UpgradeType.Turbo: return turbo;
			case UpgradeType.Intake: return intake;
			case UpgradeType.Nitro: return nitro;
			case UpgradeType.Body: return body;
			case UpgradeType.Tires: return tires;
			default: return gearbox;
			}
		}
		// Because UpgradeLevels is a struct, setting a level changes only the variable it is
		// called on, not other copies of it.
		set {
			switch (type) {
			case UpgradeType.Engine: engine = value; break;
			case UpgradeType.Turbo: turbo = value; break;
			case UpgradeType.Intake: intake = value; break;
			case UpgradeType.Nitro: nitro = value; break;
			case UpgradeType.Body: body = value; break;
			case UpgradeType.Tires: tires = value; break;
			default: gearbox = value; break;
			}
		}
	}
}
