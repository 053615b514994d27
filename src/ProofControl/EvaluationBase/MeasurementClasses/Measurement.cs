/*
 * Loads a measurement XML string into this object's properties. LoadFromXml reads the root's
 * children in this order: the profile fields; the required MeasurementParams, whose device string
 * SetDevice maps to the device enums; the optional MeasurementData, kept as raw markup; every
 * Patches element as one patch; and the optional AdditionalInfo. A parse error, a wrong root or a
 * missing required part is reported as false plus a message. Properties are set as they are read,
 * so a load that fails part way leaves the object partly updated.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ProofControl.BaseTypes;
using ProofControl.EvaluationBase.CommonClasses;
using ProofControl.EvaluationBase.Enums;

namespace ProofControl.EvaluationBase.MeasurementClasses
{
    /// <summary>
    /// A proof control measurement as the measure jobs write it: root "Measurement" with Profile,
    /// ProfileTypeBase, CalibrationPath, MeasurementParams (Device, Filter, Backing), the device's
    /// MeasurementData, one "Patches" element per patch (Position/Row, Column and Lab/L, a, b) and
    /// AdditionalInfo (StandardName, SpotColorChannels/IndexChannel).
    /// </summary>
    public class Measurement
    {
        /// <summary>
        /// Starts with non-null strings and objects, so a measurement that was never loaded can be
        /// used without null checks.
        /// </summary>
        public Measurement()
        {
            MeasurementParams = new MeasurementParameters();
            Patches = new List<PatchOfMeasurement>();
            AdditionalInfo = new AdditionalInfo();
            Profile = string.Empty;
            CalibrationPath = string.Empty;
            MeasurementDataXml = string.Empty;
            IndexChannelXml = string.Empty;
        }

        public string Profile { get; set; }

        public ProfileBaseType ProfileTypeBase { get; set; }

        public string CalibrationPath { get; set; }

        public MeasurementParameters MeasurementParams { get; set; }

        public List<PatchOfMeasurement> Patches { get; set; }

        /// <summary>
        /// Derived from the device string during loading rather than read from its own element.
        /// </summary>
        public InternalMeasurementDevice InternalDevice { get; set; }

        public InternalMeasurementDeviceDetail InternalDeviceDetail { get; set; }

        /// <summary>
        /// Holds the MeasurementData element's markup verbatim, including its own tag.
        /// </summary>
        public string MeasurementDataXml { get; set; }

        public string IndexChannelXml { get; set; }

        public AdditionalInfo AdditionalInfo { get; set; }

        /// <summary>
        /// Reads the measurement; false with a message when the XML is not a measurement or has
        /// no measurement parameters or patches.
        /// </summary>
        public bool LoadFromXml(string measurementXml, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                // With no resolver, external references are not loaded while parsing.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.LoadXml(measurementXml);
                XmlElement root = doc.DocumentElement;
                // LoadXml has already thrown on empty input, so root is non-null here; the name
                // comparison is case-sensitive.
                if (root.Name != "Measurement")
                {
                    errorMessage = "The root element is not Measurement.";
                    return false;
                }

                Profile = XmlValues.Text(root, "Profile") ?? string.Empty;
                ProfileTypeBase = ToProfileBaseType(XmlValues.Text(root, "ProfileTypeBase"));
                CalibrationPath = XmlValues.Text(root, "CalibrationPath") ?? string.Empty;

                XmlNode paramsNode = root.SelectSingleNode("MeasurementParams");
                if (paramsNode == null)
                {
                    errorMessage = "MeasurementParams missing.";
                    return false;
                }
                MeasurementParams.Device = XmlValues.Text(paramsNode, "Device") ?? string.Empty;
                MeasurementParams.Filter = ToFilter(XmlValues.Text(paramsNode, "Filter"));
                MeasurementParams.Backing = ToBacking(XmlValues.Text(paramsNode, "Backing"));
                // Runs after Device is assigned; Device is never null here because of the
                // empty-string fallback.
                SetDevice(MeasurementParams.Device);

                XmlNode dataNode = root.SelectSingleNode("MeasurementData");
                MeasurementDataXml = dataNode == null ? string.Empty : dataNode.OuterXml;

                // The list is replaced rather than cleared, so a list obtained before this load is
                // left unchanged.
                Patches = new List<PatchOfMeasurement>();
                // Selects only direct children of the root, each "Patches" element being one
                // patch.
                foreach (XmlNode patchNode in root.SelectNodes("Patches"))
                {
                    PatchOfMeasurement patch = new PatchOfMeasurement();
                    XmlNode positionNode = patchNode.SelectSingleNode("Position");
                    // A missing Position gives a null node, which makes the row and column read as
                    // 0.
                    patch.Position.Row = XmlValues.Int(positionNode, "Row", 0);
                    patch.Position.Column = XmlValues.Int(positionNode, "Column", 0);
                    patch.Lab = XmlValues.Lab(patchNode.SelectSingleNode("Lab"));
                    Patches.Add(patch);
                }
                // This check comes after the profile and parameters have already been overwritten.
                if (Patches.Count == 0)
                {
                    errorMessage = "The measurement has no patches.";
                    return false;
                }

                XmlNode additionalInfoNode = root.SelectSingleNode("AdditionalInfo");
                // StandardName becomes null, not empty, when AdditionalInfo or its StandardName
                // element is missing.
                AdditionalInfo.StandardName = XmlValues.Text(additionalInfoNode, "StandardName");
                XmlNode indexChannelNode = additionalInfoNode == null ? null : additionalInfoNode.SelectSingleNode("SpotColorChannels/IndexChannel");
                IndexChannelXml = indexChannelNode == null ? string.Empty : indexChannelNode.OuterXml;
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        private static ProfileBaseType ToProfileBaseType(string text)
        {
            // Upper-casing makes the match case-insensitive, so "icc" gives ICCProfile; null or
            // unknown text gives Unknown.
            switch ((text ?? string.Empty).ToUpperInvariant())
            {
                case "PROFILE":
                case "PROOFCONTROL":
                case "MX":
                case "MXN":
                    return ProfileBaseType.Profile;
                case "ICCPROFILE":
                case "ICC":
                case "MCICC":
                    return ProfileBaseType.ICCProfile;
            }
            return ProfileBaseType.Unknown;
        }

        internal static Filter ToFilter(string text)
        {
            Filter filter;
            // "UVI", in any case, maps to UvIntegrated; other text must parse as a Filter name or
            // number.
            if (string.Equals(text, "UVI", StringComparison.OrdinalIgnoreCase))
            {
                return Filter.UvIntegrated;
            }
            if (string.IsNullOrEmpty(text) || !Enum.TryParse(text, true, out filter))
            {
                return Filter.NotSet;
            }
            return filter;
        }

        internal static Backing ToBacking(string text)
        {
            // Lower-casing makes the match case-insensitive, so "Paper" gives PaperSimulation;
            // null or unknown text gives NA.
            switch ((text ?? string.Empty).ToLowerInvariant())
            {
                case "white":
                case "paperwhite":
                    return Backing.White;
                case "black":
                    return Backing.Black;
                case "self":
                case "paper":
                case "media":
                case "papersimulation":
                    return Backing.PaperSimulation;
            }
            return Backing.NA;
        }

        /// <summary>
        /// The tests run in order and the first match wins. The first three tests are
        /// case-sensitive and the rest ignore case. A device detail is set only in the second
        /// branch; every other device keeps Unknown for the detail.
        /// </summary>
        private void SetDevice(string device)
        {
            // "Canon X-Rite" also contains "X-Rite", so Canon is tested first.
            InternalDevice = InternalMeasurementDevice.Unknown;
            InternalDeviceDetail = InternalMeasurementDeviceDetail.Unknown;
            if (device.Contains("Canon X-Rite"))
            {
                InternalDevice = InternalMeasurementDevice.Canon;
            }
            else if (device.Contains("X-Rite"))
            {
                InternalDevice = InternalMeasurementDevice.Epson;
                if (device.Contains("ILS20"))
                {
                    InternalDeviceDetail = InternalMeasurementDeviceDetail.ILS20;
                }
                else if (device.Contains("ILS30"))
                {
                    InternalDeviceDetail = InternalMeasurementDeviceDetail.ILS30;
                }
            }
            else if (device.Contains("Hewlett-Packard"))
            {
                InternalDevice = InternalMeasurementDevice.HP;
            }
            else if (device.IndexOf("MacBook", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                InternalDevice = InternalMeasurementDevice.MacBookDisplay;
            }
            else if (device.IndexOf("iMac", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                InternalDevice = InternalMeasurementDevice.iMac;
            }
            else if (device.IndexOf("MYIRO", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                InternalDevice = InternalMeasurementDevice.IMD_MYIRO;
            }
            else if (device.IndexOf("SpectroEye", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                InternalDevice = InternalMeasurementDevice.IMD_SPECTROEYE;
            }
        }
    }
}
