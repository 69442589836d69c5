using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class FormatHelper
{
	public static NumberFormatInfo numberFormatter { get; set; }
	public static string FormatSeconds(int seconds) { throw new System.NotImplementedException(); }
	public static string FormatTimeMillis(this int timeMillis, bool withUnit) { throw new System.NotImplementedException(); }
	public static string IntToOrdinal(int number) { throw new System.NotImplementedException(); }
}
