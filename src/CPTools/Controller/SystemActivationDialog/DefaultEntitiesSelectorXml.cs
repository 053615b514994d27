/*
 * Looks up default activation settings in an XML file under the suite's app-data folder: a paper
 * type id, a calibration container id, and a set of standards with their versions, each for a
 * region and printer type. Every call reloads the file and picks the first top-level element whose
 * Id attribute matches the printer type GUID. It then searches from narrow to broad scope: the
 * named Region inside that element, then its Overall child, then a top-level Overall element. The
 * first scope that yields a value wins. Any exception is logged and swallowed, so callers get
 * Guid.Empty or whatever the dictionary held when the exception occurred.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BasicTools.Logging;
using QUARORIO.BasicTools;
using QUARORIO.CPTypes.Interfaces.Controller.Dialogs;
using System.Xml.Linq;
using System.Xml.XPath;

namespace CPTools.Controller.SystemActivationDialog
{
    /// <summary>
    /// Holds no state besides the constant path, so calls are independent and can come in any
    /// order.
    /// </summary>
    public class DefaultEntitiesSelectorXml : IDefaultEntitiesSelector
    {
        /// <summary>
        /// Relative to the suite's app-data folder and joined with Path.Combine in each method; the
        /// separator is a Windows backslash.
        /// </summary>
        private const string RelativeDefaultsFilePath = @"DEFAULTS\DefaultActivationEntities.xml";

        /// <summary>
        /// Returns the first PaperType Id found in this order: Region, then the printer type's
        /// Overall, then the global Overall. For example, with no matching Region, a printer-level
        /// Overall/PaperType Id wins over the global one.
        /// </summary>
        public Guid GetDefaultPaperId(string region, Guid printerTypeId)
        {
            // Stays Guid.Empty if no scope has a PaperType, or if an exception occurs before a
            // value is assigned.
            Guid paperId = Guid.Empty;
            try
            {
                // A missing or malformed file throws here; the exception is caught below and the
                // method returns Guid.Empty.
                var rootElement = XElement.Load(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), RelativeDefaultsFilePath));
                XElement printerTypeElement = null;
                //look for the printertype element
                foreach (var printerTypeIdItem in rootElement.Elements())
                {
                    // The null check skips top-level elements without an Id, such as an Overall
                    // element. printerTypeId.ToString() gives the hyphenated lowercase form, and
                    // the comparison ignores case, so an uppercase Id in the file still matches; a
                    // braced Id does not.
                    if (printerTypeIdItem.Attribute("Id") != null &&
                        printerTypeIdItem.Attribute("Id").Value.Equals(printerTypeId.ToString(),
                                                                       StringComparison.InvariantCultureIgnoreCase))
                    {
                        printerTypeElement = printerTypeIdItem;
                        // Only the first matching element is used; later duplicates with the same
                        // Id are ignored.
                        break;
                    }
                }
                //try the printer type element first
                bool found = false;
                // Region names are compared case-insensitively. Every Region under the matched
                // printer type needs a Name attribute, or the lambda throws and the method returns
                // Guid.Empty through the catch.
                if (printerTypeElement != null)
                {
                    //try the region element in the printer type element
                    var regionElement =
                        printerTypeElement.Elements("Region").FirstOrDefault(
                            x => x.Attribute("Name").Value.Equals(region, StringComparison.InvariantCultureIgnoreCase));
                    if (regionElement != null)
                    {
                        // Takes the first PaperType child of the region with no filtering, so
                        // further PaperType entries in the region never count for this lookup.
                        var paperTypeElement = regionElement.XPathSelectElement("PaperType");
                        if (paperTypeElement != null)
                        {
                            string paperTypeElementValue = paperTypeElement.Attribute("Id").Value;
                            // A malformed Id throws a FormatException here. The catch then returns
                            // Guid.Empty without trying the broader scopes.
                            paperId = new Guid(paperTypeElementValue);
                            found = true;
                        }
                    }

                    //try the "overall" in the printer type element
                    if (!found)
                    {
                        // Reached when no Region matched or the matched Region had no PaperType.
                        // It takes the first PaperType under the printer type's Overall child.
                        var overallElement = printerTypeElement.XPathSelectElement("Overall/PaperType");
                        if (overallElement != null)
                        {
                            string overallElementValue = overallElement.Attribute("Id").Value;
                            paperId = new Guid(overallElementValue);
                            found = true;
                        }
                    }
                }

                //if not found try the "overall" from the global element
                if (!found)
                {
                    // The global Overall is matched by local name ignoring case, unlike the
                    // exact-name Region and PaperType lookups. This fallback also runs when no
                    // printer type element matched at all.
                    var globalOverallElement =
                        rootElement.Elements().FirstOrDefault(
                            x => x.Name.LocalName.Equals("Overall", StringComparison.InvariantCultureIgnoreCase));
                    if (globalOverallElement != null)
                    {
                        var paperTypeElement = globalOverallElement.XPathSelectElement("PaperType");
                        if (paperTypeElement != null)
                        {
                            string paperTypeElementValue = paperTypeElement.Attribute("Id").Value;
                            paperId = new Guid(paperTypeElementValue);
                            found = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a bad file looks the same to the caller as "no
                // default configured".
                Logging.LogException(ex);
            }
            return paperId;
        }

        /// <summary>
        /// Gets the default cali container id.
        /// </summary>
        public Guid GetDefaultCalibrationId(string region, Guid printerTypeId, Guid paperTypeId)
        {
            // Inside each scope, a PaperType whose Id equals paperTypeId is preferred and its
            // CaliContainer is used. Only when no PaperType matches does the scope-level
            // CaliContainer apply. For example, with a Region holding PaperType A containing
            // CaliContainer X plus a region-level CaliContainer Y, asking for A gives X and asking
            // for B gives Y.
            Guid caliContainerId = Guid.Empty;
            try
            {
                var filePath = Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), RelativeDefaultsFilePath);

                // Reloaded on every call, the same as in the other two lookups.
                var rootElement = XElement.Load(filePath);
                XElement printerTypeElement = null;
                //look for the printertype element
                foreach (var printerTypeIdItem in rootElement.Elements())
                {
                    if (printerTypeIdItem.Attribute("Id") != null &&
                        printerTypeIdItem.Attribute("Id").Value.Equals(printerTypeId.ToString(),
                                                                       StringComparison.InvariantCultureIgnoreCase))
                    {
                        printerTypeElement = printerTypeIdItem;
                        break;
                    }
                }
                //try the printer type element first
                bool found = false;
                if (printerTypeElement != null)
                {
                    //try the region element in the printer type element
                    var regionElement =
                        printerTypeElement.Elements("Region").FirstOrDefault(
                            x => x.Attribute("Name").Value.Equals(region, StringComparison.InvariantCultureIgnoreCase));
                    // Every PaperType in the region must carry an Id attribute, or the lambda
                    // throws and the method returns Guid.Empty.
                    if (regionElement != null)
                    {
                        var paperTypeElement =
                            regionElement.XPathSelectElements("PaperType").FirstOrDefault(
                                x =>
                                x.Attribute("Id").Value.Equals(paperTypeId.ToString(),
                                                               StringComparison.InvariantCultureIgnoreCase));
                        // If the matching PaperType exists but has no CaliContainer, the element
                        // stays null and the region-level CaliContainer is not tried. The search
                        // moves straight to the printer type's Overall.
                        var caliContainerElement = paperTypeElement != null
                                                       ? paperTypeElement.XPathSelectElement("CaliContainer")
                                                       : regionElement.XPathSelectElement("CaliContainer");

                        if (caliContainerElement != null)
                        {
                            string caliContainerElementValue = caliContainerElement.Attribute("Id").Value;
                            caliContainerId = new Guid(caliContainerElementValue);
                            found = true;
                        }
                    }
                    //try the "overall" in the printer type element
                    if (!found)
                    {
                        var overallPaperTypeElement =
                            printerTypeElement.XPathSelectElements("Overall/PaperType").FirstOrDefault(
                                x => x.Attribute("Id").Value.Equals(paperTypeId.ToString(),
                                                                    StringComparison.InvariantCultureIgnoreCase));

                        // Same preference as in the region: a matching Overall/PaperType's
                        // CaliContainer first, and Overall/CaliContainer only when no PaperType Id
                        // matches.
                        var caliContainerElement = overallPaperTypeElement != null
                                                       ? overallPaperTypeElement.XPathSelectElement("CaliContainer")
                                                       : printerTypeElement.XPathSelectElement("Overall/CaliContainer");
                        if (caliContainerElement != null)
                        {
                            string caliContainerElementValue = caliContainerElement.Attribute("Id").Value;
                            caliContainerId = new Guid(caliContainerElementValue);
                            found = true;
                        }
                    }
                }

                //if not found try the "overall" from the global element
                if (!found)
                {
                    var globalOverallElement =
                        rootElement.Elements().FirstOrDefault(
                            x => x.Name.LocalName.Equals("Overall", StringComparison.InvariantCultureIgnoreCase));
                    if (globalOverallElement != null)
                    {
                        var overallPaperTypeElement =
                            globalOverallElement.Elements("PaperType").FirstOrDefault(
                                x => x.Attribute("Id").Value.Equals(paperTypeId.ToString(),
                                                                    StringComparison.InvariantCultureIgnoreCase));

                        // Same rule applied to the top-level Overall. This is the last chance
                        // before Guid.Empty is returned.
                        var caliContainerElement = overallPaperTypeElement != null
                                                       ? overallPaperTypeElement.XPathSelectElement("CaliContainer")
                                                       : globalOverallElement.XPathSelectElement("CaliContainer");
                        if (caliContainerElement != null)
                        {
                            string caliContainerElementValue = caliContainerElement.Attribute("Id").Value;
                            caliContainerId = new Guid(caliContainerElementValue);
                            found = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any missing attribute or malformed Id along the way ends up here, and the method
                // returns Guid.Empty or a value assigned earlier.
                Logging.LogException(ex);
            }
            return caliContainerId;
        }

        public IDictionary<string, IList<string>> GetDefaultStandardsAndVersions(string region, Guid printerTypeId)
        {
            // Keys use the default case-sensitive string comparer, so "ISO" and "iso" become
            // separate entries. An empty dictionary is returned when no scope lists a standard.
            IDictionary<string, IList<string>> result = new Dictionary<string, IList<string>>();
            try
            {
                var rootElement = XElement.Load(Path.Combine(SoftwareSuiteEnvironment.GetAppDataPathForSuite(), RelativeDefaultsFilePath));
                XElement printerTypeElement = null;
                //look for the printertype element
                foreach (var printerTypeIdItem in rootElement.Elements())
                {
                    if (printerTypeIdItem.Attribute("Id") != null &&
                        printerTypeIdItem.Attribute("Id").Value.Equals(printerTypeId.ToString(),
                                                                       StringComparison.InvariantCultureIgnoreCase))
                    {
                        printerTypeElement = printerTypeIdItem;
                        break;
                    }
                }
                //try the printer type element first
                bool found = false;
                if (printerTypeElement != null)
                {
                    //try the region element in the printer type element
                    var regionElement =
                        printerTypeElement.Elements("Region").FirstOrDefault(
                            x => x.Attribute("Name").Value.Equals(region, StringComparison.InvariantCultureIgnoreCase));
                    if (regionElement != null)
                    {
                        // Merges duplicate names and drops repeated versions. For example, entries
                        // A/1, A/2, A/1 give {"A": ["1", "2"]} with versions in file order.
                        foreach (var standardElement in regionElement.XPathSelectElements("Standards/Standard"))
                        {
                            // A Standard lacking Name or Version throws. Entries added before it
                            // stay in the result, so the caller can receive a partial dictionary.
                            string name = standardElement.Attribute("Name").Value;
                            var version = standardElement.Attribute("Version").Value;
                            if (result.Keys.Contains(name))
                            {
                                if (!result[name].Contains(version))
                                    result[name].Add(version);
                            }
                            else
                            {
                                var versions = new List<string>() { version };
                                result.Add(name, versions);
                            }
                            // Set only when at least one Standard element exists, so a Region with
                            // an empty Standards block still falls through to the Overall scopes.
                            found = true;
                        }
                    }


                    //try the "overall" in the printer type element
                    if (!found)
                    {
                        // Runs only when the region contributed nothing. At most one scope ever
                        // supplies entries, so standards from different scopes are never combined.
                        foreach (var standardElement in printerTypeElement.XPathSelectElements("Overall/Standards/Standard"))
                        {
                            string name = standardElement.Attribute("Name").Value;
                            var version = standardElement.Attribute("Version").Value;
                            if (result.Keys.Contains(name))
                            {
                                if (!result[name].Contains(version))
                                    result[name].Add(version);
                            }
                            else
                            {
                                var versions = new List<string>() { version };
                                result.Add(name, versions);
                            }
                            found = true;
                        }
                    }
                }

                //if not found try the "overall" from the global element
                if (!found)
                {
                    var globalOverallElement =
                        rootElement.Elements().FirstOrDefault(
                            x => x.Name.LocalName.Equals("Overall", StringComparison.InvariantCultureIgnoreCase));
                    if (globalOverallElement != null)
                    {
                        // Last fallback, applied with the same merge rules. It also runs when the
                        // printer type element was not found.
                        foreach (var standardElement in globalOverallElement.XPathSelectElements("Standards/Standard"))
                        {
                            string name = standardElement.Attribute("Name").Value;
                            var version = standardElement.Attribute("Version").Value;
                            if (result.Keys.Contains(name))
                            {
                                if (!result[name].Contains(version))
                                    result[name].Add(version);
                            }
                            else
                            {
                                var versions = new List<string>() { version };
                                result.Add(name, versions);
                            }
                            found = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the dictionary built so far is still returned.
                Logging.LogException(ex);
            }
            return result;
        }
    }
}
