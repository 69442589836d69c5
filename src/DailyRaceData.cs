using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DailyRaceData : RaceData
{
	public string carModelOverride { get; set; }
	public string carNameOverride { get; set; }
	public int criminalPicIndex { get; set; }
	public int day { get; set; }
}
