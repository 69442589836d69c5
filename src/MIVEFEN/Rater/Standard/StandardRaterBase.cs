using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Rater.Standard
{
	public abstract class StandardRaterBase<T> : MonoBehaviour where T : StandardRaterBase<T>
	{
		public static T Instance { get; set; }
		public void HighAction() { throw new System.NotImplementedException(); }
		protected void Init(Func<int> sessionNumber, Func<int> totalGameCount, Func<int> gameBalance, Func<int> wonInARow, Func<bool> canShowRaterWindow, Action showRaterWindow) { throw new System.NotImplementedException(); }
		public virtual void Init() { throw new System.NotImplementedException(); }
		public void LowAction() { throw new System.NotImplementedException(); }
		public void NoAction() { throw new System.NotImplementedException(); }
		protected void SetAnalyticsAction(Action<string, string> reportAction) { throw new System.NotImplementedException(); }
	}
}
