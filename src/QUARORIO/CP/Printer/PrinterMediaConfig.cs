/*
 * Exposes one printer class's hardware instance configuration and paper media configuration for
 * XML serialization under a Printer node. Both come from a parts object that PrinterFactoryUtil
 * creates from the printer class type when the instance is constructed.
 */
using System;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;


namespace QUARORIO.CP.Printer
{
    [QUARORIOXmlSerializable(NodeName = "Printer")]
    public class PrinterMediaConfig
    {
        PrinterFactoryUtil.IMediaConfigParts _parts;

        public PrinterMediaConfig(Type printerClassType)
        {
            _parts = PrinterFactoryUtil.CreateMediaConfigParts(printerClassType);
        }

        public PrinterFactoryUtil.IMediaConfigParts Parts
        {
            get
            {
                return _parts;
            }
        }


        /// <summary>
        /// Hardware is sub-XML that may be absent; its deserialization order of -900 against
        /// Paper's -800 fixes which of the two is handled first.
        /// </summary>
        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Hardware", IsSubXML = true,
            IsOptional = true, DeserializationOrder = -900)]
        public PrinterBase.InstanceConfigurationForCaliset CurrentInstanceConfigurationForCaliset
        {
            get
            {
                return _parts.InstanceConfigurationForCaliset;
            }
        }

        [QUARORIODisplay("", "", "")]
        [QUARORIOXmlSerializeProperty(NodeName = "Paper", IsSubXML = true, IsOptional = true,
            DeserializationOrder = -800)]
        public PrinterBase.MediaConfiguration Media
        {
            get
            {
                return _parts.Media;
            }
        }
    }

}
