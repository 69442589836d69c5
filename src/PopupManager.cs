using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class PopupManager
{
	public static void ClearAll() { throw new System.NotImplementedException(); }
	public static void CreateIAPSuccessPopup(Reward reward) { throw new System.NotImplementedException(); }
	public static void CreateIAPTankSuccessPopup() { throw new System.NotImplementedException(); }
	public static void CreateInsufficientFundsPopup(CurrencyType premium, Action hide) { throw new System.NotImplementedException(); }
	public static void CreateInsufficientFundsPopup(CurrencyType premium) { throw new System.NotImplementedException(); }
	public static void CreateNoNetPopup() { throw new System.NotImplementedException(); }
	public static void CreateNoVideoPopup() { throw new System.NotImplementedException(); }
	public static CharacterPopup GetCleanCharPopup() { throw new System.NotImplementedException(); }
	public static Popup GetCleanPopup() { throw new System.NotImplementedException(); }
	public static void Init() { throw new System.NotImplementedException(); }
}
