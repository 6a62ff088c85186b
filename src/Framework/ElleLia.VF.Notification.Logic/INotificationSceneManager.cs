/*
 * Scene-level contract for showing a text notification and playing a typed voice line.
 */
using ElleLia.VF.Notification.Data;

namespace ElleLia.VF.Notification.Logic
{
    public interface INotificationSceneManager
    {
        void Print(BaseNotification p_notification);
        void Say(VoiceNotificationType p_type);
    }
}
