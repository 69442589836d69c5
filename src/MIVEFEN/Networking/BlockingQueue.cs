using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Networking
{
	public class BlockingQueue<T> : IBlockingQueue<T>
	{
		public BlockingQueue() { }
		public T DequeueNonBlocking() { throw new System.NotImplementedException(); }
	}
}
