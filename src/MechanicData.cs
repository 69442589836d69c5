using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MechanicData
{
	public int fullRefillCost { get; set; }
	public float helpPowerMultiplier { get; set; }
}
