/*
 * Plain notification whose icon is optional and is null when omitted.
 */
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    public class DefaultNotification : BaseNotification
    {
        public DefaultNotification(string p_text, Sprite p_iconRef = null) : base(p_text, p_iconRef)
        {
        }
    }
}
