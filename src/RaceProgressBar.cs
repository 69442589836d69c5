using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceProgressBar : MonoBehaviour
{
	public void Set(float progress) { throw new System.NotImplementedException(); }
	public void SetBarColor(Color color) { throw new System.NotImplementedException(); }
}
