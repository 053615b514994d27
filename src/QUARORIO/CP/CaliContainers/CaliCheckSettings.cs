/*
 * Holds the calibration check options of one printer and fills them from stored XML, with one
 * typed helper per value type. The XML constructor first chains to the printer ID constructor, so
 * every property still has its type default when its Read call passes the current value back as
 * the fallback. A missing or unparsable element therefore keeps that default instead of failing
 * the load.
 */
using System;
using System.Globalization;
using System.Xml;

namespace QUARORIO.CP.CaliContainers
{
    /// <summary>
    /// When and against which tolerances the calibration of a printer is checked with a
    /// calibration strip. Stored per printer as XML (CaliCheckerSettings column): a
    /// CaliCheckSettings element with one child element per property.
    /// </summary>
    public class CaliCheckSettings
    {
        public CaliCheckSettings(Guid printerID)
        {
            // PrinterID is set only here and is not among the elements read from XML, so the XML
            // constructor takes it as a separate argument.
            PrinterID = printerID;
        }

        /// <summary>
        /// Reads the stored XML; elements that are missing or cannot be read keep their defaults.
        /// </summary>
        public CaliCheckSettings(string settingsXml, Guid printerID)
            : this(printerID)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws an XmlException for text that is not well-formed XML, so a damaged
            // stored value fails the whole constructor instead of falling back to defaults.
            doc.LoadXml(settingsXml);
            // The names below are looked up as direct children of this root, and the root's own
            // name is never checked.
            XmlElement root = doc.DocumentElement;

            InUse = ReadBool(root, "InUse", InUse);
            PrinterCaliID = ReadGuid(root, "PrinterCaliID", PrinterCaliID);
            MeasurementDeviceID = ReadGuid(root, "MeasurementDeviceID", MeasurementDeviceID);
            StripTypeName = ReadString(root, "StripTypeName", StripTypeName);
            SchedulerEnabled = ReadBool(root, "SchedulerEnabled", SchedulerEnabled);
            NumberOfHoursBeforeNextCaliCheck = ReadInt(root, "NumberOfHoursBeforeNextCaliCheck", NumberOfHoursBeforeNextCaliCheck);
            NumberOfHoursBeforeNextCaliCheckInUse = ReadBool(root, "NumberOfHoursBeforeNextCaliCheckInUse", NumberOfHoursBeforeNextCaliCheckInUse);
            NumberOfJobsBeforeNextCaliCheck = ReadInt(root, "NumberOfJobsBeforeNextCaliCheck", NumberOfJobsBeforeNextCaliCheck);
            NumberOfJobsBeforeNextCaliCheckInUse = ReadBool(root, "NumberOfJobsBeforeNextCaliCheckInUse", NumberOfJobsBeforeNextCaliCheckInUse);
            DeltaEAverage = ReadDouble(root, "DeltaEAverage", DeltaEAverage);
            DeltaEAverageInUse = ReadBool(root, "DeltaEAverageInUse", DeltaEAverageInUse);
            DeltaEMax = ReadDouble(root, "DeltaEMax", DeltaEMax);
            DeltaEMaxInUse = ReadBool(root, "DeltaEMaxInUse", DeltaEMaxInUse);
            DeltaLAverage = ReadDouble(root, "DeltaLAverage", DeltaLAverage);
            DeltaLAverageInUse = ReadBool(root, "DeltaLAverageInUse", DeltaLAverageInUse);
            DeltaLMax = ReadDouble(root, "DeltaLMax", DeltaLMax);
            DeltaLMaxInUse = ReadBool(root, "DeltaLMaxInUse", DeltaLMaxInUse);
        }

        public Guid PrinterID { get; private set; }

        public bool InUse { get; set; }

        public Guid PrinterCaliID { get; set; }

        public Guid MeasurementDeviceID { get; set; }

        public string StripTypeName { get; set; }

        public bool SchedulerEnabled { get; set; }

        public int NumberOfHoursBeforeNextCaliCheck { get; set; }

        public bool NumberOfHoursBeforeNextCaliCheckInUse { get; set; }

        public int NumberOfJobsBeforeNextCaliCheck { get; set; }

        public bool NumberOfJobsBeforeNextCaliCheckInUse { get; set; }

        public double DeltaEAverage { get; set; }

        public bool DeltaEAverageInUse { get; set; }

        public double DeltaEMax { get; set; }

        public bool DeltaEMaxInUse { get; set; }

        public double DeltaLAverage { get; set; }

        public bool DeltaLAverageInUse { get; set; }

        public double DeltaLMax { get; set; }

        public bool DeltaLMaxInUse { get; set; }

        private static string ReadString(XmlElement root, string name, string defaultValue)
        {
            // SelectSingleNode with a bare name selects the first child element of that name, so
            // only the first of several duplicates counts. A present but empty element yields an
            // empty string rather than the default.
            XmlNode node = root == null ? null : root.SelectSingleNode(name);
            return node == null ? defaultValue : node.InnerText.Trim();
        }

        private static bool ReadBool(XmlElement root, string name, bool defaultValue)
        {
            string text = ReadString(root, name, null);
            bool value;
            // bool.TryParse accepts only True or False, in any letter case, so a stored 1 or yes
            // keeps the default.
            return text != null && bool.TryParse(text, out value) ? value : defaultValue;
        }

        private static int ReadInt(XmlElement root, string name, int defaultValue)
        {
            string text = ReadString(root, name, null);
            int value;
            // With the invariant culture and NumberStyles.Integer, a sign and surrounding
            // whitespace are allowed but group separators are not. So "1,000" fails and keeps the
            // default, as does 3000000000, which is beyond int range.
            return text != null && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static double ReadDouble(XmlElement root, string name, double defaultValue)
        {
            string text = ReadString(root, name, null);
            double value;
            // Parsing does not depend on the machine's culture: "0.5" reads as 0.5 everywhere,
            // "0,5" fails and keeps the default, and an exponent such as 1e-1 is accepted.
            return text != null && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        private static Guid ReadGuid(XmlElement root, string name, Guid defaultValue)
        {
            string text = ReadString(root, name, null);
            Guid value;
            return text != null && Guid.TryParse(text, out value) ? value : defaultValue;
        }
    }
}
