using System.Collections.Generic;

namespace MIVEFEN.Networking
{
	/// <summary>
	/// Thread-safe queue: every access takes the queue's lock.
	/// </summary>
	public class BlockingQueue<T> : IBlockingQueue<T>
	{
		private readonly Queue<T> items = new Queue<T>();

		public void Enqueue(T item)
		{
			lock (items)
			{
				items.Enqueue(item);
			}
		}

		public T DequeueNonBlocking()
		{
			lock (items)
			{
				return items.Count > 0 ? items.Dequeue() : default(T);
			}
		}
	}
}
