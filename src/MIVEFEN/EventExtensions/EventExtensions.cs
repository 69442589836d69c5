using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.EventExtensions
{
	public static class EventExtensions
	{
		public static void Fire(EventExtensions.EventDelegate e) { throw new System.NotImplementedException(); }
		public delegate void EventDelegate();
	}
}
