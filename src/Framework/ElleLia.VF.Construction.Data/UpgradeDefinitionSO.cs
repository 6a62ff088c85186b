/*
 * Abstract base for upgrade data assets; built-upgrade listeners filter by subclass.
 */
using UnityEngine;

namespace ElleLia.VF.Construction.Data
{
    public abstract class UpgradeDefinitionSO : ScriptableObject
    {
    }
}
