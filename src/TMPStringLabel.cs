using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class TMPStringLabel : MonoBehaviour
{
	public int LineCount(bool arg0) { throw new System.NotImplementedException(); }
	public void Refresh(string bodyId, string[] bodyParams) { throw new System.NotImplementedException(); }
	public void Refresh(string id) { throw new System.NotImplementedException(); }
	public void RefreshWithId(string id) { throw new System.NotImplementedException(); }
	public void RefreshWithParams(params string[] parameters) { throw new System.NotImplementedException(); }
}
