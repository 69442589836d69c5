using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class GameUtils
{
	public static float GetPowerMultiplier(int rating, int targetRating) { throw new System.NotImplementedException(); }
}
