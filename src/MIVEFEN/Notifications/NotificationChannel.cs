using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Notifications
{
	public class NotificationChannel
	{
		public NotificationChannel(string id) { }
		public string Description { get; set; }
		public string DisplayName { get; set; }
		public NotificationChannel.ChannelImportance Importance { get; set; }
		public bool SoundEnabled { get; set; }
		public bool VibrationEnabled { get; set; }
		public enum ChannelImportance
		{
			Low,
		}
	}
}
