using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using MIVEFEN.Ads;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class AdManager : AdManagerBase<AdManager>
{
	public bool CameBackFromGame() { throw new System.NotImplementedException(); }
	public void Init() { throw new System.NotImplementedException(); }
	public static bool IsConnected() { throw new System.NotImplementedException(); }
	public static bool IsEntryInterstitialReady() { throw new System.NotImplementedException(); }
	public static bool IsRewardedVideoReady() { throw new System.NotImplementedException(); }
	public static void ShowEntryInterstitial() { throw new System.NotImplementedException(); }
	public static void ShowRewardedVideo() { throw new System.NotImplementedException(); }
}
