/*
 * Describes a printer output type for XML serialization under the root element OutputType. It
 * holds an identity and name, flags for the media forms it supports (sheet, roll, horizontal and
 * vertical borderless, copies), and a separate margins object for each form. The flags and margins
 * objects are independent properties: setting a flag does not create its margins object, and the
 * margin reference fields start null, so readers must check for null. The four margin classes are
 * plain serializable holders of doubles, and nothing in these classes checks or converts a value.
 */
using System;
using System.Xml.Serialization;

namespace QUARORIO.CPTypes.Printer
{
    /// <summary>
    /// Serializable marks the fields for binary serialization; XmlSerializer instead uses the
    /// public read-write properties, writing each as an element named after the property.
    /// </summary>
    [Serializable()]
    [XmlRoot("OutputType")]
    public class PrinterTypeSettings : IEntity
    {

        /// <summary>
        /// Starts as Guid.Empty, so an instance that was never assigned or read in has no usable
        /// ID.
        /// </summary>
        private Guid idField = Guid.Empty;

        /// <summary>
        /// Initialized to an empty string, so Name is not null unless a caller or the serializer
        /// sets null.
        /// </summary>
        private String nameField = String.Empty;

        private bool hasSheetField;

        /// <summary>
        /// The margins object references start null; HasSheet, HasRoll and the borderless flags can
        /// be true while the matching margins are still unassigned.
        /// </summary>
        private OutputTypeSheetMargins sheetMarginsField;

        private bool hasRollField;

        private OutputTypeRollMargins rollMarginsField;

        /// <summary>
        /// Horizontal and vertical borderless use separate flags and separate margin types, so a
        /// type can support one direction without the other.
        /// </summary>
        private bool hasHorizontalBorderlessField;

        private OutputTypeHorizontalBorderlessMargins horizontalBorderlessMarginsField;

        private bool hasVerticalBorderlessField;

        private OutputTypeVerticalBorderlessMargins verticalBorderlessMarginsField;

        /// <summary>
        /// HasCopies has no margins object of its own.
        /// </summary>
        private bool hasCopiesField;

        /// <summary>
        /// No initializer, so Unit starts as Guid.Empty, like ID.
        /// </summary>
        private Guid unitField ;

        /// <summary>
        /// Free text that defaults to empty; nothing here parses it as a version number.
        /// </summary>
        private string installationVersion = String.Empty;

        /// <summary>
        /// Set when an instance is constructed, including instances that XmlSerializer creates, so
        /// if the XML lacks InstallationDate the construction time remains.
        /// </summary>
        private DateTime installationDate = DateTime.Now;

        /// <summary>
        /// Starts at the enum's zero value until assigned.
        /// </summary>
        private ActivationStatus activationStatus;

