using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class PromotionManager : MonoBehaviour
{
	public static PromotionManager Instance { get; set; }
	public int? PendingBossCarTier { get; set; }
	public int SecondsUntilCurrentPackEnd { get; set; }
	public string currentStarterPackId { get; set; }
	public void ClearStarterPack() { throw new System.NotImplementedException(); }
	public static void Create() { throw new System.NotImplementedException(); }
	public CarData GetBestNormalPromoCar() { throw new System.NotImplementedException(); }
	public bool HasStarterPackActive() { throw new System.NotImplementedException(); }
	public bool IsEligibleForSpecialPromo() { throw new System.NotImplementedException(); }
	public void Load() { throw new System.NotImplementedException(); }
}
