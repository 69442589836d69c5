using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Touchable : MonoBehaviour
{
	public virtual void OnTouchDown() { throw new System.NotImplementedException(); }
	public virtual void OnTouchDrag() { throw new System.NotImplementedException(); }
	public virtual void OnTouchUp() { throw new System.NotImplementedException(); }
}
