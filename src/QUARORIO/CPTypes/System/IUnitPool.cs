using System;
using System.Collections.Generic;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Contract for length and resolution units. Lengths can be converted by unit Guid or by
    /// LengthUnit value, and GetPoolDic maps each LengthUnit to its Guid. For areas the length
    /// factor is squared: 1 cm is 10 mm, so 1 square cm is 100 square mm.
    /// </summary>
    public interface IUnitPool
    {
        /// <summary>
        /// default unit for Length
        /// </summary>
        Guid DefaultLengthUnitID { get; }

        /// <summary>
        /// default unit for Length
        /// </summary>
        LengthUnit DefaultLengthUnit { get; }

        /// <summary>
        /// returns the lenth value of the given unit type converted to the default lenth unit type
        /// </summary>
        /// <param name="d1">the value to convert</param>
        /// <param name="orgUnit">the unit type of the given value</param>
        /// <returns>the value converted to the internl default</returns>
        double ConvertToDefault(double d1, LengthUnit orgUnit);

        /// <summary>
        /// Gets the length unit for the given id.
        /// </summary>
        /// <param name="guid">The unit id which length is requested.</param>
        LengthUnit GetLengthUnit(Guid guid);

        /// <summary>
        /// Gets the resolution unit for the given id.
        /// </summary>
        /// <param name="guid">The unit id which length is requested.</param>
        ResolutionUnit GetResolutionUnit(Guid guid);

        /// <summary>
        /// Gets the unit id for the given length unit.
        /// </summary>
        /// <param name="length">The length unit which id is requested</param>
        Guid GetLengthUnitID(LengthUnit length);

        /// <summary>
        /// Gets the unit id for the given resolution unit.
        /// </summary>
        /// <param name="resolution">The resolution unit which id is requested</param>
        Guid GetResolutionUnitID(ResolutionUnit resolution);

        /// <summary>
        /// Gets all length units that are in the pool.
        /// </summary>
        GUIControlingElement[] GetLengthUnits();

        /// <summary>
        /// Returns the length unit dictionary. Key: unit enum, Value: GUID of unit
        /// </summary>
        Dictionary<LengthUnit, Guid> GetPoolDic();

        /// <summary>
        /// Returns all the cached unit entries;
        /// </summary>
        UnitEntryCollection GetUnits();

        /// <summary>
        /// Converts the length of one unit to the length of another unit.
        /// </summary>
        /// <param name="sourceUnit">The length unit of the source.</param>
        /// <param name="destUnit">The new length unit.</param>
        /// <param name="dValue">The source value to convert.</param>
        double ConvertLength(Guid sourceUnit, Guid destUnit, double dValue);

        /// <summary>
        /// Converts the length of one unit to the length of another unit.
        /// </summary>
        /// <param name="sourceUnit">The length unit of the source.</param>
        /// <param name="destUnit">The new length unit.</param>
        /// <param name="dValue">The source value to convert.</param>
        double ConvertLength(LengthUnit sourceUnit, LengthUnit destUnit, double dValue);

        /// <summary>
        /// Converts the resolution of one unit to the resolution of another unit.
        /// </summary>
        /// <param name="sourceUnit">The resolution unit of the source.</param>
        /// <param name="destUnit">The new resolution unit.</param>
        /// <param name="dValue">The source value to convert.</param>
        double ConvertResolution(ResolutionUnit sourceUnit, ResolutionUnit destUnit, double dValue);
        
        /// <summary>
        /// Converts the area of one unit to the area of another unit.
        /// </summary>
        /// <param name="sourceUnit">The length unit of the source.</param>
        /// <param name="destUnit">The new length unit.</param>
        /// <param name="dValue">The source value to convert.</param>
        double ConvertArea(LengthUnit sourceUnit, LengthUnit destUnit, double dValue);

        double LengthCoef { get; }
    }
}
