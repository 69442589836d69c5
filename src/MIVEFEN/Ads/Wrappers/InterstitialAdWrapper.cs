using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using MIVEFEN.Networking;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Ads.Wrappers
{
	public class InterstitialAdWrapper
	{
		public InterstitialAdWrapper() { }
		public string id { get; set; }
		public bool wasUsed { get; set; }
		public event Action<string> AdClosedEvent;
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdLoadSuccessEvent;
		public event Action<string> AdWillPlayEvent;
		public void Create(string id, IBlockingQueue<Action> pendingActionQueue) { throw new System.NotImplementedException(); }
		public bool IsLoaded() { throw new System.NotImplementedException(); }
		public void Load() { throw new System.NotImplementedException(); }
		public bool TryShow() { throw new System.NotImplementedException(); }
	}
}
