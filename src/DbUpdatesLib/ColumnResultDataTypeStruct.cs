/*
 * Pairs a column value with the type reported for it; both are fixed at construction.
 */
using System;

namespace DbUpdatesLib
{
    public struct ColumnResultDataTypeStruct
    {
        public readonly Type DataType;
        public readonly Object DataValue;

        public ColumnResultDataTypeStruct(Type dataType, Object dataValue)
        {
            DataType = dataType;
            DataValue = dataValue;
        }
    }
}
