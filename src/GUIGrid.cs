using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class GUIGrid
{
	public static void Box(int column, int startRow, string name) { throw new System.NotImplementedException(); }
}