        /// <remarks/>
        public Guid ID
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
            }
        }

        /// <summary>
        /// The output type name used for dynamical margins
        /// </summary>
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        /// <summary>
        /// true, if this output type uses sheets
        /// </summary>
        public bool HasSheet
        {
            get
            {
                return this.hasSheetField;
            }
            set
            {
                this.hasSheetField = value;
            }
        }

        /// <summary>
        /// defines travel margins for sheet output
        /// </summary>
        public OutputTypeSheetMargins SheetMargins
        {
            get
            {
                return this.sheetMarginsField;
            }
            set
            {
                this.sheetMarginsField = value;
            }
        }

        /// <summary>
        /// true, if this output has the capability of rolls
        /// </summary>
        public bool HasRoll
        {
            get
            {
                return this.hasRollField;
            }
            set
            {
                this.hasRollField = value;
            }
        }

        /// <summary>
        /// defines travel margins for rolls
        /// </summary>
        public OutputTypeRollMargins RollMargins
        {
            get
            {
                return this.rollMarginsField;
            }
            set
            {
                this.rollMarginsField = value;
            }
        }

        /// <summary>
        /// true, if this output has the capacility of a horizontal borderless print
        /// </summary>
        public bool HasHorizontalBorderless
        {
            get
            {
                return this.hasHorizontalBorderlessField;
            }
            set
            {
                this.hasHorizontalBorderlessField = value;
            }
        }

        /// <summary>
        /// defines margins for horizontal boderless prints
        /// </summary>
        public OutputTypeHorizontalBorderlessMargins HorizontalBorderlessMargins
        {
            get
            {
                return this.horizontalBorderlessMarginsField;
            }
            set
            {
                this.horizontalBorderlessMarginsField = value;
            }
        }

        /// <summary>
        /// true, if this output has the capacility of a vertical borderless print
        /// </summary>
        public bool HasVerticalBorderless
        {
            get
            {
                return this.hasVerticalBorderlessField;
            }
            set
            {
                this.hasVerticalBorderlessField = value;
            }
        }

        /// <summary>
        /// defines margins for horizontal vertical prints
        /// </summary>
        public OutputTypeVerticalBorderlessMargins VerticalBorderlessMargins
        {
            get
            {
                return this.verticalBorderlessMarginsField;
            }
            set
            {
                this.verticalBorderlessMarginsField = value;
            }
        }

        /// <summary>
        /// true, if this ouput has the possibility to increment colors for a proof print
        /// </summary>
        public bool HasCopies
        {
            get
            {
                return this.hasCopiesField;
            }
            set
            {
                this.hasCopiesField = value;
            }
        }

        /// <summary>
        /// is the output type unit for dynamical margins, has to be Unit itself
        /// </summary>
        public Guid Unit
        {
            get
            {
                return this.unitField;
            }
            set
            {
                this.unitField = value;
            }
        }

        /// <summary>
        /// Version of the installation containing the printerPlugin (e.g. 8.9.8)
        /// </summary>
        public string InstallationVersion
        {
            get { return this.installationVersion; }

            set { this.installationVersion = value; }
        }

        /// <summary>
        /// Time of adding the printerPlugin (e.g. "2015-11-27  15:23:12.3740")
        /// </summary>
        public DateTime InstallationDate
        {
            get
            {
                return this.installationDate;
            }

            set { this.installationDate = value; }
        }

        /// <summary>
        /// specifies if PrinterType is Activated/Deactivated
        /// </summary>
        public ActivationStatus ActivationStatus
        {
            get
            {
                return this.activationStatus;
            }
            set
            {
                this.activationStatus = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    public class OutputTypeSheetMargins
    {

        /// <summary>
        /// Sheet output limits: the maximum sheet width and height plus a margin on each side. All
        /// start at 0, and no unit conversion happens here.
        /// </summary>
        private double sheetMaxWidthField;

        private double sheetMaxHeightField;

        private double sheetMarginLeftField;

        private double sheetMarginRightField;

        private double sheetMarginTopField;

        private double sheetMarginBottomField;

        /// <remarks/>
        public double SheetMaxWidth
        {
            get
            {
                return this.sheetMaxWidthField;
            }
            set
            {
                this.sheetMaxWidthField = value;
            }
        }

        /// <remarks/>
        public double SheetMaxHeight
        {
            get
            {
                return this.sheetMaxHeightField;
            }
            set
            {
                this.sheetMaxHeightField = value;
            }
        }

        /// <remarks/>
        public double SheetMarginLeft
        {
            get
            {
                return this.sheetMarginLeftField;
            }
            set
            {
                this.sheetMarginLeftField = value;
            }
        }

        /// <remarks/>
        public double SheetMarginRight
        {
            get
            {
                return this.sheetMarginRightField;
            }
            set
            {
                this.sheetMarginRightField = value;
            }
        }

        /// <remarks/>
        public double SheetMarginTop
        {
            get
            {
                return this.sheetMarginTopField;
            }
            set
            {
                this.sheetMarginTopField = value;
            }
        }

        /// <remarks/>
        public double SheetMarginBottom
        {
            get
            {
                return this.sheetMarginBottomField;
            }
            set
            {
                this.sheetMarginBottomField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    public class OutputTypeRollMargins
    {

        /// <summary>
        /// Same shape as the sheet margins, except that a default height replaces the maximum
        /// height; all values start at 0.
        /// </summary>
        private double rollMaxWidthField;

        private double rollDefaultHeightField;

        private double rollMarginLeftField;

        private double rollMarginRightField;

        private double rollMarginTopField;

        private double rollMarginBottomField;

        /// <remarks/>
        public double RollMaxWidth
        {
            get
            {
                return this.rollMaxWidthField;
            }
            set
            {
                this.rollMaxWidthField = value;
            }
        }

        /// <remarks/>
        public double RollDefaultHeight
        {
            get
            {
                return this.rollDefaultHeightField;
            }
            set
            {
                this.rollDefaultHeightField = value;
            }
        }

        /// <remarks/>
        public double RollMarginLeft
        {
            get
            {
                return this.rollMarginLeftField;
            }
            set
            {
                this.rollMarginLeftField = value;
            }
        }

        /// <remarks/>
        public double RollMarginRight
        {
            get
            {
                return this.rollMarginRightField;
            }
            set
            {
                this.rollMarginRightField = value;
            }
        }

        /// <remarks/>
        public double RollMarginTop
        {
            get
            {
                return this.rollMarginTopField;
            }
            set
            {
                this.rollMarginTopField = value;
            }
        }

        /// <remarks/>
        public double RollMarginBottom
        {
            get
            {
                return this.rollMarginBottomField;
            }
            set
            {
                this.rollMarginBottomField = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    public class OutputTypeHorizontalBorderlessMargins
    {

        /// <summary>
        /// Left and right borderless margins plus a minimum and maximum. All four values are stored
        /// as given; left and right are not checked against min and max.
        /// </summary>
        private double borderlessMarginLeftField;

        private double borderlessMarginRightField;

        /// <summary>
        /// Defaults to -3 while the maximum defaults to 0, so a fresh instance describes a range
        /// from -3 to 0, with its default left and right of 0 at the upper end.
        /// </summary>
        private double borderlessMarginMin = -3;

        private double borderlessMarginMax;

        /// <remarks/>
        public double BorderlessMarginLeft
        {
            get
            {
                return this.borderlessMarginLeftField;
            }
            set
            {
                this.borderlessMarginLeftField = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginRight
        {
            get
            {
                return this.borderlessMarginRightField;
            }
            set
            {
                this.borderlessMarginRightField = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginMin
        {
            get
            {
                return this.borderlessMarginMin;
            }
            // The setter accepts any value, so min can be set above max; nothing here reorders
            // them.
            set
            {
                this.borderlessMarginMin = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginMax
        {
            get
            {
                return this.borderlessMarginMax;
            }
            set
            {
                this.borderlessMarginMax = value;
            }
        }
    }

    /// <remarks/>
    [Serializable()]
    public class OutputTypeVerticalBorderlessMargins
    {

        /// <summary>
        /// Vertical counterpart of the horizontal class, with top and bottom margins and the same
        /// -3 and 0 range defaults; its values are likewise stored unchecked.
        /// </summary>
        private double borderlessMarginTopField;

        private double borderlessMarginBottomField;

        private double borderlessMarginMin = -3;

        private double borderlessMarginMax;

        /// <remarks/>
        public double BorderlessMarginTop
        {
            get
            {
                return this.borderlessMarginTopField;
            }
            set
            {
                this.borderlessMarginTopField = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginMin
        {
            get
            {
                return this.borderlessMarginMin;
            }
            set
            {
                this.borderlessMarginMin = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginBottom
        {
            get
            {
                return this.borderlessMarginBottomField;
            }
            set
            {
                this.borderlessMarginBottomField = value;
            }
        }

        /// <remarks/>
        public double BorderlessMarginMax
        {
            get
            {
                return this.borderlessMarginMax;
            }
            set
            {
                this.borderlessMarginMax = value;
            }
        }


    }
}
