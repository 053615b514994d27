/*
 * A printer adapter with no real device status and fixed settings. It offers one ink set,
 * unidirectional or bidirectional printing, and a paper path chosen from the selected paper size.
 * The FactoryProductVariant attributes pair each PrinterBase configuration type with the nested
 * type of the same name, and the page hardware-settings interfaces with their Cp implementations.
 * A USB connection class in the same file lists USB print devices through a remote-access object.
 */
using QUARORIO.CP.Printer;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.Printers.Adapter;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using System;
using System.Reflection;

namespace QUARORIO.Printers
{
    [QUARORIOLabel("Imposition Proofer", ResourceType = typeof(Resources), SearchValue = "ImpositionProoferPrinterName")]
    [QUARORIOId("1FF87F58-3F08-4A57-AB83-CDEA5B6CAC07")]
    [QUARORIOLicense(new uint[] { 7002 })]
    [QUARORIOImage("imposition_proofer")]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(ImpositionProofer.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(ImpositionProofer.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(ImpositionProofer.JobSettings))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(ImpositionProofer.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(CpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(CpPrintJobPageHwSettings))]
    internal class ImpositionProofer : AdapterBase
    {
        #region nested classes

        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
            #region Attributes

            /// <summary>
            /// Always reads 0 and ignores writes, so the ink set stays at the single entry GetInks
            /// offers.
            /// </summary>
            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.",
                SourceName = "GetInks", Priority = (ushort)7,
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "InkSet",
                CategoryNameSearchValue = "PrinterSettings",
                DisplayDescriptionSearchValue = "TypeOfInk")]
            [QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            [QUARORIOEnumGroup(new string[] { "HardwareEx" })]
            public override int InkSet
            {
                get { return 0; }
                set { }
            }


            #endregion

            #region interface
            /// <summary>
            /// Offers one entry with value 0, which matches the value InkSet always returns.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection {
                    new QUARORIOPropertyItem("Default Ink Set", 0)
                };
            }

            #endregion
        }//InstanceConfigurationForCaliset


        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
        {
            #region Attributes

            #endregion

            #region Interface

            /// <summary>
            /// The values "OFF" and "ON" stand for unidirectional and bidirectional printing.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPrintingDirections(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection {
                    new QUARORIOPropertyItem(Resources.Unidirectional, "OFF"), new QUARORIOPropertyItem(Resources.Bidirectional, "ON")
                };
            }
            
            #endregion

            #region Utils
            /// <summary>
            /// The cast throws if Environment does not implement IMediaConfigurationEnvironment.
            /// The "as" yields null if the stored configuration is not this printer's nested type.
            /// </summary>
            protected InstanceConfigurationForCaliset InstanceConfiguration
            {
                get
                {
                    return ((PrinterFactoryUtil.IMediaConfigurationEnvironment)Environment).InstanceConfiguration as InstanceConfigurationForCaliset;
                }
            }
            #endregion
        }//PrintmodeConfigurationForCaliset
        
        public class JobSettings : AdapterBase.JobSettings
        {
            #region Attributes

            [QUARORIODisplay("Paper Path", "Paper", "The path of the media on the printer.", SourceName = "GetPaperPathes", Priority = (ushort)9, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "PaperPath", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "PathOfMedia")]
            [QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            [QUARORIOEnumGroup(new string[] { "Processing" })]
            public override PaperPath PaperPath
            {
                // A selected sheet size always gives ManualFeed and a selected roll size always
                // gives Roll. Only when no paper size is selected is the stored _paperPath
                // returned, so assignments take effect only in that case.
                get
                {
                    if (Media.PaperSize != Guid.Empty && !((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)Environment).PaperPool.IsPaperSizeRoll(Media.PaperSize))
                        return PaperPath.ManualFeed;

                    return Media.PaperSize == Guid.Empty ? _paperPath : PaperPath.Roll;
                }
                set
                {
                    _paperPath = value;
                }
            }

            /// <summary>
            /// Offers the same choices the getter can return: both paths without a paper size,
            /// otherwise only the path that matches whether the size is a roll.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection prop = new QUARORIOPropertyItemCollection();

                if (Media.PaperSize == Guid.Empty)
                {
                    prop.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                    prop.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                }
                else if (((PrinterFactoryUtil.IPrinterModelCapabilitiesEnvironment)Environment).PaperPool.IsPaperSizeRoll(Media.PaperSize))
                {
                    prop.Add(Resources.PaperPath_Roll, PaperPath.Roll);
                }
                else
                {
                    prop.Add(Resources.PaperPath_Manual, PaperPath.ManualFeed);
                }

                return prop;
            }// GetPaperPathes

            #endregion

            #region Construction

            public JobSettings()
                : base()
            {
                // Roll is the stored path, used only while no paper size is selected.
                this._paperPath = PaperPath.Roll;
            }

            #endregion
        }//JobSettings
        
        public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
        {
            #region Attributes

            #endregion

            #region interface

            public override bool IsAdvancedPaperSupported()
            {
                return false;
            }

            #endregion
        }//PrinterModelCapabilities
        #endregion

        #region Fields



        #endregion

        #region Construction

        // An empty request list, so no status requests are defined for this printer.
        public ImpositionProofer()
        {
            this.InfoRequestList = new System.Collections.Generic.List<StatusRequestBase>();
        }

        #endregion

    }//ImpositionProofer
   
    public class PrinterUSBConnectionEpsonHP : PrinterUSBConnection
    {
        
        #region Construction
        
        /// <summary>
        /// Creates a new remote object for each call and casts it to QUARORIO_IPrinterRemoteAdd,
        /// which fills usbXML through the ref parameter. The cast throws if the object lacks that
        /// interface.
        /// </summary>
        protected override void GetUSBPrintDevices(ref string usbXML)
        {
            QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote remObj = new QUARORIO_PrinterRemote.QUARORIO_CPrinterRemote();
            QUARORIO_PrinterRemote.QUARORIO_IPrinterRemoteAdd remoteObj = (QUARORIO_PrinterRemote.QUARORIO_IPrinterRemoteAdd)remObj;
            remoteObj.GetUSBPrintDevices(ref usbXML);
        }

        #endregion
        
    }//PrinterUSBConnectionEpsonHP
    
}
