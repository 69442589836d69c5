using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class BossRaceData : ProgressableRaceData
{
	public string entryTextId { get; set; }
	public string loseTextId { get; set; }
	public string picIdOverride { get; set; }
	public string winTextId { get; set; }
}
