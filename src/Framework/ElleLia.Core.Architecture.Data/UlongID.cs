/*
 * Packs a uint and an int into one 64-bit value that is compared, hashed and printed as a whole.
 * Only the upper half can be read back.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    [Serializable]
    public struct UlongID : IEquatable<UlongID>
    {
        [SerializeField] private ulong _value;

        public UlongID(uint p_uint1, int p_int2)
        {
            // The uint fills the high 32 bits and the int the low 32. Casting the int to uint
            // first stops a negative value from sign-extending over the high half: (1, -1) gives
            // 0x00000001FFFFFFFF.
            _value = ((ulong)p_uint1 << 32) | (uint)p_int2;
        }

        /// <summary>
        /// Recovers the first constructor argument unchanged. No member returns the low half.
        /// </summary>
        public uint Uint1 => (uint)(_value >> 32);

        public UintID GetUintID()
        {
            return new UintID(Uint1);
        }

        public bool Equals(UlongID p_other)
        {
            return _value == p_other._value;
        }

        public override bool Equals(object p_other)
        {
            return p_other is UlongID other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        /// <summary>
        /// Sixteen uppercase hex digits, covering both halves.
        /// </summary>
        public override string ToString()
        {
            return $"0x{_value:X16}";
        }

        public static bool operator ==(UlongID p_left, UlongID p_right)
        {
            return p_left._value == p_right._value;
        }

        public static bool operator !=(UlongID p_left, UlongID p_right)
        {
            return p_left._value != p_right._value;
        }
    }
}
