using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class EngineProfile
{
	public class GearData
	{
		public int EarlyRPM { get; set; }
		public int GoodRPM { get; set; }
		public int OverRPM { get; set; }
		public int PerfectRPM { get; set; }
		public int maxRPM { get; set; }
		public float maxSpeed { get; set; }
		public int minRPM { get; set; }
		public float minSpeed { get; set; }
	}
}
