using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MechanicHelpData
{
	public int premiumCost { get; set; }
	public int raceCount { get; set; }
}
