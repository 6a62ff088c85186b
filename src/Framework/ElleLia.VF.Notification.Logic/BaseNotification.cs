/*
 * Holds the immutable text and icon shared by every notification kind; subclasses only choose how
 * the constructor fills them.
 */
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    public abstract class BaseNotification
    {
        protected BaseNotification(string p_text, Sprite p_icon)
        {
            Text = p_text;
            Icon = p_icon;
        }

        public string Text { get; }
        public Sprite Icon { get; }
    }
}
