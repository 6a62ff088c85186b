/*
 * Asset holding one mutable int. Every reference to the asset sees a value set through Int.
 */
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    [CreateAssetMenu(menuName = "Variables/Int")]
    public class IntSO : ScriptableObject
    {
        [SerializeField] private int _value;

        public int Int
        {
            get => _value;
            set => _value = value;
        }
    }
}
