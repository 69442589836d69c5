using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace MIVEFEN.Notifications.Internal
{
	public abstract class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
	{
		protected List<NotificationChannel> channels;
		protected NotificationChannel GetChannel(string channelId) { throw new System.NotImplementedException(); }
		protected string GetCurrentStartNotifIdString() { throw new System.NotImplementedException(); }
		protected virtual void InitChannels() { throw new System.NotImplementedException(); }
		protected void InitInternal(bool nativeLogsEnabled) { throw new System.NotImplementedException(); }
		protected void RemoveAll(bool clearDisplayed) { throw new System.NotImplementedException(); }
		protected void SetNotification(Notification notification) { throw new System.NotImplementedException(); }
	}
}
