using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Notifications
{
	public class Notification
	{
		public Notification(int id, NotificationChannel channel) { }
		public string Content { get; set; }
		public string IconName { get; set; }
		public string Status { get; set; }
		public DateTime TimeToFire { get; set; }
		public string Title { get; set; }
	}
}
