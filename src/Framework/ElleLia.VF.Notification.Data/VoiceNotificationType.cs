/*
 * Lists the kinds of spoken notification that NotificationSceneManager.Say records and logs.
 */
namespace ElleLia.VF.Notification.Data
{
    public enum VoiceNotificationType
    {
        Upset,
        SettlerLeave,
        CitizensGotSick,
        SettlersRunningOut
    }
}
