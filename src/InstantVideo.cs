using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class InstantVideo : MonoBehaviour
{
	public static InstantVideo instance { get; set; }
	public static void CanShowPromo(bool value) { throw new System.NotImplementedException(); }
	public void Refresh() { throw new System.NotImplementedException(); }
}
