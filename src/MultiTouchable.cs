using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MultiTouchable : MonoBehaviour
{
	public virtual void OnTouchDown(Vector2 touchPosition) { throw new System.NotImplementedException(); }
	public virtual void OnTouchUp(Vector2 position) { throw new System.NotImplementedException(); }
}
