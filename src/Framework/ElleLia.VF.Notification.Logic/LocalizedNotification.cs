/*
 * The notification text is the key's table entry, or the key itself when no entry exists.
 */
using UnityEngine.Localization.Tables;
using UnityEngine;

namespace ElleLia.VF.Notification.Logic
{
    public class LocalizedNotification : BaseNotification
    {
        public LocalizedNotification(string p_key, string p_table, Sprite p_icon = null) : base(StringTableDatabase.GetTable(p_table).GetEntry(p_key) ?? p_key, p_icon)
        {
        }
    }
}
