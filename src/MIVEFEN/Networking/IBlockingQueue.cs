using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Networking
{
	public interface IBlockingQueue<T>
	{
		T DequeueNonBlocking();
	}
}
