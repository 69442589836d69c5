using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class HorizontalScrollList : MonoBehaviour
{
	public void AddElement(Transform transform) { throw new System.NotImplementedException(); }
	public void Clear() { throw new System.NotImplementedException(); }
	public void FocusElement(int selectedIndex) { throw new System.NotImplementedException(); }
	public void ForceCurrentElement(int selectedIndex) { throw new System.NotImplementedException(); }
	public void Init() { throw new System.NotImplementedException(); }
	public void MoveBoundsBack() { throw new System.NotImplementedException(); }
	public void RefreshEnd() { throw new System.NotImplementedException(); }
}
