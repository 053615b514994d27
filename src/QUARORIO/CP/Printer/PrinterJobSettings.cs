/*
 * Holds the full set of printer parts, job settings included, for one printer class type and moves
 * them to and from XML. This works either as one "Printer" document through GetXML and SetXML, or
 * as separate hardware, settings and extra strings. The extra string wraps the job settings in an
 * "Extra" node through ExtraWrapper, and two virtual hooks let subclasses change that form. The
 * parts come from PrinterFactoryUtil.CreateJobSettingsParts, and their environment is set through
 * PrinterFactoryUtil.SetJobSettingsEnvironment.
 */
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

using System;

namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable(NodeName = "Printer")]
    public class PrinterJobSettings
    {
        private readonly PrinterFactoryUtil.IPrinterParts _parts;

        public PrinterJobSettings(Type printerClassType)
        {
            _parts = PrinterFactoryUtil.CreateJobSettingsParts(printerClassType);
        }

        public PrinterFactoryUtil.IPrinterParts Parts => _parts;

        public string GetXML() => QUARORIOXmlSerializableAttribute.GetXML(this);

        /// <summary>
        /// Unlike SetXml, an empty input here returns false instead of true.
        /// </summary>
        public bool SetXML(string objectXML)
        {
            bool success = false;
            if (string.IsNullOrEmpty(objectXML))
                return success;

            success = QUARORIOXmlSerializableAttribute.FillObject(PrinterXmlProcessor.TransformXmlOnLoad(objectXML), this);
            return success;
        }

        /// <summary>
        /// Applies hardware, then paper type, then settings, then extra. Because of &amp;&amp;, a
        /// failed step skips every later FillObject or DeserializeExtraNode call.
        /// </summary>
        public bool SetXml(Guid paperType, string hardwareXml, string settingsXml, string extraXml)
        {
            bool success = true;

            if (!string.IsNullOrEmpty(hardwareXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(hardwareXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentInstanceConfigurationForCaliset);
            }

            // Assigned even when the hardware fill failed.
            Media.PaperType = paperType;

            if (!string.IsNullOrEmpty(settingsXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(settingsXml);
                success = success && QUARORIOXmlSerializableAttribute.FillObject(transformedXml, CurrentPrintmodeConfigurationForCaliset);
            }

            if (!string.IsNullOrEmpty(extraXml))
            {
                string transformedXml = PrinterXmlProcessor.TransformXmlOnLoad(extraXml);
                success = success && DeserializeExtraNode(transformedXml);
            }

            // All three strings empty yields true.
            return success;
        }

        public string GetHardwareXml() => QUARORIOXmlSerializableAttribute.GetXML(CurrentInstanceConfigurationForCaliset);

        public string GetSettingsXml() => QUARORIOXmlSerializableAttribute.GetXML(CurrentPrintmodeConfigurationForCaliset);

        public string GetExtraXml() => SerializeExtraNode();

        public PrinterBase.PrinterModelCapabilities Model => _parts.Model;

        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Hardware", IsSubXML = true, IsOptional = true, DeserializationOrder = -900)]
        public PrinterBase.InstanceConfigurationForCaliset CurrentInstanceConfigurationForCaliset => _parts.InstanceConfigurationForCaliset;

        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Settings", IsSubXML = true, IsOptional = true, DeserializationOrder = -500)]
        public PrinterBase.PrintmodeConfigurationForCaliset CurrentPrintmodeConfigurationForCaliset => _parts.PrintmodeConfigurationForCaliset;

        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Paper", IsSubXML = true, IsOptional = true, DeserializationOrder = -800)]
        public PrinterBase.IMediaConfiguration Media => _parts.Media;

        /// <summary>
        /// Uses the same Extra and JobSettings node names that ExtraWrapper produces for
        /// GetExtraXml.
        /// </summary>
        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodePath = "Extra", NodeName = "JobSettings", IsSubXML = true, IsOptional = true, DeserializationOrder = -400)]
        public PrinterBase.JobSettings CurrentJobSettings => _parts.JobSettings;

        /// <summary>
        /// A new wrapper is created on each call around the current job settings object.
        /// </summary>
        protected virtual string SerializeExtraNode() => QUARORIOXmlSerializableAttribute.GetXML(new ExtraWrapper(CurrentJobSettings));

        /// <summary>
        /// Returns whatever FillObject reports for the wrapper, and that result decides the last
        /// step of SetXml.
        /// </summary>
        protected virtual bool DeserializeExtraNode(string extraXmlModern) => QUARORIOXmlSerializableAttribute.FillObject(extraXmlModern, new ExtraWrapper(CurrentJobSettings));

        /// <summary>
        /// HideClassTypeName is set on this wrapper only; the other serializable classes here do
        /// not set it.
        /// </summary>
        [QUARORIOXmlSerializable(NodeName = "Extra", HideClassTypeName = true)]
        internal class ExtraWrapper
        {
            private PrinterBase.JobSettings _jobSettings;

            public ExtraWrapper(PrinterBase.JobSettings jobSettings)
            {
                _jobSettings = jobSettings;
            }

            [QUARORIOXmlSerializeProperty(NodeName = "JobSettings", IsSubXML = true, IsOptional = true, DeserializationOrder = -400)]
            public PrinterBase.JobSettings CurrentJobSettings => _jobSettings;
        }
    }

}
