/*
 * Reads single fields about standards, printer calibration containers and printer calibrations
 * through an IDbReadonly, and turns them into labels, flags and threshold checks. Each query
 * builds a QUARORIOTable with an ID condition and the wanted columns, runs selector.Select, reads
 * only the first row of the first table and converts the field with
 * selector.Adaption.FieldCast.Item1. Several lookups follow a stored id, such as a detail row's
 * Container or Standard column, into a second query. Missing rows end in String.Empty or false
 * instead of an exception, and description texts are cut to their first line by
 * GetFirstLineFromDescription.
 */
using System;
using System.Data;
using System.Xml;
using System.Diagnostics;
using System.Reflection;

using QUARORIO.CPTypes.DB;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.DeviceCalibration;

namespace QUARORIO.Db.StandardRelated
{
    /// <summary>
    /// Holds the text and version helpers used by the standard and calibration lookups below.
    /// </summary>
    class StandardCaliDbHelper
    {
        // Internal helper methode eliminates code double.
        // It cuts of at a max of 80chars without breaking in the middle of a word.
        // Also replaces CR and LF by a space. Quotes will be removed becomes CBP Files has them but CQCC knows no handle them.
        public static String GetFirstLineFromDescription(String description)
        {
            // Check input
            if (String.IsNullOrEmpty(description))
            {
                // Null and empty input both give String.Empty before any replacement runs.
                return String.Empty;
            }

            // If anything below throws, the catch returns description with its quotes already
            // replaced, since the variable is reassigned before splitting.
            try
            {
                // Make arrangments to get rid of quotes
                description = description.Replace('\"', ' ');

                // Split at any CR and LF.
                String[] lines = description.Split(new char[] { '\n' });

                // A single element means the text has no LF, so the split is retried on CR for
                // texts that use CR alone as a line break.
                if (lines.Length <= 1)
                {
                    // Example: for the text A, CR, B the LF split yields one element, this split
                    // yields A and B, and A is returned.
                    lines = description.Split(new char[] { '\r' });
                }

                // Split always returns at least one element, so index 0 exists even for text
                // without breaks, which is then returned whole.
                String strTemp = lines[0];
                // After an LF split the first line can still end in the CR of a CRLF pair; it
                // becomes a space, so A, CR, LF, B gives "A " with a trailing space. Replaced
                // quotes likewise leave spaces, so a quoted Name becomes " Name ".
                return strTemp.Replace('\r', ' ');
            }
            catch(Exception)
            {
                // Return initial description
                return description;
            }
        }

        /// <summary>
        /// Returns the Version column of the StandardDetails row with the given ID, or String.Empty
        /// when no row comes back; whatever the converter yields for the field is passed through as
        /// is.
        /// </summary>
        public static String GetVersionString(IDbReadonly selector, Guid standardDetailID)
        {
            var dataSet = new QUARORIOTable("StandardDetails");
            dataSet.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
            dataSet.AddStringColumn("Version");
            DataSet table = selector.Select(dataSet);
            // A non-null DataSet is expected to carry at least one table; only the row count is
            // checked.
            if (table == null || table.Tables[0].Rows.Count == 0)
            {
                return String.Empty;
            }
            // Item1 of the FieldCast pair converts raw DataRow values into model types; every read
            // in this file goes through it.
            IDbField2Model converter = selector.Adaption.FieldCast.Item1;
            return converter.Cast<string>(table.Tables[0].Rows[0]["Version"]);;
        }
    }

    class StandardDbHelper
    {
        /// <summary>
        /// True only when the StandardDetails row for standardDetailID exists and its Creator
        /// column converts to the fixed GUID below; a missing row is logged to Debug output and
        /// gives false.
        /// </summary>
        public static bool IsQUARORIOStandard(IDbReadonly selector, Guid standardDetailID) 
        {
            // "{bd1a98c5-4df2-4a41-a79b-553fb8938b34}" is the QUARORIO Id
            var table = new QUARORIOTable("StandardDetails");

            table.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
            table.AddStringColumn("Creator");

            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "StandardDbHelper", MethodBase.GetCurrentMethod().Name, "StandardDetails details could not be found");
                return false;
            }
            IDbField2Model converter = selector.Adaption.FieldCast.Item1;

