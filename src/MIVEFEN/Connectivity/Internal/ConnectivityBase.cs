using System;
using UnityEngine;

namespace MIVEFEN.Connectivity.Internal
{
	/// <summary>
	/// Watches Application.internetReachability every frame and raises onNetworkStateChangeEvent with the
	/// new state (true when online) each time it changes.
	/// </summary>
	public class ConnectivityBase : MonoBehaviour
	{
		public static event Action<bool> onNetworkStateChangeEvent;

		private bool connected;

		private void Awake()
		{
			connected = IsReachable();
		}

		private void Update()
		{
			bool reachable = IsReachable();
			if (reachable != connected)
			{
				connected = reachable;
				if (onNetworkStateChangeEvent != null)
				{
					onNetworkStateChangeEvent(reachable);
				}
			}
		}

		private static bool IsReachable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}
