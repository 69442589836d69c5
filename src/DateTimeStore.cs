using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class DateTimeStore
{
	public static void Init() { throw new System.NotImplementedException(); }
}
