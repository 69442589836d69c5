using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ProgressBar : MonoBehaviour
{
	public void Init() { throw new System.NotImplementedException(); }
	public void Set(float progress) { throw new System.NotImplementedException(); }
}
