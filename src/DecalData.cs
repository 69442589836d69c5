using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DecalData
{
	public string textureName { get; set; }
	public float w { get; set; }
	public float x { get; set; }
	public float y { get; set; }
	public float z { get; set; }
	public Texture2D GetTexture() { throw new System.NotImplementedException(); }
}
