using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RoadTextureSwapper : MonoBehaviour
{
	public bool swapped { get; set; }
	public void SwapTexture() { throw new System.NotImplementedException(); }
}
