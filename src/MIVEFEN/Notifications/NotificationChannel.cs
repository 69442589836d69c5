namespace MIVEFEN.Notifications
{
	/// <summary>
	/// A notification channel as the phone's settings list it: what its notifications are and how they
	/// alert the player.
	/// </summary>
	public class NotificationChannel
	{
		public NotificationChannel(string id)
		{
			Id = id;
		}

		public string Id { get; private set; }
		public string Description { get; set; }
		public string DisplayName { get; set; }
		public ChannelImportance Importance { get; set; }
		public bool SoundEnabled { get; set; }
		public bool VibrationEnabled { get; set; }

		/// <summary>
		/// Values as the phone's notification service numbers them.
		/// </summary>
		public enum ChannelImportance
		{
			Low = 2
		}
	}
}
