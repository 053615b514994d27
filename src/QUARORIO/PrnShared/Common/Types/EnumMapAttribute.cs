/*
 * Attribute that carries one unsigned integer, set at construction and read back through
 * MappedValue.
 */
using System;

namespace QUARORIO.PrnShared.Common.Types
{
    public class EnumMapAttribute : Attribute
    {
        private uint _mappedValue;

        public EnumMapAttribute(uint mappedTo)
        {
            _mappedValue = mappedTo;
        }

        public uint MappedValue
        {
            get
            {
                return _mappedValue;
            }
        }
    }
}
