using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace EventExtensions
{
	public static class EventExtensions
	{
		public static void Fire(EventDelegate e) { throw new System.NotImplementedException(); }
	}
}
