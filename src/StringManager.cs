using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class StringManager
{
	public static string Get(string id) { throw new System.NotImplementedException(); }
	public static void RefreshCurrentFont() { throw new System.NotImplementedException(); }
}
