/*
 * Gives the cache two database interfaces, unit and type name lookups by Guid, and a length
 * formatter that takes decimal places, a unit and a separator.
 */
using System;

using QUARORIO.Db;

namespace QUARORIO.Caching.Interfaces
{
    public interface IDbForCache
    {
        IDbGUI DbForCache { get; }

        IDbCommon DbCommonForCache { get; }

        string GetUnitLength(Guid unitID);

        string GetTypeName(Guid typeID);

        string FormatLength(double length, int places, Guid unit, string unitSeparator);
    }
}
