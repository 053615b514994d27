/*
 * Keeps a lock-guarded snapshot of a Roland Versa printer's run state, error, ink levels, rotary
 * state and loaded media, filled in by Status_Changed from the status responses carried in its
 * event arguments, and exposes that snapshot through overridden read-only properties. A paper
 * status stores the measured width, height and table height and then calls UpdatePaperSize, which
 * compares the selected paper size with the measured media and writes the difference into the
 * media's dynamical right and bottom margin offsets. The nested classes are Roland variants of the
 * general configuration, print-mode, job-settings and capability types, paired with them by the
 * class attributes. Their members are described to the UI through QUARORIODisplay attributes that
 * name companion methods for option lists, ranges and read-only state. The job settings read and
 * write the first entry of the hardware page settings and keep AutoCut and ReturnToOrigin from
 * both being on.
 */
#region Used assemblies

using System;
using System.Drawing;
using System.Collections.Generic;
using System.Reflection;
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Roland;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.CP.Printer;
using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Roland.CpAction;
using static QUARORIO.CP.Printer.PrinterFactoryUtil;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.PrnShared.Roland.VersaCamm;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.CPTypes.Printer;
using System.Windows.Forms;
using System.Runtime;

#endregion

namespace QUARORIO.Printers.Roland.Versa
{
    using RlJobSettings = QUARORIO.Printers.Roland.Versa.RolandVersa.JobSettings;
    using RlPrintmodeConfigurationForCaliset = QUARORIO.Printers.Roland.Versa.RolandVersa.PrintmodeConfigurationForCaliset;
    using RlInstanceConfigurationForCaliset = QUARORIO.Printers.Roland.Versa.RolandVersa.InstanceConfigurationForCaliset;
    using RlPrinterModelCapabilities = QUARORIO.Printers.Roland.Versa.RolandVersa.PrinterModelCapabilities;

    /// <summary>
    /// Each pair maps a general settings type to the nested Roland class of the same name below;
    /// the Rl aliases at the top of the namespace are what name the nested classes here.
    /// </summary>
    [FactoryProductVariant(typeof(InstanceConfigurationForCaliset), typeof(RlInstanceConfigurationForCaliset)),
     FactoryProductVariant(typeof(PrintmodeConfigurationForCaliset), typeof(RlPrintmodeConfigurationForCaliset)),
     FactoryProductVariant(typeof(JobSettings), typeof(RlJobSettings)),
     FactoryProductVariant(typeof(PrinterModelCapabilities), typeof(RlPrinterModelCapabilities))]
    abstract class RolandVersa : AdapterBase
    {
        /// <summary>
        /// The base constructor runs before this body, so Media must already exist when the
        /// subscription is made.
        /// </summary>
        public RolandVersa()
        {
            Media.PaperSizeChanged += Media_PaperSizeChanged;
        }

        #region Variables

        /// <summary>
        /// The object lock to support synchronization of the critical data against threads
        /// </summary>
        protected object _statusLock = new object();

        /// <summary>
        /// Reported as Offline until the first printer status response is handled in
        /// Status_Changed.
        /// </summary>
        protected PrinterStatusEnum _printStatus = PrinterStatusEnum.Offline;

        /// <summary>
        /// Holds the previous error so Status_Changed can spot a transition and clear the old error
        /// before setting a new one.
        /// </summary>
        protected PrinterErrorStatus _printerError;
        /// <summary>
        /// Width and height are whole millimetres as the printer reports them; zero means no media
        /// has been reported, and the text properties treat it that way.
        /// </summary>
        protected int _printerPaperWidth;
        protected int _printerPaperHeight;
        /// <summary>
        /// Stays -1 until the first paper status response arrives.
        /// </summary>
        protected int _tableHeight = -1;

        /// <summary>
        /// Null until the first ink set status; each update swaps in a freshly built list rather
        /// than editing the current one.
        /// </summary>
        protected List<InkBiDirItem> _inkInfo;
        /// <summary>
        /// Copied from the last printer status response.
        /// </summary>
        protected RotaryUnitState _rotaryStatus;

        #endregion

        #region Properties collections

