using System.Collections.Generic;
using QUARORIO.Db;
using System;

namespace QUARORIO.Db
{
    /// <summary>
    /// GetUnits() here overloads the inherited GetUnits(ref string), and the two are told apart by
    /// their parameter lists.
    /// </summary>
    public interface IDbCommon2 : IDbCommon
    {
        /// <summary>
        /// Both methods use out, so the callee must assign the XML on every normal return.
        /// </summary>
        bool GetEntityConversionRules(out string entityConversionRulesXml); 
        bool GetEntityConversionRelationRules(out string entityConversionRelationRulesXml);

        /// <summary>
        /// Returns a collection of the all units available through <see cref="QUARORIO.Db.IDbCommon.GetUnits(ref string)"/>
        /// </summary>
        /// <returns>A collection of <see cref="UnitEntry"/></returns>
        IEnumerable<UnitEntry> GetUnits();

        /// <summary>
        /// Returns a collection of the guids belonging to printer types which are used in at least one
        /// installed printer
        /// </summary>
        /// <returns>
        /// A collection of <see cref="System.Guid"/> which can be used to access
        /// the required printer types.
        /// </returns>
        Guid[] GetUsedPrinterTypes();
    }
}
