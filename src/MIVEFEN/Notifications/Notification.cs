using System;

namespace MIVEFEN.Notifications
{
	/// <summary>
	/// A local notification to schedule: its id (a new one replaces a pending one with the same id), its
	/// channel, when it fires and what it shows.
	/// </summary>
	public class Notification
	{
		public Notification(int id, NotificationChannel channel)
		{
			Id = id;
			Channel = channel;
		}

		public int Id { get; private set; }
		public NotificationChannel Channel { get; private set; }
		public string Content { get; set; }
		public string IconName { get; set; }
		public string Status { get; set; }
		public DateTime TimeToFire { get; set; }
		public string Title { get; set; }
	}
}
