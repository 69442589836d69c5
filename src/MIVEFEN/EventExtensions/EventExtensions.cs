namespace MIVEFEN.EventExtensions
{
	public static class EventExtensions
	{
		public delegate void EventDelegate();

		/// <summary>
		/// Raises the event if anything listens to it.
		/// </summary>
		public static void Fire(EventDelegate e)
		{
			if (e != null)
				e();
		}
	}
}
