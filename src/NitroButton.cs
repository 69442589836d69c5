using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class NitroButton : MonoBehaviour
{
	public bool pressable { get; set; }
	public void SetDisabled() { throw new System.NotImplementedException(); }
	public void SetState(int state) { throw new System.NotImplementedException(); }
}
