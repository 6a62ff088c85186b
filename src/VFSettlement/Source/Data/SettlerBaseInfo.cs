/*
 * Serializable settler identity that pairs a Gender from UnityEngine.Analytics with a name.
 */
using UnityEngine.Analytics;

namespace ElleLia.VF.Settlement.Data
{
    [System.Serializable]
    public struct SettlerBaseInfo
    {
        public Gender Gender;

        public string Name;
    }
}
