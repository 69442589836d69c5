using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DebugLoaderWatchdog : MonoBehaviour
{
	public void Kill() { throw new System.NotImplementedException(); }
}
