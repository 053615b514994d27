/*
 * Describes the HP DesignJet 4000 for the printer factory. The three FactoryProductVariant
 * attributes pair PrinterBase's nested configuration types with the nested classes here, which
 * narrow the choices offered in settings lists. Each list method returns the allowed items and
 * also corrects the stored field, _ink or _mode, so that after the call the field holds one of
 * those items. The print mode's _mode then decides the resolution it reports and whether form
 * proofing is offered. Colours, the connection and paper paths come from HPBase.
 */
using System.Drawing.Design;
using System.Reflection;

using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.BasicTypes;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Printer Model HP DesignJet 4000
    /// </summary>
    [QUARORIOLabel("HP DesignJet 4000", ResourceType=typeof(Resources), SearchValue="HpDesignJet4000")]
    [QUARORIOId("F00DBCF7-A6FF-4e27-8D79-657F867A44C8")]
	[QUARORIOLicense(2511)]
	[QUARORIOImage("HP_4000")]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(JobSettings))]
    public class HP4000 : HPBase
	{
        #region InstanceConfigurationForCaliset
        public class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// MXD and caliset configuration only list available settings;
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                // Only one ink is listed, and _ink is overwritten with it on every call, so no ink
                // value stored for another model survives once the list is built.
                QUARORIOPropertyItemCollection coll = new QUARORIOPropertyItemCollection();
                coll.Add(Resources.InkType_Hp90DyeInk, (int)InkGroup.Hp90DyeInk);

                _ink = (int) InkGroup.Hp90DyeInk;
                return coll;
            }
        }
        #endregion Instance


        /// <summary>
        /// Inherits HPBase's four-colour-only GetColors and its always-true IsDotProofAvailable;
        /// here mode value 0 stands for 600 dpi and 1 for 1200 dpi.
        /// </summary>
        public class PrintmodeConfigurationForCaliset : HPBase.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// Starts as false, which GetBidirectionalShort reports as unidirectional.
            /// </summary>
            protected bool _bidirectional;


            /// <summary>
            /// Uni- or bi-directional printing.
            /// </summary>
            [QUARORIODisplay("Printing", 
                "Printer Settings", 
                "Uni- or Bi-Directional printing.", 
                SourceName = "GetDirections", ShortDescSource = "GetBidirectionalShort", Priority = 2, ResourceType = typeof(Resources), 
                DisplayNameSearchValue="Printing", CategoryNameSearchValue="PrinterSettings", DisplayDescriptionSearchValue="UniOrBiDirPrinting")]
			[QUARORIOEnumGroup("Settings")]
			[QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "PrintDirectionIndex")]
            public virtual bool Bidirectional
            {
                get { return _bidirectional; }
                set { _bidirectional = value; }
            }


            public override QUARORIOPropertyItemCollection GetModes(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection mode = new QUARORIOPropertyItemCollection();
                mode.Add(Resources.Resolution_600dpi, 0);
                mode.Add(Resources.Resolution_1200dpi, 1);

                // A stored mode outside 0..1, for example 2, falls back to 0 (600 dpi) before the
                // default is applied.
                if(_mode < 0 || _mode > 1)
                    _mode = 0;

                SetDefaultMode(mode);

                return mode;
            }

            public override void SetResolution(ref Resolution resObj)
            {
                // A null reference is left untouched; otherwise the unit is set to DotFactor and
                // Res becomes 600, or 1200 when _mode is 1.
                if (resObj == null)
                    return;

                resObj.Unit = ResUnit.DotFactor;

                resObj.Res = 600;
                if (_mode == 1)
                    resObj.Res = 1200;
            }


            public override bool IsFormProofAvailable()
            {
                // Form proof is offered only in the 1200 dpi mode; _mode 0 or any other value
                // returns false.
                switch (_mode)
                {
                    case 1:
                        return true; //1200dpi

                    default:
                        return false;
                }
            }


            /// <summary>
            /// Supplies the two choices for Bidirectional, which names this method as its
            /// SourceName; the item values are the booleans stored in _bidirectional.
            /// </summary>
            public QUARORIOPropertyItemCollection GetDirections(object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection{ 
                { Resources.Bidirectional, true }, 
                { Resources.Unidirectional, false } };
            }


            /// <summary>
            /// Named as the ShortDescSource of Bidirectional: returns the unidirectional text
            /// unless _bidirectional is true.
            /// </summary>
            public string GetBidirectionalShort()
            {
                string result = Resources.HPZ_PrintModePart_DirectionUni;

                if(_bidirectional)
                    result = Resources.HPZ_PrintModePart_DirectionBi;

                return result;
            }
        }



        public class JobSettings : HPBase.JobSettings
        {
            /// <summary>
            /// Auto cut starts enabled; its value is stored in the AutoCut XML node.
            /// </summary>
            private bool _autoCut = true;

            /// <summary>
            /// Cut the paper automatically after printing
            /// </summary>
            [QUARORIODisplay("Automatic Cut", "Paper", "Enables the printer to cut the paper automatically after printing.", Priority = 11, ResourceType = typeof(Resources), DisplayNameSearchValue="AutomaticCut", CategoryNameSearchValue="Paper", DisplayDescriptionSearchValue="EnablesPrinterToCutPaper")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "AutoCut")]
            public bool AutoCut
            {
                get { return _autoCut; }
                set { _autoCut = value; }
            }



            /// <summary>
            /// Starts at MarginModes.Normal and is stored in the MarginMode XML node; this model's
            /// job settings offer a margin choice besides AutoCut, which the HP5x00 job settings do
            /// not.
            /// </summary>
            private MarginModes _marginMode = MarginModes.Normal;
            /// <summary>
            /// Add the margin mode
            /// </summary>
            [QUARORIODisplay("Margin Mode", "Advanced", "Definition of the border.", Priority = 11, ResourceType = typeof(Resources), DisplayNameSearchValue = "MarginMode", CategoryNameSearchValue = "Advanced", DisplayDescriptionSearchValue = "DefinitionOfBorder")]
            [QUARORIOEnumGroup("Processing")]
            [QUARORIOXmlSerializeProperty(NodeName = "MarginMode")]
            public MarginModes MarginMode
            {
                get { return _marginMode; }
                set { _marginMode = value; }
            }


        }
    }
}
