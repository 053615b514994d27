/*
 * Describes the HP Z6100 printer family to the program's printer framework. The abstract HPZ6100
 * class builds on HPZSeriesBase. It declares an eight-channel ink layout: a cartridge index maps
 * to a color, a color maps to a bit value, and a printhead index maps to the two colors it
 * carries. Its class attributes pair each base nested configuration type with the nested type
 * declared here. The capabilities, instance and printmode configurations of the family are
 * therefore supplied by these nested classes. Two concrete width variants differ only in their
 * attributes. HPZ_PaperPrintMode is a separate holder that ties a paper Guid and identifiers to a
 * list of print modes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Printer;
using BasicTools;
using QUARORIO.Tools.XML;
using CP = QUARORIO.CP.Printer.PrinterBase;
using HPZRes = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.Printers
{
    /// <summary>
    /// Device class for HPZ6100 family
    /// </summary>
    /// 
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(PrintmodeConfigurationForCaliset))]
    public abstract class HPZ6100 : HPZSeriesBase
    {
        #region methods
        /// <summary>
        /// Protected because the class is abstract; only the concrete width variants below create
        /// instances.
        /// </summary>
        protected HPZ6100() { }
        #endregion

        #region Printer specific methods

        /// <summary>
        /// returns number of ink channels
        /// </summary>
        /// <returns>Number of ink channels</returns>
        protected override int GetInkNr()
        {
            // Eight channels, matching the indices 1 to 8 handled by GetColorOfCartridge and
            // GetColorsOfPrintHead.
            return 8;
        }

        /// <summary>
        /// returns color of cartridges
        /// </summary>
        /// <returns>Color of cartridges.</returns>
        protected override InkColorEnum GetColorOfCartridge(int idx)
        {
            // Cartridge indices are 1-based. Index 0 or anything above 8 falls through to the
            // default and stays NotUsed.
            var result = InkColorEnum.NotUsed;
            switch (idx)
            {
                case 1:
                    result = InkColorEnum.Black;
                    break;
                case 2:
                    result = InkColorEnum.LightBlack;
                    break;
                case 3:
                    result = InkColorEnum.Gray;
                    break;
                case 4:
                    result = InkColorEnum.Yellow;
                    break;
                case 5:
                    result = InkColorEnum.Magenta;
                    break;
                case 6:
                    result = InkColorEnum.LightCyan;
                    break;
                case 7:
                    result = InkColorEnum.LightMagenta;
                    break;
                case 8:
                    result = InkColorEnum.Cyan;
                    break;
                default:
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns bit value of specific color
        /// </summary>
        /// <param name="col">Color of specified cartidge type.</param>
        /// <returns>Bit value of specific color</returns>
        protected override int GetBitValOfColor(InkColorEnum col)
        {
            // Colors not listed here yield -1. The eight colors that GetColorOfCartridge can
            // return get distinct values from 0 to 7. For example, cartridge 8 resolves to Cyan,
            // which maps to 0x07.
            int result = -1;
            switch (col)
            {
                case InkColorEnum.Cyan:
                    result = 0x07;
                    break;
                case InkColorEnum.LightCyan:
                    result = 0x03;
                    break;
                case InkColorEnum.Black:
                    result = 0x00;
                    break;
                case InkColorEnum.LightBlack:
                    result = 0x02;
                    break;
                case InkColorEnum.Magenta:
                    result = 0x01;
                    break;
                case InkColorEnum.Gray:
                    result = 0x04;
                    break;
                case InkColorEnum.LightMagenta:
                    result = 0x05;
                    break;
                case InkColorEnum.Yellow:
                    result = 0x06;
                    break;
                default:
                    break;
            }
            return result;
        }


        /// <summary>
        /// Returns the list of colors of the specified printheads
        /// </summary>
        /// <param name="idx">The index of the printhead</param>
        /// <returns>The color of the printheads</returns>
        protected override List<QUARORIO.CP.Printer.InkColorEnum> GetColorsOfPrintHead(int idx)
        {
            // Heads come in pairs that carry the same two colors: 1 and 2, 3 and 4, 5 and 6, 7 and
            // 8. As a result, each of the eight cartridge colors appears on exactly two
            // printheads.
            var colors = new List<InkColorEnum>();

            switch (idx)
            {
                case 1:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Black);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Magenta);
                    break;
                case 2:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Black);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Magenta);
                    break;
                case 3:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightCyan);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightBlack);
                    break;
                case 4:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightCyan);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightBlack);
                    break;
                case 5:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Gray);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightMagenta);
                    break;
                case 6:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Gray);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.LightMagenta);
                    break;
                case 7:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Cyan);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Yellow);
                    break;
                case 8:
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Cyan);
                    colors.Add(QUARORIO.CP.Printer.InkColorEnum.Yellow);
                    break;
                default:
                    // Indices outside 1 to 8 return null rather than an empty list, so callers
                    // must check for null before iterating.
                    colors = null;
                    break;
            }
            return colors;
        }

        #endregion
        #region nested classes

        /// <summary>
        /// Model capabilities of printer
        /// </summary>

        public class PrinterModelCapabilities : HPZSeriesBase.PrinterModelCapabilities
        {
            #region methods
            #region internals

            /// <summary>
            /// Get static paper print mode container.
            /// </summary>
            protected override PaperPrintmodesContainer PaperPrintContainer
            {
                // Returns a static container, so every instance of this capabilities class shares
                // one paper print mode list.
                get { return s_paperPrintModeList; }
            }
            #endregion
            #endregion

            #region internal variables
            // Initialize Static paper print mode List
            protected static PaperPrintmodesContainer s_paperPrintModeList = new PaperPrintmodesContainer();

            #endregion
        }

        /// <summary>
        /// Device Instance configuration
        /// </summary>
        public class InstanceConfigurationForCaliset : HPZSeriesBase.InstanceConfigurationForCaliset
        {
            #region methods
            public override QUARORIOPropertyItemCollection GetInks(object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection items = new QUARORIOPropertyItemCollection();
                // Only one ink is offered, with value 0. _ink is forced to 0 so the stored
                // selection always matches that single item, and each call to GetInks resets any
                // earlier value.
                items.Add(new QUARORIOPropertyItem(HPZRes.Hp91PigmentInk, 0));
                _ink = 0;
                return items;
            }
            #endregion
        }

        /// <summary>
        /// Printmode configuration
        /// </summary>
        public class PrintmodeConfigurationForCaliset : HPZSeriesBase.PrintmodeConfigurationForCaliset
        {
            #region methods
            /// <summary>
            /// Set the resolution for HPZ6100
            /// </summary>
            /// <param name="resObj">The resolution object to be set</param>
            public override void SetResolution(ref Resolution resObj)
            {
                // A null reference is left as null; the ref parameter is never replaced with a new
                // object.
                if (resObj == null)
                    return;

                // Unit and resolution are overwritten with a fixed 600 in BasicDpi, whatever
                // values the object held before.
                resObj.Unit = ResUnit.BasicDpi;
                resObj.Res = 600;
            }

            /// <summary>
            /// The SourceName in the display attribute names GetProductionModes as the list
            /// provider for this property. The value is serialized under the PrinterSpecifics node
            /// as ProductionMode.
            /// </summary>
            [QUARORIODisplay("Production Mode", "Printer Settings", "Preferred production focus.", SourceName = "GetProductionModes", Priority = 11, ResourceType = typeof(HPZRes), DisplayNameSearchValue = "ProductionMode", CategoryNameSearchValue = "PrinterSettings", DisplayDescriptionSearchValue = "PreferredProductionFocus")]
            [QUARORIOEnumGroup("Settings")]
            [QUARORIOXmlSerializeProperty(NodePath = "PrinterSpecifics", NodeName = "ProductionMode")]
            public virtual ProductionModeEnum ProductionMode
            {
                get { return _productionMode; }
                set { _productionMode = value; }
            }

            /// <summary>
            /// Override the GetProductionModes method.
            /// </summary>
            /// <param name="target">Object to target</param>
            /// <param name="property">Associated property info</param>
            /// <returns>Returns the list of available quality production values</returns>
            public new QUARORIOPropertyItemCollection GetProductionModes(object target, System.Reflection.PropertyInfo property)
            {
                // Declared with new, so it hides rather than overrides the base method. Only calls
                // made through this type reach it; RecommendedCaliSetPrefix calls it on this, so
                // it gets this version.
                var col = new QUARORIOPropertyItemCollection
                {
                    { HPZRes.ProductionMode_Quality, ProductionModeEnum.HighQuality },
                    { HPZRes.ProductionMode_Speed, ProductionModeEnum.HighSpeed }
                };

                // Calling this method has a side effect on the stored mode. HighQuality and
                // Quality are kept as they are, and any other stored value is rewritten to
                // HighSpeed. So listing the choices can change the current production mode.
                if (_productionMode != ProductionModeEnum.HighQuality &&
                        _productionMode != ProductionModeEnum.Quality)
                {
                    _productionMode = ProductionModeEnum.HighSpeed;
                }

                return col;
            }
            /// <summary>
            /// Retrieves the suffix according to product type("Quality" or "High Speed").
            /// </summary>
            /// <returns>Suffix according to product type("Quality" or "High Speed").</returns>
            public override string RecommendedCaliSetPrefix()
            {
                // Starts from the print mode description and appends the display name of the
                // production mode item that matches the stored mode. GetProductionModes runs once
                // before the loop, so the mode is already normalized when the comparisons run.
                // Example: with HighSpeed stored, the result is the description and the speed
                // display name joined by ValueDashValueFormat. With Quality stored, no listed item
                // matches and the description is returned unchanged.
                string recomended = this.GetPrintModeDescription();
                foreach (QUARORIOPropertyItem item in this.GetProductionModes(null, null))
                {
                    // Each item's ItemValue was added as a ProductionModeEnum, so the cast matches
                    // how the collection was built.
                    if ((ProductionModeEnum)item.ItemValue == _productionMode)
                    {
                        recomended = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ValueDashValueFormat, recomended, item.DisplayName);
                    }
                }
                return recomended;
            }
            #endregion

            #region internal variables
            /// <summary>
            /// Holds the enum's default value until it is set through the property, deserialized,
            /// or normalized by GetProductionModes.
            /// </summary>
            protected ProductionModeEnum _productionMode;
            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Device class for the specific printer type 
    /// </summary>
    [ComVisible(false)]
    [QUARORIOLabel("HP Z6100 42\"", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), SearchValue = "HpZ6100_42")]
    [QUARORIOId("9B41345F-FF9A-4d82-A385-09651E39E3EC")]
    [QUARORIOLicense(2516)]
    [QUARORIOImage("HP_Z6100")]
    public class HPZ6100_42 : HPZ6100
    {
        /// <summary>
        /// All printing behavior is inherited from HPZ6100. The attributes supply the 42-inch
        /// label, the identifier, the license number and the image.
        /// </summary>
        public HPZ6100_42() { ; }
    }

    /// <summary>
    /// Device class for the specific printer type 
    /// </summary>
    [ComVisible(false)]
    [QUARORIOLabel("HP Z6100 60\"", ResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources), SearchValue = "Hpz6100_60")]
    [QUARORIOId("B50C17AF-60E7-4d61-B1DD-C76B5D74A100")]
    [QUARORIOLicense(2517)]
    [QUARORIOImage("HP_Z6100")]
    public class HPZ6100_60 : HPZ6100
    {
        /// <summary>
        /// Same inherited behavior as the 42-inch variant, with its own label, identifier and
        /// license number.
        /// </summary>
        public HPZ6100_60() { ; }
    }

    /// <summary>
    /// Other HP resources
    /// </summary>
    public sealed class HPZ_PaperPrintMode
    {
        #region Constructor
        /// <summary>
        /// Stores the given identifiers and starts with an empty print mode list. ParentID starts
        /// as an empty string, while AllAliasNames and DefaultPrintMode stay null until they are
        /// assigned.
        /// </summary>
        public HPZ_PaperPrintMode(System.Guid paper, string hpID, string quarorioID, bool clonable, string name)
        {
            this._paperID = paper;
            this._hpID = hpID;
            this._quarorioID = quarorioID;
            this._isClonable = clonable;
            this._name = name;
            _printModes = new List<HPZ_PrintMode>();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Add another print mode to the list.
        /// </summary>
        /// <param name="mode">The print mode to be added</param>
        public void AddPrintMode(HPZ_PrintMode mode)
        {
            // Appends in call order, with no check for duplicates or null entries.
            this._printModes.Add(mode);
        }
        #endregion

        #region Properties

        public System.Guid PaperID
        {
            get { return _paperID; }
            set { _paperID = value; }
        }

        public string HPID
        {
            get { return _hpID; }
            set { _hpID = value; }
        }

        /// <summary>
        /// This property exposes the quarorioID passed to the constructor.
        /// </summary>
        public string GMGID
        {
            get { return _quarorioID; }
            set { _quarorioID = value; }
        }

        /// <summary>
        /// Never set by the constructor; it stays empty unless assigned afterwards.
        /// </summary>
        public string ParentID
        {
            get { return _parentID; }
            set { _parentID = value; }
        }

        public bool Clonable
        {
            get { return _isClonable; }
            set { _isClonable = value; }
        }

        /// <summary>
        /// Read-only, so the name can only come from the constructor argument.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public string AllAliasNames
        {
            get;
            set;
        }

        /// <summary>
        /// The setter replaces the whole list. AddPrintMode then appends to the replacement, so
        /// assigning null makes later AddPrintMode calls fail.
        /// </summary>
        public List<HPZ_PrintMode> HPZPrintModes
        {
            get { return _printModes; }
            set { _printModes = value; }
        }

        /// <summary>
        /// Set independently of HPZPrintModes; nothing here checks that the default is one of the
        /// listed modes.
        /// </summary>
        public HPZ_PrintMode DefaultPrintMode
        {
            get;
            set;
        }
        #endregion

        #region Non-public internals
        /// <summary>
        /// Always assigned by the constructor, so the Guid.Empty default is not kept unless it is
        /// passed in.
        /// </summary>
        private System.Guid _paperID;
        private string _hpID = string.Empty;
        private string _quarorioID = string.Empty;
        private bool _isClonable;
        private string _parentID = string.Empty;
        private string _name;
        private List<HPZ_PrintMode> _printModes;
        #endregion
    }
}
