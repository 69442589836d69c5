using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MTouchSCamController : MonoBehaviour
{
	public bool IsActive() { throw new System.NotImplementedException(); }
	public void Toggle(bool active) { throw new System.NotImplementedException(); }
}
