namespace MIVEFEN.Networking
{
	/// <summary>
	/// A queue that any thread may fill and that is emptied from one consumer.
	/// </summary>
	public interface IBlockingQueue<T>
	{
		void Enqueue(T item);

		/// <summary>
		/// Takes the oldest item, or returns default(T) at once when the queue is empty.
		/// </summary>
		T DequeueNonBlocking();
	}
}