            Guid QuarorioId = new Guid("{bd1a98c5-4df2-4a41-a79b-553fb8938b34}");
            // Guid equality compares the whole value, so any other creator, Guid.Empty included,
            // gives false.
            return converter.Cast<Guid>(dataSet.Tables[0].Rows[0]["Creator"]) == QuarorioId;  
        }

        /// <summary>
        /// Resolves a standard detail to its parent Standard row in two queries and returns the
        /// first line of that row's Description, or String.Empty when any step finds nothing.
        /// </summary>
        public static String GetStandardDescriptionForLabel(IDbReadonly selector, Guid standardDetailID)
        {
            var table = new QUARORIOTable("StandardDetails");
            table.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
            table.AddStringColumn("Standard");
            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "StandardDbHelper", MethodBase.GetCurrentMethod().Name, "StandardDetails details could not be found");
                return String.Empty;
            }

            IDbField2Model converter = selector.Adaption.FieldCast.Item1;
            // The Standard column holds the ID of the Standard row used as the key of the second
            // query.
            Guid standardID = converter.Cast<Guid>(dataSet.Tables[0].Rows[0]["Standard"]);
            // Guid.Empty is treated as having no parent standard, so no second query is made.
            if (standardID == Guid.Empty)
            {
                Debug.WriteLine("{0}: {1}: {2}", "StandardDbHelper", MethodBase.GetCurrentMethod().Name, "Standard details could not be found");
                return String.Empty;
            }

            // Get the description from the Standard Table
            var table2 = new QUARORIOTable("Standard");
            table2.AddGuidCondition("ID", standardID, Comparasion.equal, true);
            table2.AddStringColumn("Description");
            DataSet dataSet2 = selector.Select(table2);
            if (dataSet2 == null || dataSet2.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "StandardDbHelper", MethodBase.GetCurrentMethod().Name, "Standard details could not be found");
                return String.Empty;
            }

            String description = converter.Cast<String>(dataSet2.Tables[0].Rows[0]["Description"]);
            // A null Description is logged and mapped to String.Empty instead of being passed on.
            if (description == null)
            {
                Debug.WriteLine("{0}: {1}: {2}", "StandardDbHelper", MethodBase.GetCurrentMethod().Name, "description is null");
                return String.Empty;
            }
            // Quotes become spaces and everything after the first line break is dropped here.
            return StandardCaliDbHelper.GetFirstLineFromDescription(description);
        }


		/// <summary>
		/// Returns the MXN column of a StandardDetails row as stored, or String.Empty; a null
		/// selector or a Guid.Empty ID returns before any query runs.
		/// </summary>
		public static string GetStandardDetailMXNSettings(IDbReadonly selector, Guid standardDetailID) 
		{
			if(selector == null || standardDetailID == Guid.Empty) 
			{
				return string.Empty;
			}

			var table = new QUARORIOTable("StandardDetails");
			table.AddGuidCondition("ID", standardDetailID, Comparasion.equal, true);
			table.AddStringColumn("MXN");

			DataSet dataSet = selector.Select(table);
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			    return string.Empty;

			IDbField2Model converter = selector.Adaption.FieldCast.Item1;
			// A null converted value also maps to String.Empty, so callers never receive null from
			// this method.
			return converter.Cast<string>(dataSet.Tables[0].Rows[0]["MXN"]) ?? string.Empty;
		}
    }

    /// <summary>
    /// Lookups on printer calibration containers, their detail rows and bindings, and the
    /// PrinterCali measurements stored per printer.
    /// </summary>
    class CaliDbHelper
    {
        /// <summary>
        /// Follows a container detail row to its PrinterCaliContainer through the Container column
        /// and compares that container's Creator with the same fixed GUID as IsQUARORIOStandard; if
        /// either lookup finds no row, the result is false.
        /// </summary>
        public static Boolean IsQUARORIOCali(IDbReadonly selector, Guid caliDetailID) 
        {
            var table = new QUARORIOTable("PrinterCaliContainerDetails");
            table.AddGuidCondition("ID", caliDetailID, Comparasion.equal, true);
            table.AddStringColumn("Container");

            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "PrinterCaliContainerDetails details could not be found");
                return false;
            }

            IDbField2Model converter = selector.Adaption.FieldCast.Item1;

            // Unlike the standard lookup, the container ID is not checked against Guid.Empty
            // before the second query; if a query with it finds no row, the method returns false
            // below.
            Guid containerID = converter.Cast<Guid>(dataSet.Tables[0].Rows[0]["Container"]);
            
            var containerTable = new QUARORIOTable("PrinterCaliContainer");
            containerTable.AddGuidCondition("ID", containerID, Comparasion.equal, true);
            containerTable.AddStringColumn("Creator");

            dataSet = selector.Select(containerTable);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "PrinterCali container could not be found");
                return false;
            }

            // "{bd1a98c5-4df2-4a41-a79b-553fb8938b34}" is the QUARORIO Id
            Guid QuarorioId = new Guid("{bd1a98c5-4df2-4a41-a79b-553fb8938b34}");
            return converter.Cast<Guid>(dataSet.Tables[0].Rows[0]["Creator"]) == QuarorioId;    
        }
        


        /// <summary>
        /// Returns the Name of the PrinterCaliContainer with the given ID, or String.Empty when it
        /// is not found.
        /// </summary>
        public static String GetPrinterCaliSet(IDbReadonly selector, Guid caliID)
        {
            var table = new QUARORIOTable("PrinterCaliContainer");
            table.AddGuidCondition("ID", caliID, Comparasion.equal, true);
            table.AddStringColumn("Name");
            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "PrinterCali container could not be found");
                return String.Empty;
            }
            // The converted Name is returned without the null-to-empty step that
            // GetCalibrationDetailName applies.
            return selector.Adaption.FieldCast.Item1.Cast<string>(dataSet.Tables[0].Rows[0]["Name"]);            
        }
        
        // Measured Delta Thresholds in Device Edit.
        // This returns also true is a calibration is loaded.
        internal static Boolean MeasuredDeltasWithinCaliSetThresholds(IDbReadonly selector, Guid printer, Guid caliContainerDetail)
        {
            // Returns true only when a PrinterCali row exists for this printer and container
            // detail, its Properties XML parses, CalibrationOutdated reads false, LastResults
            // holds at least one measured value, thresholds can be read from the calibration set
            // and no measured value exceeds its target. Every other path returns false.
            var dsMeasurments = new QUARORIOTable("PrinterCali");
            dsMeasurments.AddGuidCondition("Printer", printer, Comparasion.equal, true);
            dsMeasurments.AddGuidCondition("CaliContainerDetail", caliContainerDetail, Comparasion.equal, true);
            dsMeasurments.AddStringColumn("Properties");

            var dataSet = selector.Select(dsMeasurments);
            // Only the first matching row is read; a missing row or empty Properties falls through
            // to the final return false.
            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
            {
                var meMxNModelAdptation = selector.Adaption.FieldCast.Item1;
                String properties = meMxNModelAdptation.Cast<string>(dataSet.Tables[0].Rows[0]["Properties"]);
                if (!String.IsNullOrEmpty(properties))
                {
                    var xmlDoc = new XmlDocument();
                    try
                    {
                        // Malformed Properties XML is treated as having no usable calibration.
                        xmlDoc.LoadXml(properties);
                    }
                    catch (XmlException)
                    {
                        return false;
                    }

                    // If CalibrationOutdated is true then calibration is missing.
                    if (XmlTool.ReadXmlNodeBool(xmlDoc.DocumentElement, "CalibrationOutdated", true) == true)
                    {
                        // No calicontainer released or last run not applied.
                        return false;                   
                    }
                    else
                    {
                        // Try to get LastResults of measurement
                        XmlNode xnLastResults = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "LastResults");
                        // Without a LastResults node there are no measured values to compare.
                        if (xnLastResults != null)
                        {
                            // Get Measured Values
                            double dEMaxMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaEPeakMeasured", -1);
                            // -1 is the default for a missing node and marks that value as not
                            // measured in every check below.
                            double dEAvrgMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaEAverageMeasured", -1);
                            double dLMaxMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaLPeakMeasured", -1);
                            double dLAvrgMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaLAverageMeasured", -1);

                            // Round to two after comma value.
                            dEMaxMeasured = Math.Round(dEMaxMeasured, 2);
                            // Values are rounded to two decimals before comparing, so a measured
                            // 2.004 becomes 2.0 and passes a 2.0 target. A default of -1 stays -1
                            // after rounding, which keeps the not-measured checks working.
                            dEAvrgMeasured = Math.Round(dEAvrgMeasured, 2);
                            dLMaxMeasured = Math.Round(dLMaxMeasured, 2);
                            dLAvrgMeasured = Math.Round(dLAvrgMeasured, 2);
                            // With all four values missing there is nothing to compare, and the
                            // result is false.
                            if (dEMaxMeasured == -1d && dEAvrgMeasured == -1d && dLMaxMeasured == -1d && dLAvrgMeasured == -1d)
                            {
                                // Since there are no values measured there should be none caliSet loaded.
                                return false;
                            }

                            // now get the thresholds from the caliSet
                            double dEMaxTarget;
                            double dEAvrgTarget;
                            double dLMaxTarget;
                            double dLAvrgTarget;
                            // Targets that the rules leave unused or unspecified come back as
                            // Double.MaxValue, so they never reject a measured value.
                            var retVal = GetThresholdsFromCaliSet(selector, caliContainerDetail,
                                out dEMaxTarget, out dEAvrgTarget, out dLMaxTarget, out dLAvrgTarget);
                            // A failed threshold read is logged as a warning before the false
                            // return below.
                            if (retVal == false)
                            {
                                Trace.TraceWarning(string.Format("{0}: {1}: {2}", "CaliDbHelper", nameof(MeasuredDeltasWithinCaliSetThresholds), "GetThresholdsFromCaliSet failed."));
                            }

                            // When something failed then there should be none loaded caliset.
                            if (retVal == false)
                                return false;

                            // Check against apply with different thresholds.
                            if (dEMaxMeasured != -1)
                            {
                                // Each present value must be at most its target: with a target of
                                // 2.0, a measured 2.0 passes and 2.01 returns false. Values of -1
                                // skip their check.
                                if (dEMaxTarget < dEMaxMeasured)
                                    return false;
                            }
                            if (dEAvrgMeasured != -1)
                            {
                                if (dEAvrgTarget < dEAvrgMeasured)
                                    return false;
                            }
                            if (dLMaxMeasured != -1)
                            {
                                if (dLMaxTarget < dLMaxMeasured)
                                    return false;
                            }
                            if (dLAvrgMeasured != -1)
                            {
                                if (dLAvrgTarget < dLAvrgMeasured)
                                    return false;
                            }
                            // Reached only when every present value is within its target.
                            return true;
                        }
                        else
                        {
                            // No proper measurement available.
                            return false;
                        }
                    }
                }
            }
            // Reached when no PrinterCali row exists or its Properties text is null or empty.
            return false;
        }


        /// <summary>
        /// True only when calibration rules exist, build into an ICalibrationRulesCheck, and that
        /// check reports no QUARORIO quality. A missing row, empty rules or another rules type all
        /// give false.
        /// </summary>
        internal static Boolean IsQUARORIOCustomizedWithTolerancesOutsideCaliSet(IDbReadonly selector, Guid printer, Guid caliContainerDetail)
        {
            // Set default return value
            Boolean bRetVal = false;
            // ExtraDAL supplies the select for this printer and container detail; the rows it
            // returns are read for the CalibrationRules and CustomizedCalibrationRules columns
            // below.
            var args = ExtraDAL.GetPrinterCaliContainersDetails(selector.Adaption, printer, caliContainerDetail);
            var dataSet = selector.Select(args);
            if (dataSet == null)
            {
                return false;
            }

            if (dataSet.Tables[0].Rows.Count == 0)
            {
                // Calibration not found
                return false;
            }

            IDbField2Model converter = selector.Adaption.FieldCast.Item1;
            String calibrationRules = null;
            String customizedCalibrationRules = null;

            // Read the column values
            foreach (DataRow row in dataSet.Tables[0].Rows) 
            {
                // When several rows come back, the loop keeps the values of the last one.
                calibrationRules = converter.Cast<String>(row["CalibrationRules"]);
                // A null customized rules text is passed on as String.Empty, whereas a null or
                // empty CalibrationRules skips the check entirely.
                customizedCalibrationRules = converter.Cast<string>(row["CustomizedCalibrationRules"]) ?? String.Empty;
            }

            // Only check if rules are QUARORIO Quality when everything else was confirmed.
            if (!String.IsNullOrEmpty(calibrationRules))
            {
                // Create the caliRules based on the thresholds only, the type does not matter.
                var caliRules = CalibrationRulesFactory.CreateEx(calibrationRules, customizedCalibrationRules);
                // The is test already excludes null, and a rules object that does not implement
                // ICalibrationRulesCheck leaves the result false.
                if (caliRules != null && caliRules is ICalibrationRulesCheck)
                {
                    var checker = caliRules as ICalibrationRulesCheck;
                    // propertyName is passed by reference to HasQUARORIOQuality; whatever it holds
                    // afterwards is not used here.
                    var propertyName = String.Empty;
                    // If all restrictions are valid for QUARORIO Quality Check.
                    bRetVal = !checker.HasQUARORIOQuality(ref propertyName);
                }
            }
            return bRetVal;
        }

        // This should get the thresholds, instead of the brutforce approach where we take the DelatE
        // from the measurements and the CompareTolerances
        internal static Boolean GetThresholdsFromCaliSet(IDbReadonly selector, Guid caliContainerDetail,
            out double dEMaxTarget, out double dEAvrgTarget, out double dLMaxTarget, out double dLAvrgTarget)
        {
            // Every target starts at Double.MaxValue, so a target the rules do not supply accepts
            // any measured value, and the out values are set even on a false return.
            Guid calContainerGUID = Guid.Empty;
            dEMaxTarget = Double.MaxValue;
            dEAvrgTarget = Double.MaxValue;
            dLMaxTarget = Double.MaxValue;
            dLAvrgTarget = Double.MaxValue;

            var dsCaliContainers = new QUARORIOTable("PrinterCaliContainerDetails");
            dsCaliContainers.AddGuidCondition("ID", caliContainerDetail, Comparasion.equal, true);
            dsCaliContainers.AddStringColumn("Container");

            // The DataSet is disposed when the block ends; only the container GUID is carried out
            // of it.
            using (var dataSet = selector.Select(dsCaliContainers))
            {
                if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        var meMxNModelAdptation = selector.Adaption.FieldCast.Item1;
                        // A conversion failure is logged and returns false with all targets still
                        // at Double.MaxValue.
                        calContainerGUID = meMxNModelAdptation.Cast<Guid>(dataSet.Tables[0].Rows[0]["Container"]);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(string.Format("{0}: {1}: {2}", "CaliDbHelper", nameof(GetThresholdsFromCaliSet), ex.Message));
                        // Problem happened with the SQlite version. Data may be wrong.
                        return false;
                    }
                }
            }

            // A Guid.Empty container ID, whether from a missing detail row or from the stored
            // value, skips the container query and ends in false.
            if (calContainerGUID != Guid.Empty)
            {
                // Get the Rules for the matching profile
                var args = new QUARORIOTable("PrinterCaliContainer");
                args.AddGuidCondition("ID", calContainerGUID, Comparasion.equal, true);
                args.AddStringColumn("CalibrationRules");
                args.AddStringColumn("CustomizedCalibrationRules");


                using (var dataSet2 = selector.Select(args))
                {
                    if (dataSet2 != null && dataSet2.Tables[0].Rows.Count > 0)
                    {
                        var meMxNModelAdptation = selector.Adaption.FieldCast.Item1;
                        String calRules = meMxNModelAdptation.Cast<string>(dataSet2.Tables[0].Rows[0]["CalibrationRules"]);
                        // Empty calibration rules give no thresholds and end in false.
                        if (!String.IsNullOrEmpty(calRules))
                        {
                            // A null customized rules text is passed to the factory as
                            // String.Empty.
                            String handCalRules = meMxNModelAdptation.Cast<string>(dataSet2.Tables[0].Rows[0]["CustomizedCalibrationRules"]) ?? String.Empty;

                            // Create the caliRules based on the thresholds only, the type does not matter.
                            var caliRules = CalibrationRulesFactory.CreateEx(calRules, handCalRules);
                            // A null rules object is logged here and then falls through to the
                            // false return.
                            if (caliRules == null)
                            {
                                Trace.TraceWarning(string.Format("{0}: {1}: {2}", "CaliDbHelper", nameof(GetThresholdsFromCaliSet), "Variable caliRules is null."));
                            }

                            if (caliRules != null)
                            {
                                // A target is taken only when the rules both enable it and hold a
                                // value for it; otherwise it keeps Double.MaxValue.
                                if (caliRules.UseMaxDeltaE && caliRules.MaxDeltaESpecified)
                                {
                                    dEMaxTarget = caliRules.MaxDeltaE;
                                }
                                if (caliRules.UseAverageDeltaE && caliRules.AverageDeltaESpecified)
                                {
                                    dEAvrgTarget = caliRules.AverageDeltaE;
                                }
                                if (caliRules.UseMaxDeltaL && caliRules.MaxDeltaLSpecified)
                                {
                                    dLMaxTarget = caliRules.MaxDeltaL;
                                }
                                if (caliRules.UseAverageDeltaL && caliRules.AverageDeltaLSpecified)
                                {
                                    dLAvrgTarget = caliRules.AverageDeltaL;
                                }
                                // Returns true once a rules object exists, even when none of the
                                // four targets was taken and all remain Double.MaxValue.
                                return true;
                            }
                        }
                    }
                }
            }
            // Problem happened with the SQlite version. Data may be wrong.
            return false;
        }

        /// <summary>
        /// Builds display text from the last measured delta values for a printer and container
        /// detail. Returns Resources.NoMeasure when no row, Properties XML, LastResults node or
        /// measured value is found.
        /// </summary>
        internal static String GetMeasureDeltas(IDbReadonly selector, Guid printer, Guid caliContainerDetail)
        {
            String strMeasureDeltas = Resources.NoMeasure;

            #region open connection to DB

            var table = new QUARORIOTable("PrinterCali");
            table.AddGuidCondition("Printer", printer, Comparasion.equal, true);
            table.AddGuidCondition("CaliContainerDetail", caliContainerDetail, Comparasion.equal, true);
            table.AddStringColumn("Properties");
            DataSet dataSet = selector.Select(table);
            if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
            {
                IDbField2Model converter = selector.Adaption.FieldCast.Item1;
                String strPropertyXML = converter.Cast<String>(dataSet.Tables[0].Rows[0]["Properties"]);

                if (!String.IsNullOrEmpty(strPropertyXML))
                {
                    try
                    {
                        var xmlDoc = new XmlDocument();
                        // Any parse or read exception is logged as an error and leaves the
                        // NoMeasure text in place.
                        xmlDoc.LoadXml(strPropertyXML);

                        XmlNode xnLastResults = XmlTool.GetXmlNode(xmlDoc.DocumentElement, "LastResults");
                        if (xnLastResults != null)
                        {
                            double dEMaxMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaEPeakMeasured", -1);
                            double dEAvrgMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaEAverageMeasured", -1);
                            double dLMaxMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaLPeakMeasured", -1);
                            double dLAvrgMeasured = XmlTool.ReadXmlNodeDouble(xnLastResults, "DeltaLAverageMeasured", -1);

                            // Round to two after comma value.
                            dEMaxMeasured = Math.Round(dEMaxMeasured, 2);
                            // After rounding, a value above 100000 is shown as 0 instead of its
                            // value; the same rule applies to each of the four values.
                            if (dEMaxMeasured > 100000)
                                dEMaxMeasured = 0;

                            dEAvrgMeasured = Math.Round(dEAvrgMeasured, 2);
                            if (dEAvrgMeasured > 100000)
                                dEAvrgMeasured = 0;

                            dLMaxMeasured = Math.Round(dLMaxMeasured, 2);
                            if (dLMaxMeasured > 100000)
                                dLMaxMeasured = 0;

                            dLAvrgMeasured = Math.Round(dLAvrgMeasured, 2);
                            if (dLAvrgMeasured > 100000)
                                dLAvrgMeasured = 0;

                            // At least one present value replaces the NoMeasure text with the
                            // measurement text.
                            if (dEMaxMeasured != -1 || dEAvrgMeasured != -1 || dLMaxMeasured != -1 || dLAvrgMeasured != -1)
                            {
                                // Measuremnet present
                                var sbDelta = new System.Text.StringBuilder(Resources.DeltaE_MeasurementValues);
                                // Present values are appended in the order peak delta E, average
                                // delta E, peak delta L, average delta L, each after a space;
                                // missing ones are skipped without a placeholder. For example,
                                // with only average delta E 0.5 and peak delta L 1.25, the result
                                // is the resource text followed by " 0.5 1.25".
                                // StringBuilder.Append(double) formats with the current culture.
                                if (dEMaxMeasured != -1)
                                {
                                    sbDelta.Append(' ');
                                    sbDelta.Append(dEMaxMeasured);
                                }
                                if (dEAvrgMeasured != -1)
                                {
                                    sbDelta.Append(' ');
                                    sbDelta.Append(dEAvrgMeasured);
                                }
                                if (dLMaxMeasured != -1)
                                {
                                    sbDelta.Append(' ');
                                    sbDelta.Append(dLMaxMeasured);
                                }
                                if (dLAvrgMeasured != -1)
                                {
                                    sbDelta.Append(' ');
                                    sbDelta.Append(dLAvrgMeasured);
                                }
                                strMeasureDeltas = sbDelta.ToString();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError(string.Format("{0}: {1}: {2}", "CaliDbHelper", nameof(GetMeasureDeltas), ex.Message));
                    }
                }
            }
            #endregion

            return strMeasureDeltas;
        }

        /// <summary>
        /// Returns the first line of a PrinterCaliContainer Description with quotes replaced, or
        /// String.Empty when the row or the text is missing.
        /// </summary>
        public static String GetCalibrationDescriptionForLabel(IDbReadonly selector, Guid caliID)
        {
            var table = new QUARORIOTable("PrinterCaliContainer");
            table.AddGuidCondition("ID", caliID, Comparasion.equal, true);
            table.AddStringColumn("Description");
            var dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "PrinterCaliContainer details could not be found");
                return String.Empty;
            }

            var converter = selector.Adaption.FieldCast.Item1;
            String description = converter.Cast<String>(dataSet.Tables[0].Rows[0]["Description"]);
            if (description == null)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "description is null");
                return String.Empty;
            }
            return StandardCaliDbHelper.GetFirstLineFromDescription(description);
        }

        /// <summary>
        /// Returns a binding's Name column as stored; unlike the description helpers, the text is
        /// not cut to its first line.
        /// </summary>
        public static String GetCaliBindingDescriptionForLabel(IDbReadonly selector, Guid caliBindingID)
        {
            var table = new QUARORIOTable("PrinterCaliContainerBindings");
            table.AddGuidCondition("ID", caliBindingID, Comparasion.equal, true);
            table.AddStringColumn("Name");
            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "PrinterCaliContainerBindings details could not be found");
                return String.Empty;
            }

            var converter = selector.Adaption.FieldCast.Item1;
            String description = converter.Cast<String>(dataSet.Tables[0].Rows[0]["Name"]);
            if (description == null)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "description is null");
                return String.Empty;
            }
            return description;
        }

        /// <summary>
        /// Resolves a container detail row to its PrinterCaliContainer and returns that container's
        /// Name, or String.Empty when either row is missing.
        /// </summary>
        internal static String GetCalibrationDetailName(IDbReadonly selector, Guid calicontainerDetailID)
        {
            var table = new QUARORIOTable("PrinterCaliContainerDetails");
            table.AddGuidCondition("ID", calicontainerDetailID, Comparasion.equal, true);
            table.AddStringColumn("Container");
            DataSet dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "Calibration details could not be found");
                return String.Empty;
            }
            var converter = selector.Adaption.FieldCast.Item1;;
            // Converting to Guid? lets the converter yield null for the Container field, which
            // stops the lookup with String.Empty.
            Guid? containerID = converter.Cast<Guid?>(dataSet.Tables[0].Rows[0]["Container"]);

            // Get the calibration name from the Original Calibration Container Table
            if (containerID == null)
            {
                return String.Empty;
            }

            table = new QUARORIOTable("PrinterCaliContainer");
            table.AddGuidCondition("ID", containerID.Value, Comparasion.equal, true);
            table.AddStringColumn("Name");
            dataSet = selector.Select(table);
            if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
            {
                Debug.WriteLine("{0}: {1}: {2}", "CaliDbHelper", MethodBase.GetCurrentMethod().Name, "Calibration details could not be found");
                return String.Empty;
            }

            // A null Name also maps to String.Empty.
            return converter.Cast<string>(dataSet.Tables[0].Rows[0]["Name"]) ?? String.Empty;
        }
    } // End CaliDBHelper
} // end of namespace QUARORIO.Db.StandardRelated
