using System;
using System.Collections.Generic;

using QUARORIO.Types;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CP.Patterns;

namespace QUARORIO.CPTypes.System
{
    /// <summary>
    /// Defines interface for operations with Pattern items
    /// </summary>
    public interface IPatternPool
    {
        /// <summary>
        /// Creates a new Pattern object from specified <paramref name="initXML"/>.
        /// The object is not cached automatically - use method <see cref="UpdatePatternPool"/>
        /// to update the pool manualy.
        /// </summary>
        /// <param name="initXML">Xml represnetation</param>
        /// <returns>Success result or Error result</returns>
        IQuarorioResult CreatePattern(string initXML, out QUARORIO.Types.Pattern pattern);

        /// <summary>
        /// Updates an pattern in the pool
        /// </summary>
        /// <param name="pattern">Pattern object to update</param>
        /// <remarks>This method should always be called after any property value of <see cref="QUARORIO.Types.Pattern"/> is changed</remarks>
        IQuarorioResult UpdatePatternPool(QUARORIO.Types.Pattern pattern);

        /// <summary>
        /// Removes an pattern from the pool
        /// </summary>
        /// <param name="patternID">Unique identifier (Pattern.ID) of the pattern.</param>
        IQuarorioResult RemovePattern(Guid patternID);

        /// <summary>
        /// Gets an pattern by its ID
        /// </summary>
        /// <param name="patternID">identifier of the Pattern</param>
        /// <returns>The desired object or null</returns>
        QUARORIO.Types.Pattern GetPattern(Guid patternID);

        /// <summary>
        /// Gets a list of all Patterns
        /// </summary>
        /// <returns>List of Patterns</returns>
        QUARORIO.Types.Pattern[] GetAllPatterns();

        /// <summary>
        /// Checks if a pattern name is already in use
        /// </summary>
        /// <param name="patternID">Id of the pattern to check names for</param>
        /// <param name="patternName">the name to check</param>
        /// <returns>true if name is in use</returns>
        bool IsPatternNameInUse(Guid patternID, string patternName);

        /// <summary>
        /// Gets a dictionary of all patterns.
        /// </summary>
        /// <returns>dictionary of GUID and name of all Patterns</returns>
        Dictionary<Guid, string> GetPatternList();

        /// <summary>
        /// Gets all user defined patterns
        /// </summary>
        /// <returns>List of pattern which are user defined</returns>
        List<QUARORIO.Types.Pattern> GetUserDefinedPatterns();

        /// <summary>
        /// Tests a raw string expression against the given file names. The overload below takes a
        /// PatternData instead.
        /// </summary>
        List<TestPatternResult> GetTestPatternResults(Guid id, string iExpression, List<string> files);
        List<TestPatternResult> GetTestPatternResults(Guid id, PatternData iExpression, List<string> files);

        /// <summary>
        /// Checks if iExpression will return a valid match for "opt" PatternMethod. 
        /// If yes, use of pattern name is allowed otherwise it is not; and returns the modified iExpression in oPatternNotXml
        /// </summary>
        /// <param name="iPatternID">Unique idintifier of a pattern.</param>
        /// <param name="oPatternNotXml">modified iExpression which passed to this function as iExpression parameter but with
        /// skipped XML-specific symbols. If iExpression is already XML-literal then oPatternNotXml is set to empty string.</param>
        bool IsPatternFilterValid(Guid iPatternID, string iPatternName, string iDescription, out string oPatternNotXml);

        /// <summary>
        /// Factory for pattern generators.
        /// </summary>
        IPatternGenerator CreatePatternGenerator();
    }
}