        /// <summary>
        /// Gets current status of the printer model
        /// </summary>
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                // Reads take the same lock that Status_Changed holds while writing, so a caller
                // never sees a value in the middle of an update.
                lock (_statusLock)
                {
                    return _printStatus;
                }
            }
        }

        /// <summary>
        /// Gets recent printer's error
        /// </summary>
        public override PrinterErrorStatus PrinterError
        {
            get
            {
                lock (_statusLock)
                {
                    return _printerError;
                }
            }
        }

        /// <summary>
        /// Gets current printer's medium in line with printer's status
        /// </summary>
        public override string PrinterMedium
        {
            get
            {
                lock (_statusLock)
                {
                    // Over a spooler connection there is no bidirectional link, so any stored
                    // width is not shown; a width of zero means the printer has not reported
                    // media.
                    if (GetStatus() == BiDirInfoStatus.BiDirIntfDisabled || (_printerPaperWidth == 0))
                    {
                        return Resources.Output_FastArea_MediaNotAvailable;
                    }
                    else
                    {
                        // For a reported width of 1346 the format receives 1346 and the unit "mm".
                        return string.Format(Resources.Output_FastArea_MediaWidth, _printerPaperWidth, "mm");
                    }
                }
            }
        }

        /// <summary>
        /// Gets current printer's medium size in line with printer's status
        /// </summary>
        public override string PrinterMediumSize
        {
            get
            {
                lock (_statusLock)
                {
                    // An empty string rather than a "not available" text is returned when no
                    // length is known or the link is disabled.
                    if ((_printerPaperHeight == 0) || (GetStatus() == BiDirInfoStatus.BiDirIntfDisabled))
                    {
                        return string.Empty;
                    }

                    // The unit and precision depend on length: 2500 gives "2500" mm, 12340 gives
                    // "12.34" m, 45678 gives "45.7" m, and 150500 gives "150" m because the last
                    // branch uses integer division and drops the remainder.
                    if (_printerPaperHeight < 3500)
                    {
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:D}", _printerPaperHeight), "mm");
                    }
                    else if (_printerPaperHeight < 20000)
                    {
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:F2}", ((decimal)_printerPaperHeight / 1000m)), "m");
                    }
                    else if (_printerPaperHeight < 100000)
                    {
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:F1}", ((decimal)_printerPaperHeight / 1000m)), "m");
                    }
                    else
                    {
                        return string.Format(Resources.Output_FastArea_MediaLength, string.Format("{0:D}", _printerPaperHeight / 1000), "m");
                    }
                }
            }
        }

        /// <summary>
        /// The mode is derived only from the connection type: TCP/IP is bidirectional, the spooler
        /// is not, and any other connection, including none at all, is treated as USB.
        /// </summary>
        public override BiDirInfoStatus GetStatus()
        {
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                return BiDirInfoStatus.BiDirIntfDisabled;
            }
            else if (CurrentConnection is PrinterTcpipConnection)
            {
                return BiDirInfoStatus.BiDirIntfEnabled;
            }
            else
            {
                return BiDirInfoStatus.UsbConnectionUsed;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Dispatches on the runtime type of e.Current: a printer status request updates run state,
        /// error and rotary state, an ink set status rebuilds the ink list, and a paper status
        /// updates the media size. The whole handler runs under _statusLock so readers see each
        /// update as one step.
        /// </summary>
        protected void Status_Changed(object sender, QUARORIO.PrnShared.Api.CpAction.ChangedEventArgs<QUARORIO.PrnShared.Api.CpAction.IcpResponse> e)
        {
            lock (_statusLock)
            {
                RlPrinterStatusRequest request = e.Current as RlPrinterStatusRequest;
                if (request != null)
                {
                    int status = request.Status;
                    // These start values are what remains if ConvertStatus leaves either ref
                    // argument untouched.
                    PrinterStatusEnum printStatus = PrinterStatusEnum.Unknown;
                    PrinterErrorStatus errorStatus = PrinterErrorStatus.NoError;

                    // Turns the raw Roland status code into the general run state and error
                    // through the two ref arguments.
                    QUARORIO.PrnShared.Printer.PrinterStatus.ConvertStatus<RlStatusEnum>((RlStatusEnum)status, ref printStatus, ref errorStatus);

                    // Errors are raised and cleared only on a change, so a repeated identical
                    // status does not raise the same error again. Going from error A to error B
                    // clears A's label first and then sets B's.
                    if (_printerError != errorStatus)
                    {
                        string errorDesc = string.Empty;
                        if (_printerError != PrinterErrorStatus.NoError)
                        {
                            errorDesc = QUARORIOLabelAttribute.GetLabelForEnumItem(_printerError);
                            ClearError(ErrorType.PrinterError, errorDesc);
                        }

                        if (errorStatus != PrinterErrorStatus.NoError)
                        {
                            errorDesc = QUARORIOLabelAttribute.GetLabelForEnumItem(errorStatus);
                            SetError(ErrorType.PrinterError, errorDesc);
                        }
                    }

                    // The fields are written only after the comparison above, which needs the
                    // previous error.
                    _printStatus = printStatus;
                    _printerError = errorStatus;
                    _rotaryStatus = request.RotaryStatus;
                }
                else
                {
                    PrinterStatusInkSet inksetStatus = e.Current as PrinterStatusInkSet;
                    // A response with a null ink status list leaves the current ink list as it is.
                    if (inksetStatus != null && inksetStatus.InkSetStatus != null)
                    {
                        // The list is built locally and assigned at the end, so _inkInfo is never
                        // a half-filled list.
                        List<InkBiDirItem> newInkInfo = new List<InkBiDirItem>();

                        foreach (var inkStatus in inksetStatus.InkSetStatus)
                        {
                            var infoItem = new InkBiDirItem();
                            infoItem.Level = inkStatus.Level;
                            infoItem.Color = inkStatus.Color;
                            // Maps each reported ink to a swatch colour and a localized name; inks
                            // with no named System.Drawing colour get explicit ARGB values.
                            switch (infoItem.Color)
                            {
                                case InkColorEnum.LightCyan:
                                    infoItem.InkColor = Color.LightCyan;
                                    infoItem.DisplayName = Resources.InkCol_LightCyan;
                                    break;
                                case InkColorEnum.Cyan:
                                    infoItem.InkColor = Color.Cyan;
                                    infoItem.DisplayName = Resources.InkCol_Cyan;
                                    break;
                                case InkColorEnum.Orange:
                                    infoItem.InkColor = Color.Orange;
                                    infoItem.DisplayName = Resources.InkCol_Orange;
                                    break;
                                case InkColorEnum.Red:
                                    infoItem.InkColor = Color.Red;
                                    infoItem.DisplayName = Resources.InkCol_Red;
                                    break;
                                case InkColorEnum.LightMagenta:
                                    infoItem.InkColor = Color.FromArgb(255, 255, 224, 255);
                                    infoItem.DisplayName = Resources.InkCol_LightMagenta;
                                    break;
                                case InkColorEnum.Magenta:
                                    infoItem.InkColor = Color.Magenta;
                                    infoItem.DisplayName = Resources.InkCol_Magenta;
                                    break;
                                case InkColorEnum.Yellow:
                                    infoItem.InkColor = Color.Yellow;
                                    infoItem.DisplayName = Resources.InkCol_Yellow;
                                    break;
                                case InkColorEnum.LightBlack:
                                    infoItem.InkColor = Color.Gray;
                                    infoItem.DisplayName = Resources.InkCol_LightBlack;
                                    break;
                                case InkColorEnum.Black:
                                    infoItem.InkColor = Color.Black;
                                    infoItem.DisplayName = Resources.InkCol_Black;
                                    break;
                                case InkColorEnum.White:
                                    infoItem.InkColor = Color.White;
                                    infoItem.DisplayName = Resources.InkCol_White;
                                    break;
                                case InkColorEnum.Gloss:
                                    infoItem.InkColor = Color.FromArgb(255, 220, 220, 220);
                                    infoItem.DisplayName = Resources.InkCol_Gloss;
                                    break;
                                case InkColorEnum.MetallicSilver:
                                    infoItem.InkColor = Color.FromArgb(255, 51, 51, 51);
                                    infoItem.DisplayName = Resources.InkCol_MetallicSilver;
                                    break;
                                case InkColorEnum.Primer:
                                    infoItem.InkColor = Color.FromArgb(255, 230, 230, 230);
                                    infoItem.DisplayName = Resources.InkCol_Primer;
                                    break;
                                default:
                                    // Any enum value not listed above is shown with a transparent
                                    // swatch and the literal name "Unknown".
                                    infoItem.InkColor = Color.Transparent;
                                    infoItem.DisplayName = "Unknown";
                                    break;
                            }
                            newInkInfo.Add(infoItem);
                        }

                        _inkInfo = newInkInfo;
                    }
                    else
                    {
                        PrinterStatusPaper paperStatus = e.Current as PrinterStatusPaper;
                        if (paperStatus != null)
                        {
                            // The size-changed event fires only when the width differs, and it
                            // fires while the lock is held and before the new width is stored, so
                            // a handler on this thread that reads the field still sees the old
                            // width.
                            if (_printerPaperWidth != paperStatus.PaperSizeWidth)
                            {
                                double _PrinterPaperWidth = paperStatus.PaperSizeWidth;
                                OnPrinterPaperSizeChanged(new PritnerPaperSizeEventArgs(PrinterID, _PrinterPaperWidth));
                            }

                            _printerPaperWidth = paperStatus.PaperSizeWidth;
                            _printerPaperHeight = paperStatus.PaperSizeHeight;
                            _tableHeight = paperStatus.TableHeight;
                            // UpdatePaperSize locks _statusLock again; Monitor locks can be
                            // re-entered by the thread that holds them, so this does not block.
                            UpdatePaperSize();
                        }
                    }
                }
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Turns the gap between the selected paper size and the measured media into margin
        /// offsets. Roll media set only OffsetRight from the widths; sheet media set OffsetRight
        /// and OffsetBottom, with measured width and height swapped in landscape. Example: selected
        /// roll width 1371 and measured width 1346 give OffsetRight 25; a measured width of 1400
        /// would give -29, which is clamped to 0.
        /// </summary>
        protected override void UpdatePaperSize()
        {
            lock (_statusLock)
            {
                // With no paper pool or no selected paper size there is nothing to compare
                // against, and the existing offsets are left as they are.
                if ((PaperPool == null) || (Media.PaperSize == Guid.Empty))
                {
                    return;
                }

                // A throwaway job settings object built from the printer type, used only to read
                // that type's default roll and sheet margins.
                PrinterJobSettings tmpSettings = PrinterTypePool.CreatePrinterJobSettingsFromType(PrinterTypeID);
                QUARORIO.CPTypes.PaperSettings.PaperSizeSettings paperSize = PaperPool.GetPaperSizeSettings(Media.PaperSize);

                QUARORIO.CPTypes.Printer.PrinterDynamicalMarginOffset dynamicalMarginOffset = Media.DynamicalMarginOffset;
                // Offsets are reset first, so any offset a branch below does not set, such as
                // OffsetBottom for rolls or both offsets when nothing was measured, stays at its
                // reset value.
                dynamicalMarginOffset.Reset();

                double paperWidth = _printerPaperWidth;
                double paperHeight = _printerPaperHeight;

                if (Media.IsPaperSizeRoll())
                {
                    if (paperWidth > 0)
                    {
                        // If the measured width is no larger than the default right roll margin,
                        // no offset is applied.
                        if ((paperWidth - tmpSettings.Media.PrinterTypeSettings.RollMargins.RollMarginRight) > 0)
                        {
                            dynamicalMarginOffset.OffsetRight = paperSize.Width - paperWidth;
                        }
                        else
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                        }

                        if (dynamicalMarginOffset.OffsetRight < 0)
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                            return;
                        }
                    }
                }
                else if (Media.PaperOrientation == QUARORIO.CP.Printer.PaperOrientation.Landscape)
                {
                    // In landscape the printer's measured height runs across the selected paper's
                    // width, so the two measurements swap roles: the measured height is compared
                    // with the paper width to give OffsetBottom, and the measured width is
                    // compared with the paper height to give OffsetRight.
                    paperWidth = _printerPaperHeight;
                    paperHeight = _printerPaperWidth;

                    if (paperWidth > 0)
                    {
                        if ((paperWidth - tmpSettings.Media.PrinterTypeSettings.SheetMargins.SheetMarginBottom) > 0)
                        {
                            dynamicalMarginOffset.OffsetBottom = paperSize.Width - paperWidth;
                        }
                        else
                        {
                            dynamicalMarginOffset.OffsetBottom = 0;
                        }

                        if (dynamicalMarginOffset.OffsetBottom < 0)
                        {
                            dynamicalMarginOffset.OffsetBottom = 0;
                        }
                    }

                    if (paperHeight > 0)
                    {
                        if ((paperHeight - tmpSettings.Media.PrinterTypeSettings.SheetMargins.SheetMarginRight) > 0)
                        {
                            dynamicalMarginOffset.OffsetRight = paperSize.Height - paperHeight;
                        }
                        else
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                        }

                        if (dynamicalMarginOffset.OffsetRight < 0)
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                            return;
                        }
                    }
                }
                else
                {
                    // Portrait sheet: the measured width is compared with the paper width to give
                    // OffsetRight, and the measured height with the paper height to give
                    // OffsetBottom, each clamped at zero.
                    if (paperWidth > 0)
                    {
                        if ((paperWidth - tmpSettings.Media.PrinterTypeSettings.SheetMargins.SheetMarginRight) > 0)
                        {
                            dynamicalMarginOffset.OffsetRight = paperSize.Width - paperWidth;
                        }
                        else
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                        }

                        if (dynamicalMarginOffset.OffsetRight < 0)
                        {
                            dynamicalMarginOffset.OffsetRight = 0;
                        }
                    }

                    if (paperHeight > 0)
                    {
                        if ((paperHeight - tmpSettings.Media.PrinterTypeSettings.SheetMargins.SheetMarginBottom) > 0)
                        {
                            dynamicalMarginOffset.OffsetBottom = paperSize.Height - paperHeight;
                        }
                        else
                        {
                            dynamicalMarginOffset.OffsetBottom = 0;
                        }

                        if (dynamicalMarginOffset.OffsetBottom < 0)
                        {
                            dynamicalMarginOffset.OffsetBottom = 0;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Roland instance configuration; it changes only how the ink set is exposed, stored and
        /// serialized under the XML node "InkSet".
        /// </summary>
        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
            [QUARORIODisplay("Ink Set", "Printer Settings", "The type of the inks.", SourceName = "GetInks", Priority = 4,
                ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "InkSet",
                DisplayDescriptionSearchValue = "TypeOfInk"), QUARORIOEnumGroup("HardwareEx"), QUARORIOXmlSerializeProperty(NodeName = "InkSet")]
            public override int InkSet
            {
                get
                {
                    // A negative stored value reads as 0; for example _ink = -1 returns 0, while
                    // the setter still stores whatever it is given.
                    return _ink < 0 ? 0 : _ink;
                }
                set
                {
                    _ink = value;
                    // Raises the options-changed notification after every assignment, even when
                    // the value is unchanged.
                    OnOptionsChanged();
                }
            }
        }

        /// <summary>
        /// Roland print-mode settings whose properties all read and write RlHwCalisetSettings. They
        /// expect HwCalisetSettings to be a RlCpPrintJobPageCalisetHwSettingsBase; otherwise that
        /// property is null and every access fails.
        /// </summary>
        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
        {
            [QUARORIODisplay("Printing", "Printer Settings", "Printing direction.", Priority = 2,
                SourceName = "GetPrintingDirections", ShortDescSource = "GetPrintingDirectionShortDesc",
                ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "PrintingDirection",
                DisplayDescriptionSearchValue = "UniOrBiDirPrinting"), QUARORIOEnumGroup("Settings")]
            public string BiDirectionActive
            {
                get
                {
                    // Returns the enum member name, so the text lines up with the "OFF"/"ON"
                    // values offered by GetPrintingDirections.
                    return RlHwCalisetSettings.BiDirection.ToString();
                }
                set
                {
                    // Parsing ignores case, so "on" and "ON" both work; a string that names no
                    // BiDirection member makes Enum.Parse throw ArgumentException.
                    RlHwCalisetSettings.BiDirection = (BiDirection)Enum.Parse(typeof(BiDirection), value, true);
                }
            }

            [QUARORIODisplay("Scan Speed", "Printer Settings", "Scan speed.", Priority = 1,
                ShortDescSource = "GetScanSpeedShortDesc", ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings",
                DisplayNameSearchValue = "ScanSpeed", DisplayDescriptionSearchValue = "SpeedInScanDirection"), QUARORIOEnumGroup("Settings")]
            public int ScanSpeed
            {
                get
                {
                    // Reading validates as well, so a speed that no longer suits a changed print
                    // mode is corrected in the stored settings at the moment it is read.
                    ValidateScanSpeedValue();
                    return RlHwCalisetSettings.ScanSpeed;
                }
                set
                {
                    // Validation runs only when the speed really changes, and it may store a
                    // different value than the one assigned.
                    if (RlHwCalisetSettings.ScanSpeed != value)
                    {
                        RlHwCalisetSettings.ScanSpeed = value;
                        ValidateScanSpeedValue();
                    }
                }
            }

            /// <summary>
            /// The 1 to 3 range and step of 1 reach the UI through the methods named in the
            /// attribute; the setter itself stores any value.
            /// </summary>
            [QUARORIODisplay("Overprint", "Printer Settings", "Overprint.", Priority = 3, MinimumValueMethod = "OverprintMin", MaximumValueMethod = "OverprintMax", IncrementValueMethod = "OverprintStep",
                ShortDescSource = "GetOverPrintShortDesc", ResourceType = typeof(Resources), CategoryNameSearchValue = "PrinterSettings", DisplayNameSearchValue = "Overprint",
                DisplayDescriptionSearchValue = "Overprint_Desc"), QUARORIOEnumGroup("Settings")]
            public int Overprint
            {
                get
                {
                    return RlHwCalisetSettings.Overprint;
                }
                set
                {
                    RlHwCalisetSettings.Overprint = value;
                }
            }

            public string OverprintMin()
            {
                return "1";
            }

            /// <summary>
            /// Virtual, unlike the minimum and step, so a derived model can allow a higher
            /// overprint count.
            /// </summary>
            public virtual string OverprintMax()
            {
                return "3";
            }

            public string OverprintStep()
            {
                return "1";
            }

            #region Source Methods

            public string GetScanSpeedShortDesc()
            {
                return ScanSpeed.ToString();
            }

            public string GetOverPrintShortDesc()
            {
                // Produces the localized "N times" text from the current overprint count.
                return string.Format(Resources.Parameter_Ntimes_Format, Overprint);
            }

            public string GetPrintingDirectionShortDesc()
            {
                // Any value other than OFF, compared without regard to case, is shown as
                // bidirectional.
                if (!BiDirectionActive.Equals(QUARORIO.PrnShared.Printer.BiDirection.OFF.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return Resources.Bidir;
                }
                else
                {
                    return Resources.Unidir;
                }
            }

            /// <summary>
            /// The item values "OFF" and "ON" are the strings later handed to the BiDirectionActive
            /// setter.
            /// </summary>
            public QUARORIOPropertyItemCollection GetPrintingDirections(Object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection {
                    new QUARORIOPropertyItem(Resources.Unidirectional, "OFF"),
                    new QUARORIOPropertyItem(Resources.Bidirectional, "ON")
                };
            }

            /// <summary>
            /// When the print mode is a Roland print mode, it may adjust the stored scan speed
            /// through the ref argument; with any other print mode the speed is left as it is.
            /// </summary>
            protected void ValidateScanSpeedValue()
            {
                if (RlHwCalisetSettings.Printmode is RlPrintModeBase)
                {
                    RlPrintModeBase printMode = RlHwCalisetSettings.Printmode as RlPrintModeBase;
                    var scanSpeed = RlHwCalisetSettings.ScanSpeed;
                    printMode.ValidateScanSped(ref scanSpeed);
                    RlHwCalisetSettings.ScanSpeed = scanSpeed;
                }
            }

            #endregion Source Methods

            #region --- Properties ---

            public RlCpPrintJobPageCalisetHwSettingsBase RlHwCalisetSettings
            {
                get
                {
                    // Null when the hardware settings are not of the Roland type.
                    return HwCalisetSettings as RlCpPrintJobPageCalisetHwSettingsBase;
                }
            }

            protected RlInstanceConfigurationForCaliset InstanceConfiguration
            {
                get
                {
                    // Null when the environment's instance configuration is not the Roland
                    // variant.
                    return Environment.InstanceConfiguration as RlInstanceConfigurationForCaliset;
                }
            }

            #endregion --- Properties ---
        }

        /// <summary>
        /// Roland job settings. Most properties use HwJobSettings.HwPageSettings[0]: getters fall
        /// back to the ee defaults when that entry is not a Roland page setting, while setters cast
        /// it directly and so require it to be one.
        /// </summary>
        public class JobSettings : AdapterBase.JobSettings
        {
            /// <summary>
            /// Kept only in this object and never written to the hardware page settings; it drives
            /// the inactive checkbox on CleanInterval.
            /// </summary>
            private bool _cleanIntervalActive;
            /// <summary>
            /// Getters read this instance when the first page setting is not a Roland type.
            /// </summary>
            protected RlCpPrintJobPageHwSettings ee = new RlCpPrintJobPageHwSettings();

            public JobSettings()
                : base()
            {
                // Sets the stored default path; the PaperPath getter ignores it and works the path
                // out from the media.
                _paperPath = PaperPath.Roll;
            }

            #region Global Job Settings

            [QUARORIODisplay("Paper Path", "Paper", "The path of the media on the printer.", SourceName = "GetPaperPathes", Priority = 9,
                ResourceType = typeof(QUARORIO.CPTypes.Properties.Resources), DisplayNameSearchValue = "PaperPath", CategoryNameSearchValue = "Paper", DisplayDescriptionSearchValue = "PathOfMedia"), QUARORIOEnumGroup("Processing"), QUARORIOXmlSerializeProperty(NodeName = "PaperPath")]
            public override PaperPath PaperPath
            {
                // MANUALSIZE only when a paper size is selected, it is not a roll, and the pool
                // has a non-empty name for it; every other case reports Roll. The value given to
                // the setter is never read back here.
                get
                {
                    return (Media.PaperSize != Guid.Empty)
                        && (!Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize)) && (!string.IsNullOrEmpty(Environment.PaperPool.GetPaperSizeName(Media.PaperSize))) ? PaperPath.MANUALSIZE : PaperPath.Roll;
                }
                set
                {
                    _paperPath = value;
                }
            }

            /// <summary>
            /// Offers only the paths the getter can return: both when no paper size is selected,
            /// Roll alone for roll or unnamed sizes, and Manual alone for named sheet sizes.
            /// </summary>
            public override QUARORIOPropertyItemCollection GetPaperPathes(Object target, PropertyInfo property)
            {
                QUARORIOPropertyItemCollection paperPathes = new QUARORIOPropertyItemCollection();
                if (Media.PaperSize == Guid.Empty)
                {
                    paperPathes.Add(Resources.PaperPath_Roll, QUARORIO.CP.Printer.PaperPath.Roll);
                    paperPathes.Add(Resources.PaperPath_Manual, QUARORIO.CP.Printer.PaperPath.MANUALSIZE);
                }
                else if (Environment.PaperPool.IsPaperSizeRoll(Media.PaperSize) || string.IsNullOrEmpty(Environment.PaperPool.GetPaperSizeName(Media.PaperSize)))
                {
                    paperPathes.Add(Resources.PaperPath_Roll, QUARORIO.CP.Printer.PaperPath.Roll);
                }
                else
                {
                    paperPathes.Add(Resources.PaperPath_Manual, QUARORIO.CP.Printer.PaperPath.MANUALSIZE);
                }

                return paperPathes;
            }

            [QUARORIODisplay("Automatic Cut", "Advanced", "Enables the printer to cut the paper automatically after printing.", Priority = 11,
                ResourceType = typeof(Resources), ReadOnlySource = "GetAutoCutReadOnlyFlag", DisplayNameSearchValue = "AutomaticCut", CategoryNameSearchValue = "Advanced",
                DisplayDescriptionSearchValue = "EnablesPrinterToCutPaper"), QUARORIOEnumGroup("Processing")]
            public virtual bool AutoCut
            {
                // Reading has a side effect: if AutoCut and ReturnToOrigin are both set in the
                // page settings, AutoCut is cleared before it is returned. When the first page
                // setting is not a Roland type, true is returned.
                get
                {
                    if ((HwJobSettings.HwPageSettings[0]) is RlCpPrintJobPageHwSettingsBase)
                    {
                        if ((HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).AutoCut && ReturnToOrigin)
                        {
                            (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).AutoCut = false;
                        }
                        return (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).AutoCut;
                    }
                    else
                        return true;
                }
                set
                {
                    // Turning AutoCut on first turns ReturnToOrigin off. That nested setter gets
                    // false and so does not call back into AutoCut, and the two flags never end up
                    // both true.
                    if (value && ReturnToOrigin)
                    {
                        ReturnToOrigin = false;
                    }
                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).AutoCut = value;
                }
            }

            [QUARORIODisplay("Return to origin", "Advanced", "Print Images on top of Each Other", Priority = 10,
                ResourceType = typeof(Resources), UpdatePropertyName = "AutoCut", CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSettings_Property_ReturnToOrigin",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_Description_ReturnToOrigin"), QUARORIOEnumGroup("Processing")]
            public bool ReturnToOrigin
            {
                get
                {
                    return (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettingsBase) ?
                        (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).ReturnToOrigin :
                        ee.ReturnToOrigin;
                }
                set
                {
                    // Turning ReturnToOrigin on clears AutoCut before this flag is stored, so the
                    // AutoCut getter sees ReturnToOrigin still off and its own clearing step does
                    // not run.
                    if (value && AutoCut)
                    {
                        AutoCut = false;
                    }

                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).ReturnToOrigin = value;
                }
            }

            [QUARORIODisplay("Clean while printing", "AdvancedSettings", "Clean print heads during printing", Priority = 9,
                UpdatePropertyName = "CleanLevel", ResourceType = typeof(Resources), CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSettings_CleanWhilePrinting",
                DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanWhilePrinting_Description"), QUARORIOEnumGroup("Processing")]
            public bool CleanWhilePrinting
            {
                // Its value also decides whether the cleaning interval and level are editable,
                // through IsCleaningInactive.
                get
                {
                    return (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettingsBase) ?
                        (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).UseCleanWhilePrinting :
                        ee.UseCleanWhilePrinting;
                }
                set
                {
                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).UseCleanWhilePrinting = value;
                }
            }

            [QUARORIODisplay("Cleaning interval", "AdvancedSettings", "Cleaning interval during printing", Priority = 8,
                UpdatePropertyName = "CleanLevel", ReadOnlySource = "IsCleaningInactive", ResourceType = typeof(Resources), ShowCheckBoxInactiveProperty = true,
                InactivePropertyTextSearchValue = "PrinterDefaultSettings",
                CheckBoxInactivePropertyCheckedPropertyName = "CleanIntervalActive", MinimumValueMethod = "CleanIntervalMin", MaximumValueMethod = "CleanIntervalMax", CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_CleanInterval", DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanInterval_Description"), QUARORIOEnumGroup("Processing")]
            public int CleanInterval
            {
                // The 1 to 1000 range reaches the UI through CleanIntervalMin and
                // CleanIntervalMax; the setter stores any value unchecked.
                get
                {
                    return (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettingsBase) ?
                        (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).CleanInterval :
                        ee.CleanInterval;
                }
                set
                {
                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).CleanInterval = value;
                }
            }

            /// <summary>
            /// Bound as the checked state of the inactive checkbox that the CleanInterval attribute
            /// names.
            /// </summary>
            [QUARORIOEnumGroup("Processing")]
            public bool CleanIntervalActive
            {
                get
                {
                    return _cleanIntervalActive;
                }
                set
                {
                    _cleanIntervalActive = value;
                }
            }

            public string CleanIntervalMin()
            {
                return "1";
            }

            public string CleanIntervalMax()
            {
                return "1000";
            }

            [QUARORIODisplay("Cleaning level", "AdvancedSettings", "Clean print heads during printing", Priority = 7,
                SourceName = "GetCleaningLevels", ReadOnlySource = "IsCleaningInactive", ResourceType = typeof(Resources), CategoryNameSearchValue = "Advanced",
                DisplayNameSearchValue = "PrinterAdvancedSettings_CleanLevel", DisplayDescriptionSearchValue = "PrinterAdvancedSettings_CleanLevel_Description"), QUARORIOEnumGroup("Processing")]
            public int CleanLevel
            {
                // Holds one of the values 0 to 3 listed by GetCleaningLevels.
                get
                {
                    return (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettingsBase) ?
                        (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).CleanLevel :
                        ee.CleanLevel;
                }
                set
                {
                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).CleanLevel = value;
                }
            }

            [QUARORIODisplay("Page Space", "AdvancedSettings", "Amount of spacing between continous pages (in milimeters).", Priority = 6,
                ResourceType = typeof(Resources), MinimumValueMethod = "SpaceMin", MaximumValueMethod = "SpaceMax", IncrementValueMethod = "SpaceStep",
                CategoryNameSearchValue = "Advanced", DisplayNameSearchValue = "PrinterAdvancedSetting_PaperFeedAmount", DisplayDescriptionSearchValue = "PrinterAdvancedSetting_PaperFeedAmount_Desc"),
                QUARORIOEnumGroup("Processing")]
            public virtual int Space
            {
                get
                {
                    return (HwJobSettings.HwPageSettings[0] is RlCpPrintJobPageHwSettingsBase) ?
                        (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).SpaceAmount :
                        ee.SpaceAmount;
                }
                set
                {
                    // Integer division makes this round to the nearest multiple of 10, with .5
                    // going up for positive values: 14 gives 10, 15 gives 20 and 195 gives 200.
                    // Because division truncates toward zero, -6 gives 0 and -16 gives -10.
                    int space = ((value + 5) / 10) * 10;

                    (HwJobSettings.HwPageSettings[0] as RlCpPrintJobPageHwSettingsBase).SpaceAmount = space;
                }
            }

            #endregion Global Job Settings

            #region Source Methods && Read Only

            /// <summary>
            /// AutoCut is shown read-only while ReturnToOrigin is on, matching the rule the setters
            /// enforce.
            /// </summary>
            public bool GetAutoCutReadOnlyFlag(object target, PropertyInfo property)
            {
                return ReturnToOrigin;
            }

            /// <summary>
            /// The cleaning interval and level are read-only whenever cleaning during printing is
            /// off.
            /// </summary>
            public bool IsCleaningInactive(object target, PropertyInfo property)
            {
                return !CleanWhilePrinting;
            }

            /// <summary>
            /// The 0 to 200 range in steps of 10 matches the rounding in the Space setter.
            /// </summary>
            public string SpaceMin()
            {
                return "0";
            }

            public string SpaceMax()
            {
                return "200";
            }

            public string SpaceStep()
            {
                return "10";
            }

            /// <summary>
            /// Item values 0 to 3 run from wiping up to power cleaning and are what CleanLevel
            /// stores.
            /// </summary>
            public QUARORIOPropertyItemCollection GetCleaningLevels(Object target, PropertyInfo property)
            {
                return new QUARORIOPropertyItemCollection {
                    new QUARORIOPropertyItem(Resources.PrinterSettings_CleaningByWiping,0),
                    new QUARORIOPropertyItem(Resources.PrinterSettings_QuickCleaning,1),
                    new QUARORIOPropertyItem(Resources.PrinterSettings_NormalCleaning,2),
                    new QUARORIOPropertyItem(Resources.PrinterSettings_PowerCleaning,3),
                };
            }

            #endregion Source Methods && Read Only
        }

        /// <summary>
        /// Roland capabilities; the only change is that advanced paper handling is always reported
        /// as supported.
        /// </summary>
        public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
        {
            public override bool IsAdvancedPaperSupported()
            {
                return true;
            }
        }
        
    }
}
