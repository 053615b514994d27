/*
 * Presents a chosen subset of a printer's media and job settings as attributed properties for a
 * workflow UI, where the attributes give labels, categories, priorities and enum groups. The
 * constructor takes the two shared objects, seeds the four margins from the printer type's roll or
 * sheet defaults plus the media's dynamic offsets, and subscribes to the media's MarginsChanged
 * event. From then on, each MarginsChanged runs ResetToDefaultMargins, which rebuilds the margins
 * from whichever default set matches the current paper size. Dispose is the last call in the
 * lifecycle and detaches that handler.
 */
using System;
using System.Reflection;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Printer;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// Only WfUseFixedLength, WfFixedLength and WfUseLoadedPaperSize are serialized by this class.
    /// Margins live in local fields. Borderless, paper size and orientation write straight through
    /// to the shared job settings and media.
    /// </summary>
    [QUARORIOXmlSerializable("WfPrinterSpecifics", HideClassTypeName = true)]
    public class PrinterWfUiFrontend : IDisposable
    {
        /// <summary>
        /// Shared media configuration that is not owned here. It supplies paper size, orientation,
        /// the list sources, the margin defaults, the dynamic offsets and the MarginsChanged event.
        /// The constructor uses it without a null check, so a null media throws at the event
        /// subscription.
        /// </summary>
        PrinterBase.IMediaConfiguration _media;
        /// <summary>
        /// Backing store for both borderless pairs. JobSettings is used with a where T: class
        /// constraint, so it is a reference type and writes here reach every holder of the same
        /// object. A null value fails only when a borderless property is read or written.
        /// </summary>
        PrinterBase.JobSettings _jobSettings;

        /// <summary>
        /// Margins are kept as plain doubles in the units of PrinterTypeSettings. Any
        /// MarginsChanged event overwrites all four.
        /// </summary>
        double _wfLeftMargin;
        double _wfRightMargin;
        double _wfTopMargin;
        double _wfBottomMargin;

        /// <summary>
        /// Starts at 0, and nothing ties it to _useFixedLength. The setter rounds the value but
        /// accepts negatives and zero.
        /// </summary>
        double _fixedLength;

        /// <summary>
        /// Defaults to false, so a fixed length has no effect until it is switched on here or by
        /// deserialization.
        /// </summary>
        bool _useFixedLength;
        /// <summary>
        /// Loaded paper size is on unless the XML or UI turns it off.
        /// </summary>
        bool _useLoadedPaperSize = true;

        // Exposes only those properties, which are required for workflow UI
        public PrinterWfUiFrontend(PrinterBase.IMediaConfiguration media, PrinterBase.JobSettings jobSettings)
        {
            // Only the references are kept. The setters below therefore change the caller's
            // objects, not copies.
            _media = media;
            _jobSettings = jobSettings;

            // This subscription keeps the instance reachable from the media, so Dispose must be
            // called to remove it.
            _media.MarginsChanged += _media_MarginsChanged;

            // The settings are read once here. When they are null, both branches are skipped and
            // only the offsets are applied.
            QUARORIO.CPTypes.Printer.PrinterTypeSettings printerTypeSettings = media.PrinterTypeSettings;

            // Roll margins win when the printer type has both roll and sheet. Here the choice
            // follows printer capability, while ResetToDefaultMargins follows the current paper
            // size. With neither, margins start at 0 before the offsets are added.
            if (printerTypeSettings != null && printerTypeSettings.HasRoll && printerTypeSettings.RollMargins != null)
            {
                // For example, roll margins of 5, 5, 0 and 0 with offsets of 1, 1, 0 and 0 give 6,
                // 6, 0 and 0.
                _wfLeftMargin = printerTypeSettings.RollMargins.RollMarginLeft;
                _wfRightMargin = printerTypeSettings.RollMargins.RollMarginRight;
                _wfTopMargin = printerTypeSettings.RollMargins.RollMarginTop;
                _wfBottomMargin = printerTypeSettings.RollMargins.RollMarginBottom;
            }
            else if (printerTypeSettings != null && printerTypeSettings.HasSheet && printerTypeSettings.SheetMargins != null)
            {
                // This branch runs only when the type has no roll or its RollMargins is null.
                _wfLeftMargin = printerTypeSettings.SheetMargins.SheetMarginLeft;
                _wfRightMargin = printerTypeSettings.SheetMargins.SheetMarginRight;
                _wfTopMargin = printerTypeSettings.SheetMargins.SheetMarginTop;
                _wfBottomMargin = printerTypeSettings.SheetMargins.SheetMarginBottom;
            }

            // The fields are written directly, so these sums are not rounded. For example, 3.0 +
            // 0.456 stays 3.456 until a setter is used.
            _wfLeftMargin += _media.DynamicalMarginOffset.OffsetLeft;
            // The offsets are added whichever branch ran. DynamicalMarginOffset is used without a
            // null check.
            _wfRightMargin += _media.DynamicalMarginOffset.OffsetRight;
            _wfTopMargin += _media.DynamicalMarginOffset.OffsetTop;
            _wfBottomMargin += _media.DynamicalMarginOffset.OffsetBottom;
        }

        /// <summary>
        /// Left, Right, Top and Bottom carry priorities 4, 3, 2 and 1, and all four share the
        /// WfMargins enum group.
        /// </summary>
        [QUARORIODisplay("Left", "Margins (Unprintable Area)", "Left margin.",
            UpdatePropertyName = "WfLeftMargin", Priority = 4,
                   ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
                   DisplayNameSearchValue = "Left", CategoryNameSearchValue = "MarginsUnprintableArea",
                   DisplayDescriptionSearchValue = "LeftMargin")]
        [QUARORIOEnumGroup("WfMargins")]
        public double WfLeftMargin
        {
            get
            {
                return _wfLeftMargin;
            }
            // Math.Round with no mode rounds halves to even. For example, 0.125 becomes 0.12, not
            // 0.13.
            set
            {
                // Rounded to two decimals, e.g. 3.456 becomes 3.46. The other margin setters and
                // WfFixedLength do the same.
                _wfLeftMargin = Math.Round(value, 2);
            }
        }

        [QUARORIODisplay("Right", "Margins (Unprintable Area)", "Right margin.",
            UpdatePropertyName = "WfRightMargins", Priority = 3, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "Right", CategoryNameSearchValue = "MarginsUnprintableArea",
            DisplayDescriptionSearchValue = "RightMargin")]
        [QUARORIOEnumGroup("WfMargins")]
        public double WfRightMargin
        {
            get
            {
                return _wfRightMargin;
            }
            set
            {
                _wfRightMargin = Math.Round(value, 2);
            }
        }

        [QUARORIODisplay("Top", "Margins (Unprintable Area)", "Top margin.",
            UpdatePropertyName = "WfTopMargins", Priority = 2, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "Top", CategoryNameSearchValue = "MarginsUnprintableArea",
            DisplayDescriptionSearchValue = "TopMargin")]
        [QUARORIOEnumGroup("WfMargins")]
        public double WfTopMargin
        {
            get
            {
                return _wfTopMargin;
            }
            set
            {
                _wfTopMargin = Math.Round(value, 2);
            }
        }

        [QUARORIODisplay("Bottom", "Margins (Unprintable Area)", "Bottom margin.",
            UpdatePropertyName = "WfBottomMargins", Priority = 1, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "Bottom", CategoryNameSearchValue = "MarginsUnprintableArea",
            DisplayDescriptionSearchValue = "BottomMargin")]
        [QUARORIOEnumGroup("WfMargins")]
        public double WfBottomMargin
        {
            get
            {
                return _wfBottomMargin;
            }
            set
            {
                _wfBottomMargin = Math.Round(value, 2);
            }
        }


        /// <summary>
        /// There is no local copy. The getter reflects the job setting at the time of reading,
        /// including changes made through the read-only twin or by other holders.
        /// </summary>
        [QUARORIODisplay("Horizontal Borderless", "Paper", "Horizontal borderless.",
            Priority = 4, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "HorizontalBorderless", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "HorizontalBorderless2")]
        [QUARORIOEnumGroup("WfHorizontalBorderless")]
        public bool WfHorizontalBorderless
        {
            get
            {
                return _jobSettings.HorizontalBorderless;
            }
            set
            {
                _jobSettings.HorizontalBorderless = value;
            }
        }

        /// <summary>
        /// This read-only twin shares the same job setting as WfHorizontalBorderless. Only the enum
        /// group and ReadOnly flag differ, so the UI can show either one.
        /// </summary>
        [QUARORIODisplay("Horizontal Borderless", "Paper", "Horizontal borderless.",
            Priority = 4, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "HorizontalBorderless", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "HorizontalBorderless2"
            , ReadOnly = true
            )]
        [QUARORIOEnumGroup("WfHorizontalBorderlessReadonly")]
        public bool WfHorizontalBorderlessReadonly
        {
            get
            {
                return _jobSettings.HorizontalBorderless;
            }
            set
            {
                _jobSettings.HorizontalBorderless = value;
            }
        }

        [QUARORIODisplay("Vertical Borderless", "Paper", "Vertical borderless.",
           Priority = 3, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
           DisplayNameSearchValue = "VerticalBorderless", CategoryNameSearchValue = "Paper",
           DisplayDescriptionSearchValue = "VerticalBorderless2")]
        [QUARORIOEnumGroup("WfVerticalBorderless")]
        public bool WfVerticalBorderless
        {
            get
            {
                return _jobSettings.VerticalBorderless;
            }
            set
            {
                _jobSettings.VerticalBorderless = value;
            }
        }

        /// <summary>
        /// This is the read-only twin of WfVerticalBorderless and is backed by the same job
        /// setting.
        /// </summary>
        [QUARORIODisplay("Vertical Borderless", "Paper", "Vertical borderless.",
            Priority = 3, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "VerticalBorderless", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "VerticalBorderless2"
            , ReadOnly = true)]
        [QUARORIOEnumGroup("WfVerticalBorderlessReadonly")]
        public bool WfVerticalBorderlessReadonly
        {
            get
            {
                return _jobSettings.VerticalBorderless;
            }
            set
            {
                _jobSettings.VerticalBorderless = value;
            }
        }

        /// <summary>
        /// This property shares the WfRollPaper group with WfFixedLength. Its serialized node name
        /// is given explicitly and does not come from the property name.
        /// </summary>
        [QUARORIODisplay("Use Fixed Length", "Paper", "Use Fixed length of the paper.",
            UpdatePropertyName = "WfUseFixedLength", Priority = 2, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "UseFixedLength", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "UseFixedLengthOfPaper")]
        [QUARORIOEnumGroup("WfRollPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "WfUseFixedLength")]
        public bool WfUseFixedLength
        {
            get
            {
                return _useFixedLength;
            }
            set
            {
                _useFixedLength = value;
            }
        }

        [QUARORIODisplay("Fixed Length", "Paper", "The Fixed length of the paper.",
            UpdatePropertyName = "WfFixedLength", Priority = 2, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "FixedLength", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "FixedLengthOfPaper")]
        [QUARORIOEnumGroup("WfRollPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "WfFixedLength")]
        public double WfFixedLength
        {
            get
            {
                return _fixedLength;
            }
            set
            {
                // For example, 12.345 is stored as a value near 12.35. Whatever the UI sends, the
                // value is stored to two decimals.
                _fixedLength = Math.Round(value, 2);
            }
        }

        
        /// <summary>
        /// This is one of the three serialized properties. Its initial true comes from the field
        /// initializer, so it is the value a deserialized instance keeps when the node is absent.
        /// </summary>
        [QUARORIODisplay("Use Paper Size in Printer", "Paper", "Always use the loaded paper size.",
            UpdatePropertyName = "WfUseLoadedPaperSize", Priority = 6, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "UsePrinterPaperSize", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "UseLoadedPaperSize")]
        [QUARORIOEnumGroup("WfPaper")]
        [QUARORIOXmlSerializeProperty(NodeName = "WfUseLoadedPaperSize")]
        public bool WfUseLoadedPaperSize
        {
            get
            {
                return _useLoadedPaperSize;
            }
            set
            {
                _useLoadedPaperSize = value;
            }
        }

        /// <summary>
        /// SourceName must match the public method GetPaperSize below, which supplies the list of
        /// choices.
        /// </summary>
        [QUARORIODisplay("Size", "Paper", "The size of the media.", SourceName = "GetPaperSize",
            UpdatePropertyName = "WfPaperSize", Priority = 8, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "Size", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "SizeOfMedia")]
        [QUARORIOEnumGroup("WfPaper")]
        public Guid WfPaperSize
        {
            // Setting the size changes the media only. Margins here change only if the media then
            // raises MarginsChanged.
            get
            {
                return _media.PaperSize;
            }
            set
            {
                _media.PaperSize = value;
            }
        }

        /// <summary>
        /// Unlike size, orientation sits in the WfSheetPaper group. Its choices come from
        /// GetPaperOrientations.
        /// </summary>
        [QUARORIODisplay("Orientation", "Paper", "The orientation of the paper.", SourceName = "GetPaperOrientations",
            UpdatePropertyName = "WfPaperOrientation", Priority = 5, ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources),
            DisplayNameSearchValue = "Orientation", CategoryNameSearchValue = "Paper",
            DisplayDescriptionSearchValue = "OrientationOfPaper")]
        [QUARORIOEnumGroup("WfSheetPaper")]
        public PaperOrientation WfPaperOrientation
        {
            get
            {
                return _media.PaperOrientation;
            }
            set
            {
                _media.PaperOrientation = value;
            }
        }

        /// <summary>
        /// The method names GetPaperSize and GetPaperOrientations are referenced by SourceName
        /// strings in the attributes, so renaming them breaks the choice lists.
        /// </summary>
        public QUARORIOPropertyItemCollection GetPaperSize(object target, PropertyInfo property)
        {
            // Target and property are passed to the media unchanged, so the media builds the list.
            return _media.GetPaperSize(target, property);
        }

        public QUARORIOPropertyItemCollection GetPaperOrientations(object target, PropertyInfo property)
        {
            return _media.GetPaperOrientations(target, property);
        }

        /// <summary>
        /// The margin set is picked by the current paper size, not by printer capability. Null
        /// PrinterTypeSettings leaves the margins unchanged.
        /// </summary>
        public void ResetToDefaultMargins()
        {
            // The settings are read fresh on each call, so changes to the printer type after
            // construction are honoured here.
            QUARORIO.CPTypes.Printer.PrinterTypeSettings printerTypeSettings = _media.PrinterTypeSettings;
            if (printerTypeSettings != null)
            {
                // Unlike the constructor, a roll paper size never falls back to sheet margins,
                // even when RollMargins is null.
                bool paperSizeIsRoll = _media.IsPaperSizeRoll();
                if (paperSizeIsRoll && printerTypeSettings.RollMargins != null)
                {
                    // Each default goes through its setter and is rounded before the offset is
                    // added. For example, 3.456 becomes 3.46, then adding 0.004 gives 3.464, which
                    // rounds back to 3.46.
                    WfLeftMargin = printerTypeSettings.RollMargins.RollMarginLeft;
                    WfRightMargin = printerTypeSettings.RollMargins.RollMarginRight;
                    WfTopMargin = printerTypeSettings.RollMargins.RollMarginTop;
                    WfBottomMargin = printerTypeSettings.RollMargins.RollMarginBottom;
                }
                else if (!paperSizeIsRoll && printerTypeSettings.SheetMargins != null){
                    
                    // Non-roll paper sizes take the sheet set, even when the printer type also has
                    // roll margins.
                    WfLeftMargin = printerTypeSettings.SheetMargins.SheetMarginLeft;
                    WfRightMargin = printerTypeSettings.SheetMargins.SheetMarginRight;
                    WfTopMargin = printerTypeSettings.SheetMargins.SheetMarginTop;
                    WfBottomMargin = printerTypeSettings.SheetMargins.SheetMarginBottom;
                }

                // These go through the setters, so each sum is rounded. For example, 3.0 + 0.456
                // gives 3.46.
                WfLeftMargin += _media.DynamicalMarginOffset.OffsetLeft;
                WfRightMargin += _media.DynamicalMarginOffset.OffsetRight;
                WfTopMargin += _media.DynamicalMarginOffset.OffsetTop;
                WfBottomMargin += _media.DynamicalMarginOffset.OffsetBottom;
            }
        }

        /// <summary>
        /// Any margin change on the media replaces the margins the user has edited with the
        /// defaults plus offsets.
        /// </summary>
        void _media_MarginsChanged(object sender, EventArgs e)
        {
            // Sender and event arguments are ignored. Every event from the media resets all four
            // margins.
            ResetToDefaultMargins();
        }

        /// <summary>
        /// Only the event link is removed. The media and job settings are not disposed because they
        /// belong to the caller. After this call, the properties still read and write the shared
        /// objects, but the margins no longer follow MarginsChanged.
        /// </summary>
        public void Dispose()
        {
            _media.MarginsChanged -= _media_MarginsChanged;
        }

    }

}
