using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Menu.PlayerInfo
{
	public class InfoBar : MonoBehaviour
	{
		public static InfoBar instance { get; set; }
		public void ResetCar() { throw new System.NotImplementedException(); }
		public void SetBackButtonActionName(string actionName) { throw new System.NotImplementedException(); }
	}
}
