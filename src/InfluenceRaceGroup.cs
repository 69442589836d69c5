using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class InfluenceRaceGroup
{
	public int CurrentStep { get; set; }
	public string MapPicId { get; set; }
	public int MaxStep { get; set; }
	public RaceData[] races { get; set; }
}
