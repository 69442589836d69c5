using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PlayerLevelData
{
	public bool refillFuel { get; set; }
	public int xpToNextLevel { get; set; }
}
