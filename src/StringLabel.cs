using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class StringLabel : MonoBehaviour
{
	public void Refresh(string id, string param) { throw new System.NotImplementedException(); }
	public void RefreshWithId(string id) { throw new System.NotImplementedException(); }
	public void RefreshWithParams(params string[] parameters) { throw new System.NotImplementedException(); }
}
