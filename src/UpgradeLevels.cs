using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public struct UpgradeLevels
{
	public int engine { get; set; }
	public int nitro { get; set; }
	public int this[UpgradeType type] { get { throw new System.NotImplementedException(); } }
}
