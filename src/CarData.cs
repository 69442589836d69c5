using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CarData
{
	public CarDecalData[] decals { get; set; }
	public string displayName { get; set; }
	public string id { get; set; }
	public string modelId { get; set; }
	public int tier { get; set; }
	public EngineProfile GetEngineProfile(int engineLevel) { throw new System.NotImplementedException(); }
}
