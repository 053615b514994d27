/*
 * Exposes license, branding and printer-license operations backed by a DongleCommunicator and the
 * license service it hands out. Startup runs in order: BeginFirstCheck then EndFirstCheck, or
 * BeginInit then EndInit. EndInit waits for the initial license fill and the product info, picks
 * icon, splash, logo and caption from the licensed product and the OEM partner, and then starts a
 * watcher thread. Checks are cached in the communicator's AllLicenses list; a missing entry
 * triggers a blocking check. When the watcher sees the communicator die, or CleanUp runs, _stop is
 * set, and license and printer-cookie calls then return false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Tools;
using CPTools.ProductInfo.Boundaries;
using CPTools.ProductInfo.Enums;
using QUARORIO.CPTools.ProductInfo.LicenseUiExternal;
using CPTools.ProductInfo.Properties;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources;

using Licenses = QUARORIO.CPTypes.ProductInfo.Licenses;

using BasicTools.Logging;

using QUARORIO.CPTools.ProductInfo.Internal;
using Interop.LcsServiceLibNET4;
using BasicTypes = QUARORIO.BasicTypes;

namespace QUARORIO.CPTools.ProductInfo
{
    public class ProductInfo : IMainProductInfo, IProductInfo, IDongleSecurity, IProductUpdateInfo
    {
        #region Member Fields

        private const string AMPERSAND = "&";

        private const string DOUBLE_AMPERSAND = "&&";


        /// <summary>
        /// Already holds a doubled ampersand, so it shows one ampersand when placed in a Windows
        /// Forms label as is.
        /// </summary>
        private const string COMPANY_NAME = "QUARORIO GmbH && Co. KG";
        private const string COMPANY_NAME_SHORT = "QUARORIO";

        private const string COMPANY_NAME_FUJI = "FUJIFILM Graphic Solutions Corporation";
        private const string COMPANY_NAME_FUJI_SHORT = "FUJI";

        private const string COPYRIGHT_FILE_FUJI = "Copyright Notices and Acknowledgements_FFGS.htm";
        private const string COPYRIGHT_STR = "Copyright {0} {1}. All rights reserved";
        private const string COPYRIGHT_STR2 = "Copyright © {0} {1}. All rights reserved";


        public ProductInfo()
        {
        }

        /// <summary>
        /// The loader is kept so that the parameterless BeginFirstCheck can test the database
        /// connection; with the other constructor it stays null and that test is skipped.
        /// </summary>
        public ProductInfo(IDBConnectLoader dbl)
        {
            _dbl = dbl;
        }

        /// <summary>
        /// Thread names compared against Thread.CurrentThread.Name by the printer-cookie methods; a
        /// call from a thread not on their list is only logged, never refused.
        /// </summary>
        private const string GUI_MAIN_THREAD_STR = "GUI Main Thread";
        private const string LIC_MANUALUPDATE_THREAD_STR = "Lic Manual Update Thread";
        private const string BACKUP_RESTORE_THREAD_STR = "Backup Restore Thread";

        private const string BIG_BROTHER_STR = "BigBrotherThread";

        private const string GUI_WORKER_THREAD_STR = "GUI worker";
        private const string CPACTIONPOOL_THREAD_STR = "CpActionPool sync";
        /// <summary>
        /// Matched as a substring, not as a whole name, so any thread whose name contains " PRN "
        /// passes the thread check in CheckPrinter and CheckAndUsePrinter.
        /// </summary>
        private const string PRNSERVICE_PROCESSING_THREAD_CONTAINS = " PRN ";

        /// <summary>
        /// Logged together with the calling thread's name when a printer-license method runs on a
        /// thread outside its allowed list.
        /// </summary>
        private const string UPDATE_LIC_ERROR_STR = "This is a serious license problem.\n Under no circumstances ignore this!";

        /// <summary>
        /// Watcher thread started at the end of EndInit; CleanUp joins it and then clears this
        /// reference.
        /// </summary>
        private System.Threading.Thread _bigBrotherThread;
        private Icon _productIcon;
        private Image _productSplash;
        private Image _productLogo;
        /// <summary>
        /// Filled by ProcessProductSpecs; stays empty until EndInit has loaded the product info.
        /// </summary>
        private string _productCaption = string.Empty;

        private const string BBSTOPPED = " (Big Brother stopped)";
        private const string COPYRIGHT_FILE = "Copyright Notices and Acknowledgements.htm";

        /// <summary>
        /// Signalled by CleanUp so that the watcher's three-second wait returns at once instead of
        /// at the next timeout.
        /// </summary>
        private readonly ManualResetEvent _bigBrotherThreadStop = new ManualResetEvent(false);

        /// <summary>
        /// Set by CleanUp or by the watcher when the communicator stops; once true,
        /// IsLicenseAvailable and the cookie and printer checks return false without asking the
        /// service.
        /// </summary>
        private bool _stop;

        /// <summary>
        /// License service taken from the communicator in EndFirstCheck, EndInit or LicDlgThread;
        /// the printer-license methods cast it to IServiceEx2 and need it set first.
        /// </summary>
        private Service _licService;

        private const string LICINFO_FAILED = "!!! GetPrinterLicenseInfo infmon failed with {0} !!!";

        private const string LICINFO_L_FAILED = "!!! GetLicenseInfo (L) infmon failed with {0} !!!";
        private const string DONGLE_NOT_CONNECTED_L = "!!! Dongle not connected (L)!!!";

        private const string RESERVE_PRINTERCOOKIE = "!!! ReservePrinterCookie infmon failed with {0} !!!";

        private const string FREE_PRINTERCOOKIE = "!!! FreePrinterCookie infmon failed with {0} !!!";

        private const string CHECK_PRINTER = "!!! CheckPrinter failed with {0} !!!";

        private const string UNKNOWN_DONGLE_INT_L = "!!! Unknown dongle interrupt (T)!!!";


        private const string PRODUCT_CAPTION_FUJI = "FFGS Primojet";
        private const string _productCaptionUnknown           = "QUARORIO ColorProof"                    ;
        private const string PRODUCT_CAPTION_FLEXO = "QUARORIO FlexoProof";
        private const string PRODUCT_CAPTION_DOTPROOF = "QUARORIO DotProof";
        private const string PRODUCT_CAPTION_COLORPROOF = "QUARORIO ColorProof";
        private const string PRODUCT_CAPTION_REMOTEPRINTER = "QUARORIO RemotePrinter";
        private const string _productCaptionConnectorDescriptionConstStr = "QUARORIO ColorProof Connector";
        private const string _productCaptionConnectServerDescriptionConstStr = "QUARORIO ConnectServer";

        /// <summary>
        /// Assigned in ProcessProductSpecs; null until product info has been processed.
        /// </summary>
        private string _connectorDescription;

        private string _connectServerDescription;

        private const string LICUPDATE_ERROR = "!!! ShowLicUpdateDlg infmon failed with {0} !!!";
        private const string Company_WebAddress = "http://www.QUARORIO.example/";
        private const string Company_WebLogo = "http://www.QUARORIO.example/fileadmin/user_upload/Images_Others/QUARORIO_logo.jpg";
        private const string Company_WebAddress_FUJI = "";
        private const string Company_WebLogo_FUJI = "";
        private const string PROOF_STANDARD_BLUE_RIBBON = "ProofStandard_BlueRibbon";
        private const string PROOF_STANDARD_BLUE_RIBBON_PROPERTIES = "ProofStandard_BlueRibbon_Properites";

        /// <summary>
        /// Created by BeginFirstCheck, BeginInit or EndInit and disposed and nulled by CleanUp;
        /// most members dereference it without a null check.
        /// </summary>
        private DongleCommunicator _dongleCommunicator;

        /// <summary>
        /// Set by BeginInit; when true, IsRemoteProofOnlyLicenseAvailable reports true without
        /// querying any license.
        /// </summary>
        private  bool _lightVersion = false;

        /// <summary>
        /// Database loader from the constructor; used only by the parameterless BeginFirstCheck.
        /// </summary>
        IDBConnectLoader _dbl;

        #endregion Member Fields
        #region Member Properties

        /// <summary>
        /// This and the other asserting properties call into _dongleCommunicator, so before
        /// BeginFirstCheck, BeginInit or EndInit has created it they throw NullReferenceException.
        /// </summary>
        public string SerialNumber
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.SerialNumber;
            }
        }

        public uint UintSerNumber
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.UintSerNumber;
            }
        }

        public string ProductCaption
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _productCaption;
            }
        }

        public Icon ProductIcon
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _productIcon;
            }
        }

        public Image ProductSplash
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _productSplash;
            }
        }

        public Image ProductLogo
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();

                // Light-version or remote-proof-only installs always get the light logo, whatever
                // product ProcessProductSpecs chose.
                if (IsRemoteProofOnlyLicenseAvailable())
                {
                    return Resources.quarorio_lightproof_logo;
                }
                return _productLogo;
            }
        }

        public string ProductCopyright
        {
            get
            {
                return GetCopyrightString();
            }
        }

        public string CompanyWebAddress
        {
            get
            {
                return GetCompanyWebAddress();
            }
        }

        public string CompanyWebLogo
        {
            get
            {
                return GetCompanyWebLogo();
            }
        }

        public string CompanyName
        {

            get
            {
                return GetCompanyNameString();
            }
        }

        public string CompanyShortName
        {

            get { return GetCompanyShortNameString(); }
        }

        public Image LogoBadge
        {
            get
            {
                return GetLogoBadgeImage();
            }
        }

        public string ProductTradeMark
        {
            // Fills the localized trademark template with the short name and the full name; the
            // full name for the default partner keeps its doubled ampersand.
            get { return string.Format(Localized.Resources.Properties.Resources.Trademark_Statement, CompanyShortName, CompanyName); }
        }


        public uint GlobalClicks
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.GlobalSettings.GlobalClicks;
            }
        }

      
        public uint GlobalTimer
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.GlobalSettings.GlobalTimer;
            }
        }

        /// <summary>
        /// Unlike IsNFR, no availability assertion runs first, so the three flags are read in
        /// whatever state the communicator is in.
        /// </summary>
        public void GetDongleInformation( out bool isNFR, out bool isWhiteListed, out bool isBlackListed)
        {
            isNFR = _dongleCommunicator.IsNFR;
            isWhiteListed = _dongleCommunicator.IsWhiteListed;
            isBlackListed = _dongleCommunicator.IsBlackListed;
        }

        public bool IsNFR
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.IsNFR;
            }
        }

        public string OEMAcknowledgement
        {
            get
            {
                // Chooses the acknowledgement file name only; nothing here checks that the file
                // exists.
                if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
                    return COPYRIGHT_FILE_FUJI;
                else
                    return COPYRIGHT_FILE;
            }
        }

        public OEMPartners OEMPartner
        {
            get
            {
                _dongleCommunicator.AssertProductInfoAvailable();
                return _dongleCommunicator.OemID;
            }
        }

        public string ConnectorDescription
        {
            get { return _connectorDescription; }
        }

        public string ConnectServerDescription
        {
            get { return _connectServerDescription; }
        }

        #endregion Member Properties

        #region Public Functions


        /// <summary>
        /// Null-guarded, so it is harmless after CleanUp or before any init call.
        /// </summary>
        public void ReleasePrinterLicense()
        {
          
            if (_dongleCommunicator != null)
            {
                _dongleCommunicator.ReleasePrinterLicense();
            }

        }
        public bool BeginFirstCheck()
        {
           // Uses the loader given to the constructor; with the parameterless constructor the
           // database test is skipped.
           return BeginFirstCheck(_dbl);
        }

        /// <summary>
        /// Delegates to the cached, possibly blocking IsLicenseAvailable.
        /// </summary>
        public bool IsImpositionProoferLicenseAvailable()
        {
            return IsLicenseAvailable(Licenses.ImpositionProofer_Software);
        }

        /// <summary>
        /// Creates the communicator in first-check mode (last argument true) and then tests the
        /// database; a second call finds the communicator already set, tears everything down with
        /// CleanUp and throws.
        /// </summary>
        private bool BeginFirstCheck(IDBConnectLoader dbl)
        {
            if (_dongleCommunicator != null)
            {
                CleanUp();
                Logging.LogException(new InvalidOperationException());
                throw new InvalidOperationException();
            }

            _dongleCommunicator = new DongleCommunicator(LicenseUpdateCallback, ShowLicenseUiCallback, true);

            try
            {
                // A null loader skips the database test and the method returns true.
                if (dbl != null)
                    dbl.TestDbConnection();
            }
            catch (InvalidOperationException iex)
            {
                // An InvalidOperationException from the database test is logged and replaced by a
                // plain Exception carrying the localized no-database message; any other exception
                // is logged and rethrown unchanged.
                Logging.LogMessage(iex.ToString(), ColorProofProductThread.GUI_MAIN);
                throw new Exception(Localized.Resources.Properties.Resources.Err_Msg_NoDatabaseAccess);
            }
            catch (Exception ex)
            {
                Logging.LogMessage(ex.ToString(), ColorProofProductThread.GUI_MAIN);
                throw;
            }
            return true;
        }
      
        /// <summary>
        /// Second half of the first check; throws InvalidOperationException if BeginFirstCheck has
        /// not created the communicator.
        /// </summary>
        public bool EndFirstCheck()
        {
            if (_dongleCommunicator == null)
            {
                throw new InvalidOperationException();
            }

            bool dongleFound = _dongleCommunicator.WaitForResultOfFirstCheck();

            // The license dialog is shown on the calling thread even when no dongle was found,
            // with forced update since directCall is true.
            ShowLicUpdateDlg(IntPtr.Zero, true, _dongleCommunicator.IsLicUpdateDialogToBeShown);

            if (!dongleFound)
            {
                return false;
            }

            // The service is only taken over when a dongle was found; on false _licService keeps
            // its earlier value.
            _licService = _dongleCommunicator.InfmonInterop;

            return true;
        }

        /// <summary>
        /// Records the light-version flag and creates the communicator in normal mode (false)
        /// unless one already exists, for example from BeginFirstCheck.
        /// </summary>
        public void BeginInit(bool lightVersion)
        {
            _lightVersion = lightVersion;
            if (_dongleCommunicator == null)
            {
                _dongleCommunicator = new DongleCommunicator(LicenseUpdateCallback, ShowLicenseUiCallback, false);
            }
        }

        /// <returns>If no license can be recieved initialization will become
        /// blocked. Therefore only after return of EndInit it is safe to
        /// call other routines. Even Print processs should be checked several times if
        /// a license is still available</returns>
        public bool EndInit()
        {
            // Also covers callers that skip BeginInit; _lightVersion then keeps its default false.
            if (_dongleCommunicator == null)
            {
                _dongleCommunicator = new DongleCommunicator(LicenseUpdateCallback, ShowLicenseUiCallback, false);
            }

            // Blocks until the communicator reports the initial license fill; on false, no service
            // is set, no product info is processed and no watcher starts.
            if (!InitialLicenseFill())
            {
                return false;
            }

            _licService = _dongleCommunicator.InfmonInterop;

            // Loads icon, splash, logo and caption; must come after the fill because
            // GetLicensedProduct queries the cached licenses.
            if (!InitProductInfos())
            {
                return false;
            }

            // The watcher starts only after both waits succeeded, so a failed init never gets a
            // watcher thread.
            StartBigBrotherThread();
            return true;
        }

        public bool IsTokenConnected()
        {
            return IsLicenseAvailable(Licenses.USBToken_Hardware);
        }

        /// <summary>
        /// A direct call runs the dialog on the caller's thread with forced update afterwards;
        /// otherwise a new STA thread runs it without any forced update.
        /// </summary>
        public void ShowLicUpdateDlg(IntPtr winHandle, bool directCall, bool needsToShow)
        {
            if (directCall)
            {

                LicDlgThread(winHandle.ToInt64(), true, needsToShow);
                return;
            }

// ReSharper disable SuggestUseVarKeywordEvident
            var winThread = new Thread(() => LicDlgThread(winHandle.ToInt64(), false, needsToShow));
// ReSharper restore SuggestUseVarKeywordEvident

            winThread.SetApartmentState(ApartmentState.STA);
            // Copies the caller's UI culture so the dialog uses the same language, since
            // LicDlgThread reads CurrentUICulture for its two-letter code.
            winThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            winThread.Start();
        }
        public void ForceUpdate()
        {
            // Throws NullReferenceException if the communicator has not been created or CleanUp
            // has already run.
            _dongleCommunicator.ForceUpdate();
        }



        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// Teardown order: _stop first so new license calls fail fast, then dispose the
        /// communicator, then signal the watcher and wait up to 2000 ms before aborting it.
        /// </summary>
        public void CleanUp()
        {
            // Watcher loop also exits on _stop, and all cookie and license calls return false from
            // here on.
            _stop = true;
            if (_dongleCommunicator != null)
            {
                _dongleCommunicator.Dispose();
                _dongleCommunicator = null;
            }

            // Wakes the watcher from its three-second wait; it then returns because the event is
            // set.
            _bigBrotherThreadStop.Set();
            
            if (_bigBrotherThread != null)
            {
                if (!_bigBrotherThread.Join(2000))
                {
                    _bigBrotherThread.Abort();
                }
            }

            _bigBrotherThread = null;
        }

        /// <summary>
        /// Starts a license check without waiting for it, unless the license is already cached; the
        /// handle is disposed at once and the result is not read here.
        /// </summary>
        public void TryIsLicenseAvailable(Licenses licID)
        {
            lock (AllLicenses)
            {
                if (AllLicenses.ContainsKey(licID))
                {
                    return;
                }
            }

            using (_dongleCommunicator.BeginIsLicenseAvailableCheck(licID))
            {
                //Do nothing, because we don't need the result!
            }
        }

        public bool IsLicenseAvailable(Licenses licID)
        {
            // After CleanUp or a watcher stop every license reads as absent, even if it was
            // cached.
            if (_stop)
            {
                return false;
            }

            bool result = false;

            // First looks in the cached list; a hit returns immediately without any dongle
            // traffic.
            lock (AllLicenses)
            {
                if (AllLicenses.TryGetValue(licID, out result))
                {
                    return result;
                }
            }

            // On a miss, starts the check and blocks until its wait handle is signalled; the using
            // block disposes the async result afterwards.
            using (var asyncresult = _dongleCommunicator.BeginIsLicenseAvailableCheck(licID))
            {
                asyncresult.AsyncWaitHandle.WaitOne();
            }

            // The check is expected to have filled the list; if the license is still missing it
            // counts as unavailable and false is returned.
            lock (AllLicenses)
            {
                if (AllLicenses.TryGetValue(licID, out result))
                {
                    return result;
                }
            }

            return false;
        }

        public bool IsLicenseAvailable(uint licID)
        {
            // Plain cast with no range check; an undefined value just misses the cache and goes
            // through the normal check.
            var licIDenum = (Licenses)licID;
            return IsLicenseAvailable(licIDenum);
        }

        public bool IsRemoteProofOnlyLicenseAvailable()
        {
            // The light-version flag short-circuits, so no license query is made in that case.
            return _lightVersion || IsLicenseAvailable(Licenses.QUARORIO_RemoteProof_Only);
        }

        public string Encrypt(string message)
        {
            try
            {
                // Any exception from the communicator is logged and turned into an empty string,
                // so callers cannot tell a failure from an empty result.
                return _dongleCommunicator.Encrypt(message);
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                return string.Empty;
            }
        }

        public ProductUpdateData GetProductUpdate(ProductUpdateData.ProductUpdateType type)
        {
            try
            {
                // The update type is passed by its enum name; an empty or null reply yields null,
                // as does any exception.
                var productDataXml = _dongleCommunicator.GetProductUpdate(type.ToString());

                if (string.IsNullOrEmpty(productDataXml))
                {
                    return null;
                }

                return ProductUpdateData.Create(productDataXml);
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                return null;
            }
        }


        /// <summary>
        /// Register the product to receive Updates for all specified types
        /// </summary>
        /// <param name="types">The types for which the product updates need to be registed</param>
        /// <param name="productVersion">The version of the product making the requests</param>
        /// <returns>if successful or not</returns>
        public bool RegisterProductUpdate(ProductUpdateData.ProductUpdateType[] types, Version productVersion)
        {
            try
            {
                var success = true;
                // Each type is registered even after one fails; success only flips to false. For
                // three types where the second fails, all three are attempted and false is
                // returned.
                Array.ForEach(types, t =>
                                         {
                                             success = _dongleCommunicator.RegisterProductUpdate(t.ToString(),
                                                                                     productVersion.ToString()) ? success :
                                                                                                                         false;
                                         });

                ((IServiceEx2)_licService).ForceUpdate();

                // Reached only after ForceUpdate on the license service; an exception in the loop
                // or in ForceUpdate returns false instead.
                return success;
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                return false;
            }
        }

        /// <summary>
        /// Unregister to receive updates for all specified types
        /// </summary>
        /// <param name="types">The types to unregister to receive updates for</param>
        public void UnregisterProductUpdate(ProductUpdateData.ProductUpdateType[] types)
        {
            try
            {
                // An exception ends the loop, so the types after the failing one are not
                // unregistered; the exception is only logged.
                Array.ForEach(types, t =>
                                         {
                                             _dongleCommunicator.UnregisterProductUpdate(t.ToString());
                                         });
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        public bool IsLicenseAvailable(string name)
        {
            try
            {
                // Looks up the license by name; no ID, or the unchecked -1 value, means
                // unavailable before any cache lookup.
                var licenseId = _dongleCommunicator.GetLicenseID(name);
                if ((licenseId == null) || (licenseId.Value == unchecked((Licenses)(-1))))
                {
                    return false;
                }

                return IsLicenseAvailable(licenseId.Value);
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
                return false;
            }
        }

        public bool IsPrinterLicenseAvailable(uint licID)
        {
            // Asks the service directly, with no thread check and no _stop check; a non-zero
            // result means licensed.
            int check = 0;
            ((IServiceEx2)_licService).CheckPrinterLicenseEx(licID, out check);
            return (check != 0);
        }

        public bool ReservePrinterCookie(uint licID, Guid guid)
        {
            // Allowed callers are the GUI main, update-info and backup-restore threads or code
            // holding the cookie permission; any other thread only produces a log entry and the
            // reservation still goes ahead.
            if (GUI_MAIN_THREAD_STR != Thread.CurrentThread.Name &&
               "UpdateInfoThread"   != Thread.CurrentThread.Name &&
               BACKUP_RESTORE_THREAD_STR != Thread.CurrentThread.Name &&
               !PrinterCookieManagementPermission.IsGranted)
            {
                Logging.LogMessage(String.Format(QUARORIO.Localized.Resources.Properties.Resources.CommaDelimiterFormat, UPDATE_LIC_ERROR_STR, Thread.CurrentThread.Name), ColorProofProductThread.GUI_MAIN);
            }

            if (_stop)
            {
                return false;
            }

            // Non-zero from TakePrinterLicenseId means the cookie was reserved for this GUID.
            int take = 0;
            ((IServiceEx2)_licService).TakePrinterLicenseId(licID, guid, out take);

            return (take != 0);
        }

        public bool FreePrinterCookie(uint licID, Guid guid)
        {
            // Same check as ReservePrinterCookie, plus the GUI worker thread; again only logs.
            if (GUI_MAIN_THREAD_STR != Thread.CurrentThread.Name
             && "UpdateInfoThread" != Thread.CurrentThread.Name
             && GUI_WORKER_THREAD_STR != Thread.CurrentThread.Name
             && BACKUP_RESTORE_THREAD_STR != Thread.CurrentThread.Name
             && !PrinterCookieManagementPermission.IsGranted)
            {
                Logging.LogMessage(String.Format(QUARORIO.Localized.Resources.Properties.Resources.CommaDelimiterFormat, UPDATE_LIC_ERROR_STR, Thread.CurrentThread.Name), ColorProofProductThread.GUI_MAIN);
            }

            if (_stop)
            {
                return false;
            }

            // Non-zero from ReleasePrinterLicenseId means the cookie for this GUID was released.
            int release = 0;
            ((IServiceEx2)_licService).ReleasePrinterLicenseId(licID, guid, out release);

            return (release != 0);
        }

        /// <summary>
        /// Checks if a printers licence is avalible
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public bool CheckPrinter(Guid guid)
        {
            // A thread with no name fails every comparison and is logged; null is tested before
            // Contains so it cannot throw.
            string threadName = Thread.CurrentThread.Name;

            if (GUI_MAIN_THREAD_STR != threadName
                && "UpdateInfoThread" != threadName
                && BACKUP_RESTORE_THREAD_STR != threadName
                && CPACTIONPOOL_THREAD_STR != threadName
                && (threadName == null || !threadName.Contains(PRNSERVICE_PROCESSING_THREAD_CONTAINS)))
            {
                Logging.LogMessage(string.Format(QUARORIO.Localized.Resources.Properties.Resources.CommaDelimiterFormat, UPDATE_LIC_ERROR_STR, threadName), ColorProofProductThread.GUI_MAIN);
            }
            if (_stop)
            {
                return false;
            }
            // Non-zero from CheckPrinterLicenseId means the printer with this GUID holds a
            // license; nothing is reserved or used here.
            int check = 0;
            ((IServiceEx2)_licService).CheckPrinterLicenseId(guid, out check);

            return (check != 0);
        }

        /// <summary>
        /// Same thread and stop checks as CheckPrinter, but calls UsePrinterLicenseId, which also
        /// uses the license.
        /// </summary>
        public bool CheckAndUsePrinter(Guid guid)
        {
            string threadName = Thread.CurrentThread.Name;

            if (GUI_MAIN_THREAD_STR != threadName &&
                "UpdateInfoThread" != threadName &&
                BACKUP_RESTORE_THREAD_STR != threadName &&
                CPACTIONPOOL_THREAD_STR != threadName &&
                (threadName == null || !threadName.Contains(PRNSERVICE_PROCESSING_THREAD_CONTAINS)))
            {
                Logging.LogMessage(String.Format(QUARORIO.Localized.Resources.Properties.Resources.CommaDelimiterFormat, UPDATE_LIC_ERROR_STR, threadName), ColorProofProductThread.GUI_MAIN);
            }

            if (_stop)
            {
                return false;
            }

            int check2Use = 0;
            ((IServiceEx2)_licService).UsePrinterLicenseId(guid, out check2Use);

            return (check2Use != 0);
        }

        /// <summary>
        /// Get the License important for the mx Profile type
        /// </summary>
        /// <param name="ext"></param>
        /// <param name="profileType"></param>
        /// <returns></returns>
        public bool IsMxProfileLicenseAvailable(ProfileExtensionType ext, MxProfileType profileType)
        {
            // CT, measurement-type and default-configuration extensions each need one license; any
            // other extension yields false.
            if (ext == ProfileExtensionType.CT)
                return IsLicenseAvailable (Licenses.MxProfile_CT);
            else if (ext == ProfileExtensionType.MeasurementType)
                return IsLicenseAvailable (Licenses.MxProfile_MeasurementTypes);
            else if (ext == ProfileExtensionType.PJTF)
            {
                // PJTF profiles need the print-only base license first; without it no profile type
                // passes.
                bool basePrint = IsLicenseAvailable(Licenses.MxProfile_ColorproofOnlyPrint);
                if (!basePrint)
                    return false;

                switch (profileType)
                {
                    case MxProfileType.Flexo:
                        return IsLicenseAvailable(Licenses.MxProfile_Flexo);

                    case MxProfileType.Input:
                        return IsLicenseAvailable(Licenses.MxProfile_Input);

                    case MxProfileType.Offset:
                        return IsLicenseAvailable(Licenses.MxProfile_Offset);

                    case MxProfileType.Colorproof_Digital:
                        return IsLicenseAvailable(Licenses.MxProfile_ColorproofDigital);
                    case MxProfileType.Desktop:
                        return IsLicenseAvailable(Licenses.MxProfile_Desktop);
                    // Unknown profile types pass once the base license is present; profile types
                    // not listed fall through to false.
                    case MxProfileType.typUnknown:
                        return true;
                }
            }
            else if (ext == ProfileExtensionType.Defaultconfiguration) 
                return IsLicenseAvailable(Licenses.MxProfile_TVI);
            
            return false;
        }

        public Licenses HasFileOutLicense()
        {
            // Returns the same unchecked -1 value that IsLicenseAvailable(string) treats as no
            // license.
            return unchecked((Licenses)(-1));
        }


        #endregion Private Functions
        #region Events

        /// <summary>
        /// Raised from the communicator's update callback and once more by the watcher when the
        /// communicator stops; handler exceptions are swallowed only on the callback path.
        /// </summary>
        public event EventHandler<EventArgs> LicenseUpdate;

        /// <summary>
        /// Gets the splash image that belongs to the product Id
        /// </summary>
        /// <param name="productID">Product Id</param>
        /// <returns>splash image that belongs to the product id</returns>
        public Image GetProductSplash(int productID)
        {
            // Picks an embedded splash image per product ID; IDs not listed use the same path as
            // workstation-less printing.
            switch (productID)
            {
                case ( int ) eProductID.QUARORIO_FlexoProof:
                    return Resources.flexoProof5_splashscreen;

                case ( int ) eProductID.QUARORIO_DotProof:
                    return Resources.dotProof5_splashscreen;

                case (int) eProductID.FFGS_DotProof:
                    return Resources.PrimoG_Startup;

                case (int)eProductID.QUARORIO_ColorSpot:
                    return Resources.Color_Manager_splash;

                case (int )eProductID.FFGS_PrimoJetXG:
                    return Resources.PrimoXG_Startup;

                case (int)eProductID.QUARORIO_RemotePrinter:
                    return Resources.quarorio_colorProof_remoteproof;

                case (int)eProductID.QUARORIO_WorkstationLessPrinting:
                default:
                    Image img;
                    try
                    {
                        // Tries a splash file under the application base folder first; any failure
                        // to load it, such as a missing file, falls back to the embedded image.
                        img = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "Product\\Splashscreen.png");
                    }
                    catch (Exception)
                    {
                        img = Resources.colorProof5_splashscreen;
                    }
                    return img;
            }
        }

        /// <summary>
        /// Gets the logo image that belongs to the product Id
        /// </summary>
        /// <param name="productID">Product Id</param>
        /// <returns>logo image that belongs to the product id</returns>
        public Image GetProductLogo(int productID)
        {
            // Unlisted IDs use the default logo; several products share the dot logo.
            switch (productID)
            {
                case (int)eProductID.QUARORIO_FlexoProof:
                    return Resources.quarorio_flexoproof_logo;

                case (int)eProductID.QUARORIO_DotProof:
                    return Resources.quarorio_dotproof_logo;

                case (int)eProductID.FFGS_DotProof:
                    return Resources.quarorio_dotproof_logo;

                case (int)eProductID.QUARORIO_ColorSpot:
                    return Resources.quarorio_colorproof_logo; //Color Manager will have the Color proof logo during startup

                case (int)eProductID.FFGS_PrimoJetXG:
                    return Resources.quarorio_dotproof_logo;

                case (int)eProductID.QUARORIO_RemotePrinter:
                    return Resources.quarorio_colorproof_logo;

                case (int)eProductID.QUARORIO_WorkstationLessPrinting:
                default:
                    return Resources.quarorio_colorproof_logo;
            }
        }

        /// <summary>
        /// Gets the copyrigh string that belongs to the product Id
        /// </summary>
        /// <param name="productID">Product Id</param>
        /// <returns>copyright string that belongs to the product id</returns>
        public string GetProductCopyrightString(int productID)
        {
            string copyright = String.Empty;
            if (productID == (int)eProductID.FFGS_DotProof || productID == ( int ) eProductID.FFGS_PrimoJetXG)
            {
                object[] assemblyCopyrightAtts = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

                // The attribute array is assumed to have an element; its first entry supplies the
                // text to parse.
                if (assemblyCopyrightAtts != null &&
                    assemblyCopyrightAtts[0] is AssemblyCopyrightAttribute)
                {
                    string copyrightStr = ((AssemblyCopyrightAttribute)assemblyCopyrightAtts[0]).Copyright;
                    // Takes the digits after the first hyphen as the year: text such as "12-34"
                    // gives group 2 "34"; with no hyphen the year stays empty.
                    Regex myRegex = new Regex(@"([0-9]*)-([0-9]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
                    Match myMatch = myRegex.Match(copyrightStr); 
                    string copyrightYear = string.Empty;
                       if(myMatch.Success)
                       {
                           copyrightYear = myMatch.Groups[2].Value;
                       }

                    copyrightStr = String.Format(COPYRIGHT_STR2, copyrightYear, COMPANY_NAME_FUJI);

                    // Ampersands are doubled so the text shows literally in a Windows Forms label.
                    copyright = copyrightStr.Replace(AMPERSAND, DOUBLE_AMPERSAND);
                }
            }
            else
            {
                copyright = String.Empty;
            }

            return copyright;
        }

        /// <summary>
        /// Gets the icon that belongs to the OEM partner of the product
        /// </summary>
        /// <param name="icon">Requested icon</param>
        /// <returns>icon image for the OEM partner</returns>
        public Bitmap GetProductSpecificIcon(ProductSpecificIcons icon)
        {
            string iconStr = string.Empty; 
            string productIconStr = string.Empty;
            // Maps the requested icon to its resource key; an unlisted icon leaves the key empty.
            switch (icon)
            {
                case ProductSpecificIcons.PROOF_STANDARD_BLUE_RIBBON: iconStr = PROOF_STANDARD_BLUE_RIBBON; break;
                case ProductSpecificIcons.PROOF_STANDARD_BLUE_RIBBON_PROPERTIES: iconStr = PROOF_STANDARD_BLUE_RIBBON_PROPERTIES; break;
            }

            // Resource names are "<prefix><key>"; the four OEM values listed share one prefix and
            // every other partner uses the default prefix.
            switch(OEMPartner)
            {
                case OEMPartners.None:
                    productIconStr += "QUARORIO_";
                    break;
                case OEMPartners.FujiFilmGraphicSolutions:
                case OEMPartners.FujiHunt:
                case OEMPartners.FujiHuntRIP:
                case OEMPartners.FujiJetFFGS:
                    productIconStr += "FFGS_";
                    break;
                default:
                    productIconStr += "QUARORIO_";
                    break;
            }

            // ResourceManager.GetObject returns null when no resource has that name; the cast then
            // keeps null.
            Bitmap iconImg = (Bitmap)Resources.ResourceManager.GetObject(productIconStr + iconStr, Thread.CurrentThread.CurrentCulture);
            if (iconImg == null) //That means we have no production partner specific image and should take the normal QUARORIO one
            {
                iconImg = (Bitmap)Resources.ResourceManager.GetObject("QUARORIO_" + iconStr, Thread.CurrentThread.CurrentCulture);
            }

            // With flat buttons, the plain blue-ribbon icon is replaced by the "<key>_flat"
            // resource with no partner prefix, after the partner lookup.
            if (icon == ProductSpecificIcons.PROOF_STANDARD_BLUE_RIBBON && ProductPalette.Current.UseFlatButtons)
            {
                iconImg = (Bitmap)Resources.ResourceManager.GetObject(iconStr + "_flat", Thread.CurrentThread.CurrentCulture);
            }

            return iconImg;
        }

        #endregion Events

        #region Private Members

        /// <summary>
        /// Relays communicator updates to subscribers of LicenseUpdate with this object as sender;
        /// exceptions from handlers are swallowed so they never reach the communicator.
        /// </summary>
        private void LicenseUpdateCallback(object sender, EventArgs e)
        {
            //Pass through event
            try
            {
                if (LicenseUpdate != null)
                {
                    LicenseUpdate(this, e);
                }
            }
            catch (Exception)
            {
                //Don't want to destroy the code, nor should the caller be externsive with the information of an event from it
            }
        }

        private void ShowLicenseUiCallback(object sender, LicenseUiCallbackEvent e)
        {
            //Show License-UI
            try
            {
                bool showUi = true;
                // Null event data means the UI is shown; otherwise the event decides. The dialog
                // runs on the calling thread with forced update.
                if (e != null)
                {
                    showUi = e.ShouldShowUi;
                }
                ShowLicUpdateDlg(IntPtr.Zero, true, showUi);
            }
            catch (Exception)
            {
                //Don't want to destroy the code, nor should the caller be externsive with the information
            }
        }

        private Image GetLogoBadgeImage()
        {
            Image retVal = null;

            // The OEM partner gets no badge (null); callers must handle a null image.
            if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
            {
                retVal = null;
            }				
            else
			{
                retVal = Resources.quarorio_logo;
			}
            
            return retVal;
        }

        private string GetCopyrightString()
        {
            string copyright = String.Empty;
            object[] assemblyCopyrightAtts = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

            if (assemblyCopyrightAtts.Length > 0 &&
                assemblyCopyrightAtts[0] is AssemblyCopyrightAttribute)
            {
                string copyrightStr = ((AssemblyCopyrightAttribute)assemblyCopyrightAtts[0]).Copyright;

                // For the OEM partner the attribute text is replaced by the template filled as
                // company name first, then the year parsed after the hyphen.
                if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
                {
                    Regex myRegex = new Regex(@"([0-9]*)-([0-9]*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
                    Match myMatch = myRegex.Match(copyrightStr);
                    string copyrightYear = string.Empty;
                    if (myMatch.Success)
                    {
                        copyrightYear = myMatch.Groups[2].Value;
                    }

                    copyrightStr = String.Format(COPYRIGHT_STR, CompanyName, copyrightYear);
                }

                // Ampersands are doubled so the text shows literally in a Windows Forms label.
                copyright = copyrightStr.Replace(AMPERSAND, DOUBLE_AMPERSAND);
            }
            
            return copyright;
        }
        
        private string GetCompanyWebAddress()
        {
            string webAdress = string.Empty;

            // Only two partner values are mapped; every other partner gets an empty string.
            switch (OEMPartner)
            {
                case OEMPartners.None:
                    webAdress = Company_WebAddress;
                    break;
                case OEMPartners.FujiFilmGraphicSolutions:
                    webAdress = Company_WebAddress_FUJI;
                    break;
            }
            return webAdress;
        }

        private string GetCompanyWebLogo()
        {
            string webLogo = string.Empty;

            // Same mapping as GetCompanyWebAddress: other partners get an empty string.
            switch (OEMPartner)
            {
                case OEMPartners.None:
                    webLogo = Company_WebLogo;
                    break;
                case OEMPartners.FujiFilmGraphicSolutions:
                    webLogo = Company_WebLogo_FUJI;
                    break;
            }
            return webLogo;
        }


        /// <summary>
        /// Cache of checked licenses (license to availability) owned by the communicator; with no
        /// communicator a new empty list is returned each time, so writes and locks on it affect
        /// nothing shared.
        /// </summary>
        private SortedList<Licenses, bool> AllLicenses
        {
            get
            {
                if (_dongleCommunicator == null)
                {
                    return new SortedList<Licenses, bool>();
                }
                return _dongleCommunicator.AllLicenses;
            }
        }

     
        private bool InitialLicenseFill()
        {
            // Blocks until the communicator reports whether the initial license list was filled.
            return _dongleCommunicator.WaitForResultOfInitialFill();
        }

        private string GetCompanyNameString()
        {
            string companyName = COMPANY_NAME;
            if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
            {
                companyName = COMPANY_NAME_FUJI;
            }
            return companyName;
        }

        private string GetCompanyShortNameString()
        {
            string companyNameShort = COMPANY_NAME_SHORT;
            if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
            {
                companyNameShort = COMPANY_NAME_FUJI_SHORT;
            }
            return companyNameShort;
        }

        private bool InitProductInfos()
        {
            // Blocks for product info; on false, captions, images and descriptions stay unset.
            if (_dongleCommunicator.WaitForResultOfProductInfo())
            {
                ProcessProductSpecs();
                return true;
            }
            return false;
        }

        private void ProcessProductSpecs()
        {
            // Queried before the OEM branch so the OEM path can pick the splash from the licensed
            // product.
            Licenses productID = GetLicensedProduct();

            // The OEM partner always gets fixed icon, logo and caption whatever the licensed
            // product; only the splash depends on the version-independent dot licenses.
            if (OEMPartner == OEMPartners.FujiFilmGraphicSolutions)
            {
                _productIcon = Resources.DOT;
                _productSplash = Resources.PrimoG_Startup;
                _productLogo = Resources.quarorio_dotproof_logo;

                if (productID == Licenses.QUARORIO_VersionIndependent_DotProof_Hardware || 
                    productID == Licenses.QUARORIO_VersionIndependent_DotProof_Software)
                {
                    _productSplash = Resources.PrimoXG_Startup;
                }

                _productCaption = PRODUCT_CAPTION_FUJI;
                _connectorDescription = _productCaptionConnectorDescriptionConstStr;
                _connectServerDescription = _productCaptionConnectServerDescriptionConstStr;
                return;
            }
            
            _connectorDescription = _productCaptionConnectorDescriptionConstStr;
            _connectServerDescription = _productCaptionConnectServerDescriptionConstStr;

            switch (productID)
            {
                case Licenses.QUARORIO_FlexoProof_Software:
                case Licenses.QUARORIO_FlexoProof_Hardware:
                case Licenses.QUARORIO_VersionIndependent_FlexoProof_Hardware:
                case Licenses.QUARORIO_VersionIndependent_FlexoProof_Software:
                case Licenses.Colorproof_RIP_FlexoProof_extension:
                case Licenses.Colorproof_Software_FlexoProof_extension:
                    _productIcon = Resources.FlexoProof;
                    _productSplash = Resources.flexoProof5_splashscreen;
                    _productLogo = Resources.quarorio_flexoproof_logo;
                    _productCaption = PRODUCT_CAPTION_FLEXO;
                    break;

                case Licenses.QUARORIO_VersionIndependent_DotProof_Hardware:
                case Licenses.QUARORIO_VersionIndependent_DotProof_Software:
                case Licenses.QUARORIO_DotProof_Standalone_Hardware:
                case Licenses.QUARORIO_DotProof_Standalone_Software:
                    _productIcon = Resources.DotProof;
                    _productSplash = Resources.dotProof5_splashscreen;
                    _productLogo = Resources.quarorio_dotproof_logo;
                    _productCaption = PRODUCT_CAPTION_DOTPROOF;
                    break;

                // Only the caption is set here; icon, splash and logo keep their earlier values,
                // which are null on the first run.
                case Licenses.QUARORIO_RemotePrinter:
                    _productCaption = PRODUCT_CAPTION_REMOTEPRINTER;
                    break;

                case Licenses.QUARORIO_VersionIndependent_ColorProof_Software:
                    _productIcon = Resources.FlexoProof;
                    _productSplash = Resources.flexoProof5_splashscreen;
                    _productLogo = Resources.quarorio_flexoproof_logo;
                    _productCaption = PRODUCT_CAPTION_COLORPROOF;
                    break;

                default :
                    // Tries the splash file under the base folder; if loading fails, the catch
                    // repeats the settings with the embedded splash instead.
                    try
                    {
                        _productIcon = Resources.ColorProof;
                        _productSplash = Image.FromFile(AppDomain.CurrentDomain.BaseDirectory + "Product\\Splashscreen.png");
                        _productLogo = Resources.quarorio_colorproof_logo;
                        _productCaption = PRODUCT_CAPTION_COLORPROOF;
                    }
                    catch (Exception)
                    {
                        _productIcon = Resources.ColorProof;
                        _productSplash = Resources.colorProof5_splashscreen;
                        _productLogo = Resources.quarorio_colorproof_logo;
                        _productCaption = PRODUCT_CAPTION_COLORPROOF;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns the first available license in a fixed order: flexo variants first, then dot,
        /// then color-spot and remote-printer checks, falling back to the version-independent
        /// default. Each miss may block on a dongle check.
        /// </summary>
        private Licenses GetLicensedProduct()
        {
            if (IsLicenseAvailable(Licenses.QUARORIO_FlexoProof_Software))
            {
                return Licenses.QUARORIO_FlexoProof_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_FlexoProof_Hardware))
            {
                return Licenses.QUARORIO_FlexoProof_Hardware;
            }
            if (IsLicenseAvailable(Licenses.Colorproof_RIP_FlexoProof_extension))
            {
                return Licenses.Colorproof_RIP_FlexoProof_extension;
            }
            if (IsLicenseAvailable(Licenses.Colorproof_Software_FlexoProof_extension))
            {
                return Licenses.Colorproof_Software_FlexoProof_extension;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_VersionIndependent_FlexoProof_Software))
            {
                return Licenses.QUARORIO_VersionIndependent_FlexoProof_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_VersionIndependent_DotProof_Software))
            {
                return Licenses.QUARORIO_VersionIndependent_DotProof_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_DotProof_Standalone_Software))
            {
                return Licenses.QUARORIO_DotProof_Standalone_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_ColorSpot_Hardware))
            {
                return Licenses.QUARORIO_ColorSpot_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_ColorSpot_Hardware))
            {
                return Licenses.QUARORIO_ColorSpot_Software;
            }
            if (IsLicenseAvailable(Licenses.QUARORIO_RemotePrinter))
            {
                return Licenses.QUARORIO_RemotePrinter;
            }

            return Licenses.QUARORIO_VersionIndependent_ColorProof_Software;
        }

        #endregion Private Members


        #region ThreadEntries

        /// <summary>
        /// Runs the watcher under a fixed name and with the caller's UI culture, so its message box
        /// text matches the GUI language.
        /// </summary>
        private void StartBigBrotherThread()
        {
            _bigBrotherThread = new Thread(BigBrotherThread);
            _bigBrotherThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _bigBrotherThread.Name = BIG_BROTHER_STR;

            _bigBrotherThread.Start();
        }

        private void BigBrotherThread()
        {
            // Polls every three seconds while the communicator is alive or null; the stop event or
            // _stop ends the thread without any cleanup.
            while (_dongleCommunicator == null || _dongleCommunicator.IsAlive)
            {
                if (_bigBrotherThreadStop.WaitOne(3000) || _stop)
                {
                    return;
                }
            }

            //Remove license infos!
            _dongleCommunicator.GlobalSettings.SetInfSettings(0, 0);
            // Clearing the cache forces later IsLicenseAvailable calls to ask again, though _stop
            // is set below so they return false.
            lock (AllLicenses)
            {
                AllLicenses.Clear();
            }

            // If CleanUp had already set _stop, no message is shown and no event is raised.
            if (!_stop)
            {
                _stop = true;

                Logging.LogMessage(Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + BBSTOPPED, ColorProofProductThread.GUI_MAIN);
               
                // The message box blocks the watcher thread until the user closes it; the event is
                // raised only after that.
                MessageBox.Show(Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + BBSTOPPED);
                
                if (LicenseUpdate != null)
                {
                    LicenseUpdate(this, new EventArgs());
                }
            }
        }

        [STAThread]
        private void LicDlgThread(long winHandle, bool forceUpdate, bool needsToShowUi)
        {
            try
            {
                bool isLightVersion = false;
                string uiCulture = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

                // Language, handle and show flag come from the caller; a COM error or a missing
                // implementation ends the method with no forced update.
                var licenseUiBridge = new LicenseUiBridge();
                licenseUiBridge.ShowDialog((IntPtr) winHandle, uiCulture, true, true, needsToShowUi, false, false, "ColorProof",
                             isLightVersion);
            }
            catch (COMException comex)
            {
                var errorMessage = String.Format(LICUPDATE_ERROR, comex.Message);
                return;
            }
            catch (NotImplementedException)
            {
                return;
            }

            // Only direct calls force an update: the service refresh, then the printer-manager
            // update, then the communicator's own ForceUpdate.
            if (forceUpdate)
            {
                // Fills the service reference if first check or init has not done so yet; this
                // throws if the communicator is null.
                if (_licService == null)
                {
                    _licService = _dongleCommunicator.InfmonInterop;
                }

                ((IServiceEx2)_licService).ForceUpdate();
                ((IServiceEx2)_licService).UpdatePrinterManager(); //UpdatePrinterManager must be after ForceUpdate() in remote printing

                //and after that in ColorProof!
                ForceUpdate();
            }
        }
        #endregion ThreadEntries
    }
}
