/*
 * Describes an eight-ink printer series and adds a maintenance action that pulls custom papers
 * from the printer into the media database. MaintenanceList builds an HPZ62_Maintenance object on
 * first access; its button calls UpdateHpDBfileWithNewMediaFromPrinterOnActivePrinter, which
 * checks the pooled printer's type, takes the network address from the connections, picks a
 * caption from the runtime class name and hands both to the type's capabilities prerequisite. The
 * nested configuration types fix the ink choice to one item, turn off form and dot proofing, and
 * add a production-mode setting that also feeds the recommended calibration-set prefix.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QUARORIO.CP.Printer;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.BasicTypes.States;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Class is base class for HPZ6200 printers
    /// </summary>
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(HPZ6200.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(HPZ6200.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(HPZ6200.PrinterModelCapabilities))]
    public abstract class HPZ6200 : HPZSeriesBase
	{
        /// <summary>
        /// Stored as optional sub-XML under the Extra|PrinterSpecifics node.
        /// </summary>
        [QUARORIOXmlSerializeProperty(NodePath = "Extra|PrinterSpecifics", IsSubXML = true, IsOptional = true)]
        public override List<PrinterMaintenanceBase> MaintenanceList
        {
            get 
            {
                // Built lazily on first read; assigning null through the setter makes the next
                // read rebuild the default list.
                if (mMaintenanceList == null)
                {
                    // The status and remote-manager objects are initialized first because their
                    // fields are handed to the maintenance object two lines below.
                    InitStatusObject(false);
                    InitRemoteManagerObject(false);
                    mMaintenanceList = new List<PrinterMaintenanceBase>();
                    mMaintenanceList.Add(new HPZ62_Maintenance(this, _biDiStatusObj, mRemoteMgrObj));
                }
                return mMaintenanceList;
            }
            set
            {
                mMaintenanceList = value;
            }
        }

        protected override int GetInkNr()
        {
            // Eight cartridges, matching indices 1 to 8 in GetColorOfCartridge.
            return 8;
        }

        protected override InkColorEnum GetColorOfCartridge(int idx)
        {
            // Indices are 1-based; anything outside 1 to 8 returns Unknown.
            InkColorEnum retVal = InkColorEnum.Unknown;
            switch(idx)
            {
                case 1:
                    retVal = InkColorEnum.Yellow;
                    break;
                case 2:
                    retVal = InkColorEnum.LightMagenta;
                    break;
                case 3:
                    retVal = InkColorEnum.LightLightCyan;
                    break;
                case 4:
                    retVal = InkColorEnum.Gray;
                    break;
                case 5:
                    retVal = InkColorEnum.Magenta;
                    break;
                case 6:
                    retVal = InkColorEnum.LightLightMagenta;
                    break;
                case 7:
                    retVal = InkColorEnum.LightCyan;
                    break;
                case 8:
                    retVal = InkColorEnum.LightGray;
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Maps colours to ink bits 0 to 7; LightGray, the ink of cartridge 8, gets bit 7. Any
        /// other colour returns -1.
        /// </summary>
        protected override Int32 GetBitValOfColor(InkColorEnum col)
        {
            // Bits do not follow cartridge order: cartridge 2, LightMagenta, gets bit 2 but
            // cartridge 5, Magenta, gets bit 1, so this table and GetColorOfCartridge must be
            // changed together.
            Int32 retVal = -1;
            switch (col)
            {
                case InkColorEnum.LightGray:
                    retVal = 7;
                    break;
                case InkColorEnum.LightLightMagenta:
                    retVal = 3;
                    break;
                case InkColorEnum.Yellow:
                    retVal = 0;
                    break;
                case InkColorEnum.LightMagenta:
                    retVal = 2;
                    break;
                case InkColorEnum.Magenta:
                    retVal = 1;
                    break;
                case InkColorEnum.LightLightCyan:
                    retVal = 4;
                    break;
                case InkColorEnum.LightCyan:
                    retVal = 5;
                    break;
                case InkColorEnum.Gray:
                    retVal = 6;
                    break;
            }
            return retVal;
        }

        protected override List<InkColorEnum> GetColorsOfPrintHead(int idx)
        {
            // Eight head indices but only four color pairs: heads 1 and 2, 3 and 4, 5 and 6, and 7
            // and 8 each carry the same two inks, so every ink appears on two heads.
            List<InkColorEnum> retVal = new List<InkColorEnum>();
            switch (idx)
            {
                case 1:
                    retVal.Add(InkColorEnum.Yellow);
                    retVal.Add(InkColorEnum.Magenta);
                    break;

                case 2:
                    retVal.Add(InkColorEnum.Yellow);
                    retVal.Add(InkColorEnum.Magenta);
                    break;

                case 3:
                    retVal.Add(InkColorEnum.LightLightMagenta);
                    retVal.Add(InkColorEnum.LightMagenta);
                    break;

                case 4:
                    retVal.Add(InkColorEnum.LightLightMagenta);
                    retVal.Add(InkColorEnum.LightMagenta);
                    break;

                case 5:
                    retVal.Add(InkColorEnum.LightLightCyan);
                    retVal.Add(InkColorEnum.LightCyan);
                    break;

                case 6:
                    retVal.Add(InkColorEnum.LightLightCyan);
                    retVal.Add(InkColorEnum.LightCyan);
                    break;

                case 7:
                    retVal.Add(InkColorEnum.LightGray);
                    retVal.Add(InkColorEnum.Gray);
                    break;

                case 8:
                    retVal.Add(InkColorEnum.LightGray);
                    retVal.Add(InkColorEnum.Gray);
                    break;

                default:
                    // Any index outside 1 to 8, including 0, returns null instead of an empty
                    // list.
                    retVal = null;//we do not have a 9th printhead
                    break;
            }
            return retVal;
        }

        public String ProductCaption
        {
            // Read from ProductInfo; the maintenance action uses it as the message-box caption.
            get { return ProductInfo.ProductCaption; }
        }

        /// <summary>
        /// Updates the HP media database file with the papers defined on the printer,
        /// provided this printer is a HP Z6200 in the printer pool.
        /// </summary>
        /// <returns>0 on success, -1 if the printer is not available</returns>
        public int UpdateHpDBfileWithNewMediaFromPrinterOnActivePrinter()
        {
            // The type test is made on the instance the pool holds for this PrinterID, not on this
            // object; if that lookup gives another type or no printer at all, the result is -1.
            if (PrinterPool.GetPrinter(base.PrinterID) is HPZ6200)
            {
                return UpdateHpDBfileWithNewMediaFromPrinter();
            }

            return -1;
        }

        private int UpdateHpDBfileWithNewMediaFromPrinter()
        {
            // Every connection is scanned, and each TcpIp or IPPR connection that is a
            // PrinterTcpipConnection overwrites the address, so the last such connection wins;
            // with none, an empty address is passed on.
            List<IPrinterConnectionBase> conList = GetConnectionList();
            String ipAddress = String.Empty;

            foreach (IPrinterConnectionBase con in conList)
            {
                if (con.ConnectType == ConnectionType.TcpIp || con.ConnectType == ConnectionType.IPPR)
                {
                    PrinterTcpipConnection ipCon = con as PrinterTcpipConnection;

                    if (ipCon != null)
                    {
                        ipAddress = ipCon.TcpIpAddress;
                    }
                }
            }

            String productCaption = String.Empty;

            // The caption depends on the exact runtime class name; a subclass with any other name
            // gets an empty caption.
            if (this.GetType().Name.Equals("HPZ6200_42"))
            {
                productCaption = "HP Designjet Z6200 42";
            }
            else if (this.GetType().Name.Equals("HPZ6200_60"))
            {
                productCaption = "HP Designjet Z6200 60";
            }

            // The prerequisite attached to this runtime type does the database update, and its
            // return value becomes this method's result.
            return PrerequisiteAttribute.GetPrerequisiteFor<PrinterCapabilitiesPrerequisite>(this.GetType()).UpdateHpDBfileWithNewMediaFromPrinter(ipAddress, productCaption);
        }

        public new class PrinterModelCapabilities : HPZSeriesBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Hides the inherited static container so both models of this series share the one
            /// container that PaperPrintContainer returns.
            /// </summary>
            protected new static PaperPrintmodesContainer s_paperPrintModeList = new PaperPrintmodesContainer();

            protected override PaperPrintmodesContainer PaperPrintContainer
            {
                get { return s_paperPrintModeList; }
            }
        }

        public new class InstanceConfigurationForCaliset : PrinterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// Offers exactly one ink, with value 0, and resets _ink to 0 so that after this call
            /// the stored choice matches the only item; target and property are ignored.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetInks(Object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();
                retVal.Add(new QUARORIOPropertyItem(Resources.hp771PigmentInk, 0));
                _ink = 0;

                return retVal;
            }
        }

		public new class PrintmodeConfigurationForCaliset : HPZSeriesBase.PrintmodeConfigurationForCaliset
		{
            protected ProductionModeEnum _productionMode;
            /// <summary>
            /// The display attribute's SourceName points at GetProductionModes for the choices, and
            /// the value is serialized as PrinterSpecifics/ProductionMode.
            /// </summary>
            [QUARORIOEnumGroup("Settings")]
            [QUARORIODisplay("Production Mode", "Printer Settings", "Preferred production focus.",
                SourceName = "GetProductionModes", Priority = 11,
                ResourceType = typeof(Resources),
                DisplayNameSearchValue = "ProductionMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PreferredProductionFocus")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "ProductionMode")]
            public virtual ProductionModeEnum ProductionMode
            {
                get { return _productionMode; }
                set { _productionMode = value; }
            }

            /// <summary>
            /// Both proof types are switched off for this series regardless of license or
            /// calibration type.
            /// </summary>
            public override bool IsFormProofAvailable()
            {
                return false;
            }

            public override bool IsDotProofAvailable()
            {
                return false;
            }

            public QUARORIOPropertyItemCollection GetProductionModes(Object target, System.Reflection.PropertyInfo property)
            {
                QUARORIOPropertyItemCollection retVal = new QUARORIOPropertyItemCollection();

                retVal.Add(Resources.ProductionMode_Quality, ProductionModeEnum.HighQuality);
                retVal.Add(Resources.ProductionMode_Speed, ProductionModeEnum.HighSpeed);

				// Besides listing the two choices, the call normalizes the stored mode: anything
				// other than HighQuality or Auto becomes HighSpeed, while Auto is kept even though
				// it is not offered in the list.
				if(_productionMode != ProductionModeEnum.HighQuality && _productionMode != ProductionModeEnum.Auto)
					_productionMode = ProductionModeEnum.HighSpeed;

                return retVal;
            }

            public override String RecommendedCaliSetPrefix()
            {
                // Starts from the print-mode description and appends the label of the matching
                // production mode in the dash format, e.g. a HighSpeed setting gives the
                // description followed by the speed label.
                String retVal = GetPrintModeDescription();

                // Calling GetProductionModes here may first change _productionMode to HighSpeed;
                // an Auto setting matches no item, so the description is returned alone.
                foreach (QUARORIOPropertyItem item in GetProductionModes(null, null))
                {
                    if ((ProductionModeEnum)item.ItemValue == _productionMode)
                    {
                        retVal = string.Format(Resources.ValueDashValueFormat, retVal, item.DisplayName);
                    }
                }
                return retVal;
            }
        }       
    }

    /// <summary>
    ///  HPZ6200_42 printer class
    /// </summary>
    [ComVisible(false)]
    [QUARORIOLabel("HP Z6200 42\"", ResourceType = typeof(Resources), SearchValue = "HPZ6200_42")]
    [QUARORIOId("6B63CA8C-4CAF-4589-A487-8BD84C59C24A")]
    [QUARORIOLicense((uint)Licenses.LCS_PRINTER_HPZ6200_42)]
    [QUARORIOImage("HPZ6200_40")]
    public class HPZ6200_42 : HPZ6200
    {
        public HPZ6200_42()
            : base()
        {
        }       
    }

    /// <summary>
    ///  HPZ6200_60 printer class
    /// </summary>
    [ComVisible(false)]
    [QUARORIOLabel("HP Z6200 60\"", ResourceType = typeof(Resources), SearchValue = "HPZ6200_60")]
    [QUARORIOId("A9B6FC26-1926-4d74-B6F2-71B060724073")]
    [QUARORIOLicense((uint)Licenses.LCS_PRINTER_HPZ6200_60)]
    [QUARORIOImage("HPZ6200_60")]
    public class HPZ6200_60 : HPZ6200
    {
        public HPZ6200_60()
            : base()
        {
        }
    }
}
