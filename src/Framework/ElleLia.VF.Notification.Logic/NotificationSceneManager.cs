/*
 * Keeps an in-memory history of printed notifications and spoken voice lines, exposes both as
 * read-only lists, and echoes each accepted entry to the Unity log. Print filters consecutive
 * duplicates of non-repeating notifications before storing them, while Say stores every call.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Notification.Data;
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    public class NotificationSceneManager : LogicManager<ISceneContainer>, INotificationSceneManager
    {
        private readonly List<BaseNotification> _notifications = new List<BaseNotification>();
        private readonly List<VoiceNotificationType> _voiceLines = new List<VoiceNotificationType>();

        public IReadOnlyList<BaseNotification> Notifications => _notifications;
        public IReadOnlyList<VoiceNotificationType> VoiceLines => _voiceLines;

        public NotificationSceneManager(ISceneContainer p_container) : base(p_container)
        {
        }

        public void Print(BaseNotification p_notification)
        {
            // Only the newest entry is compared, and only by text. Printing a non-repeating "Low
            // food" twice in a row stores it once, but if any other notification comes between
            // them, both are kept.
            if (p_notification is NonRepeatingNotification && _notifications.Count > 0 && _notifications[_notifications.Count - 1].Text == p_notification.Text)
            {
                return;
            }

            _notifications.Add(p_notification);
            Debug.Log(p_notification is WarningNotification ? "[Warning] " + p_notification.Text : "[Notification] " + p_notification.Text);
        }

        public void Say(VoiceNotificationType p_type)
        {
            _voiceLines.Add(p_type);
            Debug.Log("[Voice] " + p_type);
        }
    }
}
