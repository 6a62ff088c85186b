/*
 * Notification with no icon that Print logs under a warning prefix.
 */
namespace ElleLia.VF.Notification.Logic
{
    public class WarningNotification : BaseNotification
    {
        public WarningNotification(string p_text) : base(p_text, null)
        {
        }
    }
}
