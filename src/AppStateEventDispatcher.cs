using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class AppStateEventDispatcher : MonoBehaviour
{
	public static event Action WillPause;
	public static event Action WillQuit;
	public static event Action WillResume;
	public static void Create() { throw new System.NotImplementedException(); }
}
