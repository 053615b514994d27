/*
 * Parses a results XML string and reports whether both Delta E checks passed. It returns true only
 * when AvgDeltaEPassed and MaxDeltaEPassed both read "true" in any letter case, false for any
 * other text, and null when either node cannot be found.
 */
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.Tools;
using QUARORIO.Tools.XML;
using System;
using System.Xml;

namespace QUARORIO.CPTypes.ProofControlAddOn
{
    public class ProofControlSpotColorResultGenerator
    {

        public static bool? IsSpotColorResultPassed(string resultsXml)
        {
            XmlDocument xResults = new XmlDocument();
            // LoadXml throws XmlException on malformed input, so bad XML gives the caller an
            // exception rather than a null result.
            xResults.LoadXml(resultsXml);
            XmlNode avgResult = XmlTool.GetXmlNode(xResults.DocumentElement, "Results/DerivedStatistics/AvgDeltaEPassed");
            XmlNode maxResult = XmlTool.GetXmlNode(xResults.DocumentElement, "Results/DerivedStatistics/MaxDeltaEPassed");

            if (avgResult == null || maxResult == null)
                return null;

            bool result = false;
            string avgResultStr = avgResult.InnerText;
            string maxResultStr = maxResult.InnerText;

            if (avgResultStr.ToLower().Equals(bool.TrueString.ToLower(), StringComparison.OrdinalIgnoreCase) &&
                maxResultStr.ToLower().Equals(bool.TrueString.ToLower(), StringComparison.OrdinalIgnoreCase))
            { 
                result = true;
            }

            return result;
        }
    }
}
