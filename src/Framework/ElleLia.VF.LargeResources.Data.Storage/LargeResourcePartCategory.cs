/*
 * Asset type with no fields, so its assets differ only by identity.
 */
using UnityEngine;

namespace ElleLia.VF.LargeResources.Data.Storage
{
    [CreateAssetMenu(menuName = "Schemes/Large Resources/Large Resource Part Category")]
    public class LargeResourcePartCategory : ScriptableObject
    {
    }
}
