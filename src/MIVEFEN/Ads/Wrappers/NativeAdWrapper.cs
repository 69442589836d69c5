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
	public class NativeAdWrapper
	{
		public NativeAdWrapper() { }
		public event Action<string, string> AdLoadFailEvent;
		public event Action<string> AdLoadSuccessEvent;
		public void Create(string id, IBlockingQueue<Action> pendingActionQueue) { throw new System.NotImplementedException(); }
		public void ForceLoad() { throw new System.NotImplementedException(); }
		public Texture2D GetTexture() { throw new System.NotImplementedException(); }
		public bool IsLoaded() { throw new System.NotImplementedException(); }
		public void Load() { throw new System.NotImplementedException(); }
		public bool RegisterGameobject(GameObject go) { throw new System.NotImplementedException(); }
	}
}
