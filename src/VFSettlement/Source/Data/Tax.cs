/*
 * Serializable tax setting; Range clamps Inspector edits only, not values assigned in code.
 */
using UnityEngine;

namespace ElleLia.VF.Settlement.Data
{
    [System.Serializable]
    public struct Tax
    {
        [Range(0.1f, 10f)]
        public float ValuePerCitizen;
    }
}
