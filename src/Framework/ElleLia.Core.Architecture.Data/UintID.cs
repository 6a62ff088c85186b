/*
 * Value wrapper around a uint, compared and hashed by the raw value. Database element IDs use it.
 * default(UintID) holds 0.
 */
using System;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    [Serializable]
    public struct UintID : IEquatable<UintID>
    {
        [SerializeField] private uint _value;

        public UintID(uint p_value)
        {
            _value = p_value;
        }

        public uint Value => _value;

        /// <summary>
        /// Always 0x followed by eight uppercase hex digits, so 255 becomes 0x000000FF.
        /// </summary>
        public string ToHex()
        {
            return $"0x{_value:X8}";
        }

        public bool Equals(UintID p_other)
        {
            return _value == p_other._value;
        }

        public override bool Equals(object p_other)
        {
            return p_other is UintID other && Equals(other);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return ToHex();
        }

        /// <summary>
        /// Lets a plain uint be passed wherever a UintID is expected, for example to
        /// GetElementByID.
        /// </summary>
        public static implicit operator UintID(uint p_value)
        {
            return new UintID(p_value);
        }

        /// <summary>
        /// Matches Equals, so == and Equals never disagree.
        /// </summary>
        public static bool operator ==(UintID p_left, UintID p_right)
        {
            return p_left._value == p_right._value;
        }

        public static bool operator !=(UintID p_left, UintID p_right)
        {
            return p_left._value != p_right._value;
        }
    }
}
