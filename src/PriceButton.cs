using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PriceButton : MonoBehaviour
{
	public void Set(Price price) { throw new System.NotImplementedException(); }
}
