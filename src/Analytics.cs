using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Analytics
{
	public static void AddPendingEvent(string eventName, Dictionary<string, object> eventParams) { throw new System.NotImplementedException(); }
	public static void Init() { throw new System.NotImplementedException(); }
	public static void ReportEvent(string eventName, Dictionary<string, object> eventParams) { throw new System.NotImplementedException(); }
	public static void ReportFirebaseEvent(string eventName, string paramName = null, string paramValue = null) { throw new System.NotImplementedException(); }
	public static void ReportGoogleIAPEvent(string itemId, string name, string localId, string purchaseType, float price, int quantity, string currency) { throw new System.NotImplementedException(); }
	public static void ReportPendingEvent(string eventName) { throw new System.NotImplementedException(); }
	public static void ReportStoreEvent(string name, Dictionary<string, object> dictionary) { throw new System.NotImplementedException(); }
	public static void ReportTransaction(string itemId, decimal price, string receipt) { throw new System.NotImplementedException(); }
}
