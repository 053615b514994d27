/*
 * Wraps the caliset parts built for one printer class type (model, hardware instance
 * configuration, media and print-mode configuration) and moves them to and from XML. The
 * constructor builds the parts once, and every property reads through them. The SetXml overloads
 * fill the hardware and settings objects from strings that first pass through
 * PrinterXmlProcessor.TransformXmlOnLoad; GetHardwareXml and GetSettingsXml serialize the same
 * objects back. Environments are attached from outside through
 * PrinterFactoryUtil.SetCalisetEnvironment.
 */
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    ///  Class providing access to the units needed for caliset
    /// </summary>
    [QUARORIOXmlSerializable(NodeName = "Printer")]
    public class PrinterCalisetBinding
    {
        /// <summary>
        /// Assigned only in the constructor. Properties return its members rather than holding
        /// their own copies.
        /// </summary>
        private readonly PrinterFactoryUtil.ICalisetParts _parts;

        public PrinterCalisetBinding(Type printerClassType)
        {
            // The factory returns a PrinterParts with JobSettings left unset, and only the
            // ICalisetParts view of it is kept here.
            _parts = PrinterFactoryUtil.CreateCalisetParts(printerClassType);

        }

        public PrinterFactoryUtil.ICalisetParts Parts => _parts;

        /// <summary>
        /// Sets the caliset printer binding from the xml
        /// </summary>
        public bool SetXml(Guid paperType, string hardwareXml, string settingsXml)
        {
            // The && means that once one FillObject returns false, the later FillObject calls are
            // skipped. A failed hardware fill therefore leaves the settings XML unapplied.
            bool success = true;

            // A null or empty string leaves the current hardware configuration as it is and does
            // not count as a failure.
            if (!string.IsNullOrEmpty(hardwareXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(hardwareXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentInstanceConfigurationForCaliset);
            }

            // Set unconditionally, even if the hardware fill failed. This sits between hardware
            // and settings, matching the Hardware, Paper and Settings order of the
            // DeserializationOrder values.
            Media.PaperType = paperType;

            if (!string.IsNullOrEmpty(settingsXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(settingsXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentPrintmodeConfigurationForCaliset);
            }

            // Returns true when both strings are empty, since nothing was attempted.
            return success;
        }

        /// <summary>
        /// Sets the caliset printer binding from the xml
        /// </summary>
        public bool SetXml(string hardwareXml, string settingsXml)
        {
            // Same flow as the overload above, but the paper type of Media is left untouched.
            bool success = true;

            if (!string.IsNullOrEmpty(hardwareXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(hardwareXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentInstanceConfigurationForCaliset);
            }

            if (!string.IsNullOrEmpty(settingsXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(settingsXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentPrintmodeConfigurationForCaliset);
            }

            return success;
        }

        /// <summary>
        /// Serializes only the hardware object, not the whole binding.
        /// </summary>
        public string GetHardwareXml() => QUARORIOXmlSerializableAttribute.GetXML(CurrentInstanceConfigurationForCaliset);
        public string GetSettingsXml() => QUARORIOXmlSerializableAttribute.GetXML(CurrentPrintmodeConfigurationForCaliset);

        /// <summary>
        /// Carries no serialization attribute, so it is not part of the binding's XML.
        /// </summary>
        public PrinterBase.PrinterModelCapabilities Model => _parts.Model;

        /// <summary>
        /// Its order of -900 is the lowest here, so it comes before Paper (-800) and Settings
        /// (-500).
        /// </summary>
        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Hardware", IsSubXML = true, IsOptional = true, DeserializationOrder = -900)]
        public virtual PrinterBase.InstanceConfigurationForCaliset CurrentInstanceConfigurationForCaliset => _parts.InstanceConfigurationForCaliset;

        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Settings", IsSubXML = true, IsOptional = true, DeserializationOrder = -500)]
        public virtual PrinterBase.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset => _parts.PrintmodeConfigurationForCaliset;

        /// <summary>
        /// The parts hold a concrete MediaConfiguration, but it is exposed only through the
        /// IMediaConfiguration interface.
        /// </summary>
        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Paper", IsSubXML = true, IsOptional = true, DeserializationOrder = -800)]
        public PrinterBase.IMediaConfiguration Media => _parts.Media;
    }
}
