using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Helper
{
	public static int ClampRepeat(int value, int min, int max) { throw new System.NotImplementedException(); }
	public static string DictionaryToString(Dictionary<string, string> dictionary, char saveSeparator) { throw new System.NotImplementedException(); }
	public static Dictionary<string, string> ParseStringToDictionary(string savedString, char saveSeparator) { throw new System.NotImplementedException(); }
	public static int[] ParseStringToIntArray(string s, char separator) { throw new System.NotImplementedException(); }
	public static float ProgressWithinBounds(float bound, float from, float to) { throw new System.NotImplementedException(); }
	public static float ULerp(float a, float b, float t) { throw new System.NotImplementedException(); }
}
