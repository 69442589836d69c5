using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class CircularColoredBar : MonoBehaviour
{
	public void Set(float start, float a, float b, float c) { throw new System.NotImplementedException(); }
}
