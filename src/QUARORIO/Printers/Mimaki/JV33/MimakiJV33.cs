/*
 * Drives a Mimaki JV-33 printer through the adapter base. On reconnect it starts four status
 * requests, and all their responses arrive in Status_Changed, which turns them into the print
 * status, the error, the ink list and the medium name. Status_Changed writes these values and the
 * public getters read them under _statusLock, so a reader never sees an update half done.
 * GetStatus tells how bidirectional the link is from the type of the current connection. The
 * nested classes are the model-specific variants that the FactoryProductVariant attributes pair
 * with their base types: paper paths, a single ink type and advanced paper support.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.PrnShared.Mimaki.JV33.Api;
using QUARORIO.PrnShared.Mimaki.JV33.CpAction;
using QUARORIO.PrnShared.Printer;
using QUARORIO.Printers.Adapter;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.Geometrics;
using QUARORIO.PrnShared.Mimaki;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.Printers.Mimaki.JV33
{
    /// <summary>
    /// This is the printer object for all Mimaki's JV 33 series printers.
    /// </summary>
    [QUARORIOLabel("Mimaki JV-33")]
    [QUARORIOId("39e1acf2-aef0-41ef-881f-e41b3cc2efda")]
    [QUARORIOLicense(7999u)]
    [QUARORIOImage("Roland_FJ540")]
    [QUARORIOUnderDevelop(true)]
    [FactoryProductVariant(typeof(PrinterBase.PrinterModelCapabilities), typeof(MimakiJV33.PrinterModelCapabilities))]
    [FactoryProductVariant(typeof(PrinterBase.InstanceConfigurationForCaliset), typeof(MimakiJV33.InstanceConfigurationForCaliset))]
    [FactoryProductVariant(typeof(PrinterBase.PrintmodeConfigurationForCaliset), typeof(MimakiJV33.PrintmodeConfigurationForCaliset))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaper), typeof(MimakiJV33AdvancedPaper))]
    [FactoryProductVariant(typeof(QUARORIO.CPTypes.Printer.IAdvancedPaperContainer), typeof(MiCpAdvancedPaper))]
    [FactoryProductVariant(typeof(PrinterBase.JobSettings), typeof(MimakiJV33.JobSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageCalisetHwSettings), typeof(MiCpPrintJobPageCalisetHwSettings))]
    [FactoryProductVariant(typeof(IcpPrintJobPageHwSettings), typeof(MiCpPrintJobPageHwSettings))]
    internal class MimakiJV33 : AdapterBase
    {
        /// <summary>
        /// Set from printer status responses. Ink responses can also set it to InkLow, and that
        /// value stays until the next printer status response overwrites it.
        /// </summary>
        protected PrinterErrorStatus _printerError;
        /// <summary>
        /// Stays null until the first ink response arrives, so GetInks can return null before that.
        /// </summary>
        protected List<InkBiDirItem> _inkInfo;
        /// <summary>
        /// Holds the list from the last GetConnectionList call.
        /// </summary>
        private List<IPrinterConnectionBase> mConList;
        /// <summary>
        /// Guards _printStatus, _printerError, _printerPaperName and _inkInfo between the status
        /// callback and the getters.
        /// </summary>
        protected object _statusLock = new object();
        /// <summary>
        /// Stays empty until a paper response reports a positive width over a non-spooler
        /// connection.
        /// </summary>
        protected string _printerPaperName = string.Empty;
        /// <summary>
        /// Starts as PrinterOff until the first printer status response has been converted.
        /// </summary>
        protected PrinterStatusEnum _printStatus = PrinterStatusEnum.PrinterOff;

        public MimakiJV33()
        {
            // The list is created here so that ReConnectPrinter can check its Count without a null
            // test.
            InfoRequestList = new List<StatusRequestBase>();
        }
        /// <summary>
        /// Gets the print status.
        /// </summary>
        /// <value>The print status.</value>
        public override PrinterStatusEnum PrintStatus
        {
            get
            {
                // The lock pairs with the write in Status_Changed, so the reader sees a value that
                // was fully set there.
                lock (_statusLock)
                {
                    return _printStatus;
                }
            }
        }

        /// <summary>
        /// Gets the printer error.
        /// </summary>
        /// <value>The printer error.</value>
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
        /// Gets the printer medium.
        /// </summary>
        /// <value>The printer medium.</value>
        public override string PrinterMedium
        {
            get
            {
                lock (_statusLock)
                {
                    return _printerPaperName;
                }
            }
        }
        /// <summary>
        /// Gets the inks.
        /// </summary>
        /// <returns>List of inks</returns>
        public override List<InkBiDirItem> GetInks()
        {
            lock (_statusLock)
            {
                // Status_Changed swaps in a new list instead of editing the old one, so a list
                // returned here is not changed by later ink updates from this class.
                return _inkInfo;
            }
        }
        /// <summary>
        /// Establishes a connection to the printer
        /// </summary>
        protected override void ReConnectPrinter()
        {
            // The base reconnect runs first, because the status requests below need the
            // InstalledPrinter it provides.
            base.ReConnectPrinter();
            // The Count check starts the requests only once. Later reconnects reuse the requests
            // already in the list instead of adding duplicates.
            if (InstalledPrinter != null && InfoRequestList.Count == 0)
            {
                // Each request below gets one capability from this object and sends its responses
                // to Status_Changed, which tells them apart by their runtime type.
                ICapStatusRequest statusRequest = InstalledPrinter.GetStatusRequestCapabilities();
                var request = new StatusRequestBase(this, statusRequest.InkStatus, Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);
                request = new StatusRequestBase(this, statusRequest.PrinterStatus, Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);
                request = new StatusRequestBase(this, statusRequest.PaperType, Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);
                request = new StatusRequestBase(this, statusRequest.PrinterInfo, Status_Changed);
                request.StartRequest();
                InfoRequestList.Add(request);
            }
        }
        /// <summary>
        /// Get the status of the printer
        /// </summary>
        /// <returns>Returns the bi-directionality of the printer configuration: usb mode for bidirectional, spooler mode for results readback mode only</returns>
        public override BiDirInfoStatus GetStatus()
        {
            // Spooler-only links can only read results back. USB is fully bidirectional. Any other
            // connection, or none at all (the type test fails on null), counts as offline.
            if (CurrentConnection is PrinterSpoolerConnection)
            {
                return BiDirInfoStatus.ResultsReadback;
            }

            if (CurrentConnection is PrinterUSBConnection)
            {
                return BiDirInfoStatus.BidirectionalMode;
            }

            return BiDirInfoStatus.OfflineMode;
        }       
        protected virtual void Status_Changed(object sender, ChangedEventArgs<IcpResponse> e)
        {
            // One lock covers the whole handler, so a response updates its fields as a unit. Each
            // branch handles one response type and returns.
            lock (_statusLock)
            {
                MiJvPrinterStatusRequest data = e.Current as MiJvPrinterStatusRequest;
                if (data != null)
                {
                    // The raw status number is cast to the JV-33 status enum and converted into a
                    // general status and a fallback error.
                    int status = data.Status;
                    PrinterStatusEnum statusEnum = default(PrinterStatusEnum);
                    PrinterErrorStatus error = PrinterErrorStatus.NoError;

                    QUARORIO.PrnShared.Printer.PrinterStatus.ConvertStatus((QUARORIO.PrnShared.Mimaki.JV33.CpAction.MiStatusEnum)status, ref statusEnum, ref error);

                    _printStatus = statusEnum;
                    // An error reported by the response wins. The converted error is used only
                    // when the response reports NoError.
                    _printerError = data.Error() != PrinterErrorStatus.NoError ? data.Error() : error;
                    return;
                }
                // Model and firmware responses are ignored, so they change none of the fields.
                if (e.Current is PrinterStatusInfo)
                {
                    // This printer doesn't support status requests to determine printer model and firmware version (PrinterInfo) this method exits therefore
                    return;
                }
                PrinterStatusInkSet inkData = e.Current as PrinterStatusInkSet;
                if (inkData != null && inkData.InkSetStatus != null)
                {
                    InkBiDirItem item = null;
                    var inkList = new List<InkBiDirItem>();
                    int totalInk = 0;
                    // A first pass sums all levels, so the low-ink test below fires only when at
                    // least one cartridge reports a positive level. For example, levels 50 and 5
                    // give a total of 55, and the 5 sets InkLow. If all levels are 0, the total is
                    // 0 and nothing is flagged.
                    foreach (IInkStatus status in inkData.InkSetStatus)
                    {
                        totalInk += status.Level;
                    }
                    foreach (IInkStatus status in inkData.InkSetStatus)
                    {
                        // Negative levels are clamped to 0 for display. For example, -1 is shown
                        // as 0.
                        item = new InkBiDirItem { Level = status.Level < 0 ? 0 : status.Level, Color = status.Color };
                        if (totalInk > 0 && item.Level < 8)
                        {
                            _printerError = PrinterErrorStatus.InkLow;
                        }
                        if (item.Level < 0)
                        {
                            _printerError = PrinterErrorStatus.MediaTypeMismatch;
                        }
                        switch (item.Color)
                        {

                            case InkColorEnum.Magenta:
                                item.InkColor = Color.Magenta;
                                item.DisplayName = Resources.InkCol_Magenta;
                                break;
                            case InkColorEnum.MatteBlack:
                                item.InkColor = Color.White;
                                item.DisplayName = Resources.InkCol_White;
                                break;
                            case InkColorEnum.Cyan:
                                item.InkColor = Color.Cyan;
                                item.DisplayName = Resources.InkCol_Cyan;
                                break;
                            case InkColorEnum.Red:
                                item.InkColor = Color.White;
                                item.DisplayName = Resources.InkCol_White;
                                break;
                            case InkColorEnum.Yellow:
                                item.InkColor = Color.Yellow;
                                item.DisplayName = Resources.InkCol_Yellow;
                                break;
                            case InkColorEnum.LightMagenta:
                                item.InkColor = Color.FromArgb(255, 255, 224, 255);
                                item.DisplayName = Resources.InkCol_LightMagenta;
                                break;
                            case InkColorEnum.Black:
                                item.InkColor = Color.Black;
                                item.DisplayName = Resources.InkCol_Black;
                                break;
                            case InkColorEnum.LightCyan:
                                item.InkColor = Color.LightCyan;
                                item.DisplayName = Resources.InkCol_LightCyan;
                                break;
                            case InkColorEnum.Gloss:
                                item.InkColor = Color.Transparent;
                                item.DisplayName = Resources.InkCol_Gloss;
                                break;
                            default:
                                item.InkColor = Color.Black;
                                item.DisplayName = Resources.InkCol_Black;
                                break;
                        }
                        inkList.Add(item);
                    }
                    // The finished list replaces the old one in a single assignment instead of
                    // being changed in place.
                    _inkInfo = inkList;
                    return;
                }

                var paperState = e.Current as PrinterStatusPaper;
                if (paperState != null)
                {
                    // Paper properties are not readable on connections via spooler
                    if (CurrentConnection.ConnectType == ConnectionType.SpoolerOnly)
                    {
                        _printerPaperName = string.Empty;
                        return;
                    }
                    // A width of 0 or less leaves the previous name in place. A width of 610 gives
                    // "610 mm".
                    if (paperState.PaperSizeWidth > 0)
                    {
                        _printerPaperName = $"{paperState.PaperSizeWidth} mm";
                    }
                }
            }
        }

        /// <summary>
        /// Opens the USB connection to the device and initializes the device
        /// </summary>
        /// <param name="initXML">The XML description was comming from the device.</param>
        /// <remarks> The method is important for the Installation of the device</remarks>
        /// <returns>If the connection was successfull the method will return true, otherwise false</returns>
        protected override bool OpenDeviceByUSB(ref string initXML)
        {
            // Reports success right away and leaves initXML as it is.
            return true;
        }
        /// <summary>
        /// Get the list of print connections
        /// </summary>
        /// <returns>The list of connections.</returns>
        public override List<IPrinterConnectionBase> GetConnectionList()
        {
            // The base list is kept in mConList as well as being returned.
            mConList = base.GetConnectionList();

            return mConList;
        }

        protected override PrinterUSBConnection CreateUsbConnectonClass()
        {
            // Supplies the Mimaki-specific USB connection type wherever the adapter asks for a USB
            // connection class.
            return new MimakiUSBConnection();
        }
        public class PrinterModelCapabilities : AdapterBase.PrinterModelCapabilities
        {
            /// <summary>
            /// Advanced paper support is enabled for this printer.
            /// </summary>
            public override bool IsAdvancedPaperSupported()
            {
                // Turns on advanced paper, which matches the MimakiJV33AdvancedPaper variant
                // registered above.
                return true;
            }
        }

        public class PrintmodeConfigurationForCaliset : AdapterBase.PrintmodeConfigurationForCaliset
        {
            /// <summary>
            /// gets the caliset hw settings
            /// </summary>
            public new MiCpPrintJobPageCalisetHwSettings HwCalisetSettings { get { return base.HwCalisetSettings as MiCpPrintJobPageCalisetHwSettings; } }
        }

        public class JobSettings : AdapterBase.JobSettings
        {
            /// <summary>
            /// Gets the paper pathes.
            /// </summary>
            /// <param name="target">The target.</param>
            /// <param name="property">The property.</param>
            /// <returns></returns>
            public override QUARORIOPropertyItemCollection GetPaperPathes(object target, System.Reflection.PropertyInfo property)
            {
                // Offers only roll and manual feed as paper paths, each listed with its localized
                // label.
                return new QUARORIOPropertyItemCollection {
                { Localized.Resources.Properties.Resources.PaperPath_Roll, PaperPath.Roll },
                { Localized.Resources.Properties.Resources.PaperPath_Manual, PaperPath.ManualFeed }
            };
            }
        }

        public class InstanceConfigurationForCaliset : AdapterBase.InstanceConfigurationForCaliset
        {
            /// <summary>
            /// gets the supported inks
            /// </summary>
            /// <returns>a list with all inks</returns>
            public override QUARORIOPropertyItemCollection GetInks(object target, System.Reflection.PropertyInfo property)
            {
                // Only one ink type is offered, with the value 0, and the selected ink is reset to
                // 0 to match it.
                var ret = new QUARORIOPropertyItemCollection
                    {
                        new QUARORIOPropertyItem(Localized.Resources.Properties.Resources.InkType_Mimaki_JV33, 0)
                    };

                _ink = 0;

                return ret;
            }
        }
    }
}
