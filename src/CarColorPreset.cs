using System;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A paint colour, kept as "#rrggbb" text.
/// </summary>
[Serializable]
public class CarColorPreset
{
	[XmlAttribute]
	public int id;

	[XmlAttribute]
	public string color;

	public Color bodyColor {
		get { return GameData.ParseColor(color); }
	}
}
