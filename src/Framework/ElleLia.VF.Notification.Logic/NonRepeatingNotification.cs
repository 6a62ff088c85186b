/*
 * Notification that Print drops when its text matches the text of the last stored notification.
 */
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    public class NonRepeatingNotification : BaseNotification
    {
        public NonRepeatingNotification(string p_text, Sprite p_icon) : base(p_text, p_icon)
        {
        }
    }
}
