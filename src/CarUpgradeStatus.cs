using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CarUpgradeStatus
{
	public int UnlockedLevel { get; set; }
	public int UsedLevel { get; set; }
}
