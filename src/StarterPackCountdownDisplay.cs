using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class StarterPackCountdownDisplay : MonoBehaviour
{
	public void RefreshTime() { throw new System.NotImplementedException(); }
}
