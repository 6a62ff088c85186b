using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    [CreateAssetMenu(menuName = "Variables/Int")]
    public class IntSO : ScriptableObject
    {
        [SerializeField] private int _value;

        public int Int => _value;
    }
}
