using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Sends the game's events to the analytics services, one log line per event with its service, name and
/// parameters. Events reported before Init are held and sent by it. Pending events gather parameters under
/// their name until ReportPendingEvent sends them once.
/// </summary>
public static class Analytics
{
	static bool initialized;
	static readonly List<string> heldEvents = new List<string>();
	static readonly Dictionary<string, Dictionary<string, object>> pendingEvents = new Dictionary<string, Dictionary<string, object>>();

	public static void Init()
	{
		initialized = true;
		foreach (string line in heldEvents)
		{
			Debug.Log(line);
		}
		heldEvents.Clear();
	}

	public static void ReportEvent(string eventName, Dictionary<string, object> eventParams)
	{
		Send("events", eventName, eventParams);
	}

	public static void ReportFirebaseEvent(string eventName, string paramName = null, string paramValue = null)
	{
		var eventParams = new Dictionary<string, object>();
		if (paramName != null)
		{
			eventParams.Add(paramName, paramValue);
		}
		Send("firebase", eventName, eventParams);
	}

	public static void ReportStoreEvent(string name, Dictionary<string, object> dictionary)
	{
		Send("store", name, dictionary);
	}

	public static void ReportTransaction(string itemId, decimal price, string receipt)
	{
		Send("revenue", "transaction", new Dictionary<string, object> {
			{ "item_id", itemId }, { "price", price }, { "receipt", receipt }
		});
	}

	public static void ReportGoogleIAPEvent(string itemId, string name, string localId, string purchaseType, float price, int quantity, string currency)
	{
		Send("firebase", "in_app_purchase", new Dictionary<string, object> {
			{ "item_id", itemId }, { "item_name", name }, { "local_id", localId }, { "purchase_type", purchaseType },
			{ "price", price }, { "quantity", quantity }, { "currency", currency }
		});
	}

	/// <summary>
	/// Adds the parameters to the event's pending ones; a parameter given again takes the new value.
	/// </summary>
	public static void AddPendingEvent(string eventName, Dictionary<string, object> eventParams)
	{
		Dictionary<string, object> pending;
		if (!pendingEvents.TryGetValue(eventName, out pending))
		{
			pendingEvents[eventName] = pending = new Dictionary<string, object>();
		}
		foreach (var pair in eventParams)
		{
			pending[pair.Key] = pair.Value;
		}
	}

	public static void ReportPendingEvent(string eventName)
	{
		Dictionary<string, object> pending;
		if (pendingEvents.TryGetValue(eventName, out pending))
		{
			pendingEvents.Remove(eventName);
			ReportEvent(eventName, pending);
		}
	}

	static void Send(string service, string eventName, Dictionary<string, object> eventParams)
	{
		string line = "[Analytics/" + service + "] " + eventName + " {"
			+ string.Join(", ", eventParams.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture))) + "}";
		if (initialized)
		{
			Debug.Log(line);
		}
		else
		{
			heldEvents.Add(line);
		}
	}
}
