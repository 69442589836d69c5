using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// A decal texture and where it sits on the body (the paint shader's _Vector). Decal "1" is the
/// plain body, with no texture.
/// </summary>
public class DecalData
{
	const string TexturePath = "Decals/";

	[XmlAttribute]
	public string id;

	[XmlAttribute]
	public string textureName;

	[XmlAttribute]
	public float x;

	[XmlAttribute]
	public float y;

	[XmlAttribute]
	public float z;

	[XmlAttribute]
	public float w;

	public Texture2D GetTexture()
	{
		return Resources.Load<Texture2D>(TexturePath + textureName);
	}
}
