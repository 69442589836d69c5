using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RacePauseWindow : Window
{
	public void SetForDaily() { throw new System.NotImplementedException(); }
	public bool TryClose() { throw new System.NotImplementedException(); }
}
