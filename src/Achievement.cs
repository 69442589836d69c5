using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Achievement
{
	public string id { get; set; }
	public bool reportedToServices { get; set; }
	public bool unlocked { get; set; }
	public void TryReportToGameServices() { throw new System.NotImplementedException(); }
}
