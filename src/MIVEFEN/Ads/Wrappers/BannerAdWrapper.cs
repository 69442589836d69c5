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
	public class BannerAdWrapper
	{
		public BannerAdWrapper() { }
		public event Action<string, string> LoadFailEvent;
		public event Action<string> LoadSuccessEvent;
		public void Create(string id, Vector2 size, BannerPosition pos, IBlockingQueue<Action> pendingActionQueue) { throw new System.NotImplementedException(); }
		public bool IsLoaded() { throw new System.NotImplementedException(); }
		public bool IsVisible() { throw new System.NotImplementedException(); }
		public void Load() { throw new System.NotImplementedException(); }
		public void SetVisibility(bool visible) { throw new System.NotImplementedException(); }
	}
}
