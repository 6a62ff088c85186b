/*
 * Holds an int of flags, where any nonzero value means limited. The setter raises OnFlagsChanged
 * only on a real change.
 */
using System;
using ElleLia.Core.Architecture.Data;

namespace ElleLia.Core.Architecture.Logic
{
    public class LimitterObjectManager : LogicManager<IObjectContainer>, ILimitterObjectManager
    {
        public event Action OnFlagsChanged;

        private int _flags;

        public bool IsLimited => _flags != 0;

        public int Flags
        {
            get => _flags;
            set
            {
                // Setting 4 when the value is already 4 fires nothing. Setting 0 when it is 4
                // fires once, and IsLimited becomes false.
                if (_flags == value)
                {
                    return;
                }

                _flags = value;
                OnFlagsChanged?.Invoke();
            }
        }

        public LimitterObjectManager(IObjectContainer p_container) : base(p_container)
        {
        }
    }
}
