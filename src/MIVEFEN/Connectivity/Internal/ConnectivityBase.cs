using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Connectivity.Internal
{
	public class ConnectivityBase
	{
		public static event Action<bool> onNetworkStateChangeEvent;
	}
}
