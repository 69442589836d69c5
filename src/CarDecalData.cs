using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CarDecalData
{
	public int cashBonus { get; set; }
	public string decalId { get; set; }
	public Price price { get; set; }
}
