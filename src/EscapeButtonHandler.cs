using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class EscapeButtonHandler
{
	public static void Deregister(IEscapeBackable backable) { throw new System.NotImplementedException(); }
	public static void Init() { throw new System.NotImplementedException(); }
	public static void Register(IEscapeBackable backable) { throw new System.NotImplementedException(); }
}
