using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class FlashOnEnable : MonoBehaviour
{
	public float time { get; set; }
}
