using System.Collections.Generic;
using UnityEngine;

namespace MIVEFEN.Notifications.Internal
{
	/// <summary>
	/// Local notifications through the phone's notification plug-in. InitInternal registers the channels
	/// that the subclass lists in InitChannels; notifications are scheduled on them by id.
	/// </summary>
	public abstract class NotificationsBase<T> : MonoBehaviour where T : NotificationsBase<T>
	{
		protected List<NotificationChannel> channels;

		protected abstract void InitChannels();

		protected void InitInternal(bool nativeLogsEnabled)
		{
			LocalNotificationBinding.SetLogging(nativeLogsEnabled);
			InitChannels();
			foreach (NotificationChannel channel in channels)
			{
				LocalNotificationBinding.CreateChannel(channel.Id, channel.DisplayName, channel.Description,
					(int)channel.Importance, channel.VibrationEnabled, channel.SoundEnabled);
			}
		}

		protected NotificationChannel GetChannel(string channelId)
		{
			return channels.Find(channel => channel.Id == channelId);
		}

		/// <summary>
		/// The id of the notification that opened the app, or an empty string when it was opened otherwise.
		/// </summary>
		protected string GetCurrentStartNotifIdString()
		{
			int id = LocalNotificationBinding.GetLaunchNotificationId();
			return id < 0 ? string.Empty : id.ToString();
		}

		/// <summary>
		/// Cancels every pending notification; clearDisplayed also removes the shown ones.
		/// </summary>
		protected void RemoveAll(bool clearDisplayed)
		{
			LocalNotificationBinding.CancelAll(clearDisplayed);
		}

		protected void SetNotification(Notification notification)
		{
			LocalNotificationBinding.Schedule(notification.Id, notification.Channel.Id, notification.TimeToFire,
				notification.Title, notification.Content, notification.Status, notification.IconName);
		}
	}
}
