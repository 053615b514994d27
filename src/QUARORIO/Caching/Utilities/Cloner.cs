/*
 * Deep-copies an object by writing it to an XML string and reading it back.
 */
using System;
using System.Diagnostics;

using QUARORIO.Caching.Globals;
using QUARORIO.Tools.XML;

namespace QUARORIO.Caching.Utilities
{
    internal class Cloner
    {
        #region Construction

        public Cloner()
        {
        }

        #endregion

        #region Methods

        // Creating a clone from class instance by serializing and deserializing it.
        public object GetClone(object origin)
        {
            try
            {
                // Traces only when the general switch level equals Info exactly, so Verbose does
                // not emit this line.
                System.Diagnostics.Trace.WriteLineIf(CacheGlobal.GeneralTraceSwitch.Level == System.Diagnostics.TraceLevel.Info, (this.ToString() + ".Clone()"));

                Object clone = GenericXmlTypeClassSerializer.LoadXmlFromString(GenericXmlTypeClassSerializer.SaveXmlToString(origin));

                return clone;
            }
            catch (Exception ex)
            {
                // Any failure in saving or loading is logged as type, method and message, and null
                // is returned, so callers must check for null.
                System.Diagnostics.Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "GetClone", ex.Message));
                return null;
            }
        }
        #endregion
    }
}
