/*
 * Runs a background thread that talks to the licensing COM service and keeps a cached map of
 * license IDs to availability. The constructor seeds the map and starts the thread. The thread
 * creates the service, optionally checks the base and language licenses, records the serial
 * number, fills the cache and reads OEM data. It then refreshes the cache every minute or whenever
 * woken through the auto-reset event. Callers block on three manual-reset events to learn how far
 * start-up got, and each of those waits also watches the stop event, which the thread sets
 * whenever it exits. License checks are queued under their own lock and completed by the next
 * refresh, while GlobalInfSettings holds the clicks and timer pair the service reports.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using BasicTools.Logging;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Localized.Resources.Properties;
using System.Resources;
using System.ComponentModel;
using System.Security.Principal;
using QUARORIO.CPTypes;

using LicDataTypes;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;

using InfmonAPI = Interop.LcsServiceLibNET4;

namespace QUARORIO.CPTools.ProductInfo.Internal
{
    internal partial class DongleCommunicator : IDisposable
    {
        #region Fields
        public const string LIC_UPDATE_THREAD_STR = "UpdateInfoThread";
        #region Constants
        private const string DONGLE_NOT_CONNECTED = "!!! Dongle not connected !!!";
        private const string LICINFO_REC = "Failed to retreive new license infos!";
        private const string PRODUCTINFO_FAILED = "!!! GetProductInfo infmon failed with {0} !!!";
        private const string DONGLE_NOT_CONNECTED_T = "!!! Dongle not connected (T)!!!";
        private const string LICINFO_T_FAILED = "!!! GetLicenseInfo (T) infmon failed with {0} !!!";

        private const string UNKNOWN_DONGLE_INT_T = "!!! Unknown dongle interrupt (T)!!!";
        private const string XML_DONGLE_ERROR = "!!! XML Dongle error!!!";

        private const string NOSERIALNO = " (No serial number)";
        private const string CLICKSCHECK = " (Clicks check)";
        #endregion

        /// <summary>
        /// When true the thread runs the interactive start-up in StartDongle; when false it only
        /// creates the service object, and WaitForResultOfFirstCheck returns true at once.
        /// </summary>
        private bool _startDongle;

        private Thread _communicationThread;
        /// <summary>
        /// Created on the communication thread; the public wrappers below test it for null, so
        /// calls made before the thread creates it return defaults instead of reaching the service.
        /// </summary>
        private InfmonAPI.ServiceClass _licService = null;

        /// <summary>
        /// Written by the thread before _firstCheckDone is set, so a caller released by that event
        /// reads the final value.
        /// </summary>
        private bool _firstCheckResult = false;
        private ManualResetEvent _firstCheckDone = new ManualResetEvent(false);

        private ManualResetEvent _initialFillDone = new ManualResetEvent(false);
        private ManualResetEvent _productInfoDone = new ManualResetEvent(false);

        private readonly Object _checkQueueLock = new Object();

        /// <summary>
        /// Pending license checks, guarded by _checkQueueLock; UpdateLicenseCache swaps the list
        /// out and completes its entries.
        /// </summary>
        private List<CheckAsyncResult> _checkClients = new List<CheckAsyncResult>();

        /// <summary>
        /// Set when StartDongle fails on a COM error or because a start-up license check threw, so
        /// a caller can offer the license update dialog.
        /// </summary>
        private bool _showLicUpdateDialog = false;
        
        /// <summary>
        /// Signalled on shutdown and whenever the thread exits for any reason; every wait in this
        /// class lists it first.
        /// </summary>
        private ManualResetEvent _stop = new ManualResetEvent(false);
        /// <summary>
        /// Starts signalled, so the first wait in the work loop returns at once and runs a forced
        /// refresh right after start-up.
        /// </summary>
        private AutoResetEvent _forceUpdate = new AutoResetEvent(true);
        /// <summary>
        /// Counts consecutive failed refreshes; reset to zero on success and allowed to reach three
        /// before a failure becomes final.
        /// </summary>
        private int _retry;

        /// <summary>
        /// Shared cache and also the lock object guarding it; values tell whether the service
        /// reported each license ID as available.
        /// </summary>
        private SortedList<Licenses, bool> _allLicenses = new SortedList<Licenses, bool>();

        private EventHandler<EventArgs> _licenseUpdate;
        private EventHandler<LicenseUiCallbackEvent> _showLicenseUi;
        /// <summary>
        /// License count after the previous successful refresh; zero means none has completed yet,
        /// so the first fill raises no change event unless forced.
        /// </summary>
        private int _lastLicCount;

        /// <summary>
        /// The default text is the default number below in the format MakeDisplaySerialNumber
        /// produces; both are replaced once the service reports its global ID.
        /// </summary>
        private string _serialNumber = "1.234.567.890";
        private uint _uSerNumber = 1234567890;
        private GlobalInfSettings _globalSettings = new GlobalInfSettings();

        private bool _isNfr = false;
        private bool _isBlackListed = false;
        private bool _isWhiteListed = false;

        private OEMPartners _oemID;
        #endregion

        #region Interface
        /// <summary>
        /// Stores the callbacks, seeds the cache and starts the thread at once, so the cache must
        /// be seeded before Start; callers then follow progress through the WaitForResult methods.
        /// </summary>
        public DongleCommunicator(EventHandler<EventArgs> licenseUpdateCallback, EventHandler<LicenseUiCallbackEvent> licenseUiCallback, bool startDongle)
        {
            _startDongle = startDongle;

            _licenseUpdate = licenseUpdateCallback;
            _showLicenseUi = licenseUiCallback;
            // announce licenses we want to get notified about. 
            DefineLicensesForInitialFill();

            // Create communication thread. Give it access to the licences
            _communicationThread = new Thread(CommunicationThread);
            // Copying the caller's cultures makes resource strings logged or shown from the thread
            // use the same language as the creating thread.
            _communicationThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _communicationThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;

            // The thread runs in the multithreaded apartment, where the COM service object is
            // created and called.
            _communicationThread.SetApartmentState(ApartmentState.MTA);
            _communicationThread.Name = DongleCommunicator.LIC_UPDATE_THREAD_STR;
            _communicationThread.Priority = ThreadPriority.AboveNormal;
            _communicationThread.Start();
        }

        /// <summary>
        /// Signals stop first so the work loop and all waiters return, then gives the thread four
        /// seconds to end before aborting it; clearing the field makes later calls skip the join.
        /// </summary>
        private void KillThread()
        {
            // Release resources here
            _stop.Set();
            if (_communicationThread != null)
            {
                if (_communicationThread.IsAlive)
                    if (!_communicationThread.Join(4000))
                        // kill comm thread
                        _communicationThread.Abort();
                _communicationThread = null;
            }
        }

        /// <summary>
        /// Returns the service's encrypted form of the message, or an empty string while the
        /// service object does not exist yet.
        /// </summary>
        public string Encrypt(string message)
        {
            string sh = string.Empty;
            if (_licService != null)
            {
                _licService.Encrypt(message, out sh);
            }
            return sh;
        }

        public string GetProductUpdate(string productType)
        {
            string productUrl = string.Empty;
            if (_licService != null && _licService != null)
            {
                _licService.GetProductUpdate(productType, out productUrl);
            }
            return productUrl;
        }

        public bool RegisterProductUpdate(string productType, string version)
        {
            if (_licService != null && _licService != null)
            {
                _licService.RegisterProduct(productType, version);
                return true;
            }
            return false;
        }

        public void UnregisterProductUpdate(string productType)
        {
            if (_licService != null && _licService != null)
            {
                _licService.UnregisterProduct(productType);
            }
        }

        /// <summary>
        /// Asks the service for the numeric ID of a named license and casts it to Licenses; returns
        /// null only while the service object is not yet created.
        /// </summary>
        public Licenses? GetLicenseID(string name)
        {
            if (_licService != null && _licService != null)
            {
                uint id;
                _licService.GetLicenseID(name, out id);
                return (Licenses)id;
            }
            return null;
        }

        #region PrinterLicense
        /// <summary>
        /// Releases printer licenses through the service and then refreshes its printer manager;
        /// does nothing before the service exists.
        /// </summary>
        public void ReleasePrinterLicense()
        {
            if (_licService != null)
            {
                _licService.ReleasePrinterLicenses();
                _licService.UpdatePrinterManager();
            }
        }
        #endregion

        /// <summary>
        /// Blocks until start-up finished or the thread stopped. WaitAny returns the lowest
        /// signalled index, so once the thread has stopped the result is false even if the first
        /// check had completed.
        /// </summary>
        public bool WaitForResultOfFirstCheck()
        {
            if (_startDongle == false) { return true; }

            WaitHandle[] Events = { _stop, _firstCheckDone };
            int retVal = WaitHandle.WaitAny(Events);
            if (retVal == 1)
            {
                // Check was done
                return _firstCheckResult;
            }
            return false;
        }

        /// <summary>
        /// Returns true once the first cache fill succeeded, or false if the thread stopped first,
        /// for example because the service or the serial number could not be read.
        /// </summary>
        public bool WaitForResultOfInitialFill()
        {
            WaitHandle[] Events = { _stop, _initialFillDone };
            int retVal = WaitHandle.WaitAny(Events);
            if (retVal == 1)
            {
                // Check was done
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same pattern for the OEM information step, which runs only after the initial fill
        /// succeeded.
        /// </summary>
        public bool WaitForResultOfProductInfo()
        {
            WaitHandle[] Events = { _stop, _productInfoDone };
            int retVal = WaitHandle.WaitAny(Events);
            if (retVal == 1)
            {
                // Check was done
                return true;
            }
            return false;
        }

        /// <summary>
        /// Non-blocking check that throws InvalidOperationException unless the product information
        /// step has already completed.
        /// </summary>
        public void AssertProductInfoAvailable()
        {
            if (!_productInfoDone.WaitOne(0)){
                throw new System.InvalidOperationException();
            }
        }

        public bool IsAlive
        {
            get { return _communicationThread.IsAlive; }
        }

        public bool IsLicUpdateDialogToBeShown
        {
            get { return _showLicUpdateDialog; }
        }

        /// <summary>
        /// Wakes the thread for an immediate forced refresh, which raises the license update
        /// callback when it succeeds.
        /// </summary>
        public void ForceUpdate()
        {
            if (_forceUpdate != null)
            {
                _forceUpdate.Set();
            }
        }

        /// <summary>
        /// Queues a check for one license and wakes the thread. The returned handle completes at
        /// the next refresh: at once if the ID is already cached, otherwise after the service was
        /// queried for it and it was added to AllLicenses.
        /// </summary>
        public ICheckAsyncResult BeginIsLicenseAvailableCheck(Licenses licID)
        {
            CheckAsyncResult result = new CheckAsyncResult();
            result.Subject = licID;
            lock (_checkQueueLock)
            {
                _checkClients.Add(result);
            }
            if (_forceUpdate != null)
            {
                _forceUpdate.Set();
            }
            return result;
        }
        internal InfmonAPI.Service InfmonInterop
        {
            get { return _licService; }
        }
        #endregion

        #region Infmon Interop

        /// <summary>
        /// Returns the live cache, not a copy; the thread clears and refills this instance while
        /// holding a lock on it.
        /// </summary>
        public SortedList<Licenses, bool> AllLicenses
        {
            get { return _allLicenses; }
        }

        public string SerialNumber
        {
            get
            {
                return _serialNumber;
            }
        }

        public GlobalInfSettings GlobalSettings
        {
            get
            {
                return _globalSettings;
            }
        }

        public bool IsNFR
        {
            get
            {
                return _isNfr;
            }
        }

        public bool IsBlackListed
        {
            get
            {
                return _isBlackListed;
            }
        }

        public bool IsWhiteListed
        {
            get
            {
                return _isWhiteListed;
            }
        }

        /// <summary>
        /// Updated as a side effect each time MakeSerialNo reads the global ID successfully.
        /// </summary>
        public uint UintSerNumber
        {
            get
            {
                return _uSerNumber;
            }
        }

        public OEMPartners OemID
        {
            get { return _oemID; }
        }
        #endregion 

        #region Local methods

		/// <summary>
		/// Only the first call does work, because KillThread clears the thread field; finalization
		/// is then suppressed.
		/// </summary>
		public void Dispose()
		{
            if (_communicationThread != null)
            {
                KillThread();
                GC.SuppressFinalize(this);
            }
		}

        ~DongleCommunicator() { KillThread(); }

		/// <summary>
		/// Seeds the cache with every license the program wants reported, each marked unavailable
		/// until the first refresh. SortedList.Add throws on a duplicate key, so each ID may appear
		/// only once.
		/// </summary>
		private void DefineLicensesForInitialFill()
		{
            lock (_allLicenses)
            {
                _allLicenses.Add((Licenses)LIC.LIC_EMTOOL, false);
                _allLicenses.Add((Licenses)215, false);
                _allLicenses.Add((Licenses)214, false);
                _allLicenses.Add((Licenses)208, false);
                _allLicenses.Add((Licenses)212, false);
                _allLicenses.Add((Licenses)221, false);
                _allLicenses.Add((Licenses)206, false);
                _allLicenses.Add((Licenses)207, false);
                _allLicenses.Add((Licenses)260, false);
                _allLicenses.Add((Licenses)261, false);
                _allLicenses.Add((Licenses)262, false);
                _allLicenses.Add((Licenses)263, false);
                _allLicenses.Add((Licenses)267, false);
                _allLicenses.Add((Licenses)430, false);
                _allLicenses.Add((Licenses)10001, false);
                _allLicenses.Add((Licenses)10005, false);
                _allLicenses.Add((Licenses)10006, false);
                _allLicenses.Add((Licenses)10600, false);
                _allLicenses.Add((Licenses)10003, false);
                _allLicenses.Add((Licenses)10100, false);
                _allLicenses.Add((Licenses)10200, false);
                _allLicenses.Add((Licenses)10002, false);
                _allLicenses.Add((Licenses)10905, false);
                _allLicenses.Add((Licenses)10004, false);
                _allLicenses.Add((Licenses)9500, false);
                _allLicenses.Add((Licenses)8000, false);
                _allLicenses.Add((Licenses)8001, false);
                _allLicenses.Add((Licenses)8002, false);
                _allLicenses.Add((Licenses)8012, false);
                _allLicenses.Add((Licenses)8014, false);
                _allLicenses.Add((Licenses)8004, false);
                _allLicenses.Add((Licenses)8005, false);
                _allLicenses.Add((Licenses)8006, false);
                _allLicenses.Add((Licenses)8010, false);
                _allLicenses.Add((Licenses)8003, false);
                _allLicenses.Add((Licenses)7000, false);
                _allLicenses.Add((Licenses)7999, false);
                _allLicenses.Add((Licenses)405, false);
                _allLicenses.Add((Licenses)10007, false);
                _allLicenses.Add((Licenses)10008, false);
                _allLicenses.Add((Licenses)10009, false);
                _allLicenses.Add((Licenses)10010, false);
            }
        }

        /// <summary>
        /// Thread body. Start-up steps run in order and a failure returns early; the outer finally
        /// sets _stop so every WaitForResult call and the work loop see the exit.
        /// </summary>
        private void CommunicationThread()
        {
            try
            {
                if (_startDongle)
                {
                    try
                    {
                        // _firstCheckDone is set in finally so a waiter is released whether
                        // StartDongle returns false, returns true or throws.
                        _firstCheckResult = StartDongle();
                        if (_firstCheckResult == false)
                        {
                            return;
                        }
                    }
                    finally
                    {
                        _firstCheckDone.Set();
                    }
                }
                else
                {
                    bool silentCreateResult = SilentCreateInterop();
                    if (silentCreateResult == false){ return; }
                }

                // The serial number captured here is the reference that each later refresh
                // compares against.
                _serialNumber = MakeSerialNo();
                // Any result other than OK ends the thread, including a temporary failure, so
                // _initialFillDone is then never set.
                UpdateResult updateResult = UpdateLicenseCache(false);
                if (updateResult != UpdateResult.OK) { return; }

                _initialFillDone.Set();

                if (!InitProductInfos())
                {
                    return;
                }

                _productInfoDone.Set();
                // Start-up is complete, so the periodic refresh runs at lower priority.
                _communicationThread.Priority = ThreadPriority.BelowNormal;
                WaitHandle[] WorkEvents = { _stop, _forceUpdate };
                int retVal;
                for (; ; )
                {
                    // Waits up to 60000 ms. Index 0 is stop and index 1 is a wake-up that counts
                    // as forced; a timeout returns WaitHandle.WaitTimeout and gives an unforced
                    // periodic refresh.
                    retVal = WaitHandle.WaitAny(WorkEvents, 60000);
                    if (retVal == 0)
                    {
                        return;
                    }
                    bool forceUpdate = retVal == 1; // Event, not timeout.
                    updateResult = UpdateLicenseCache(forceUpdate);
                    if (updateResult == UpdateResult.OK) { continue; }
                    if (updateResult == UpdateResult.TemporaryFailed)
                    {
                        // A forced refresh that failed temporarily is re-armed so it retries at
                        // once rather than after the next minute; unforced ones wait for the next
                        // timeout.
                        if (forceUpdate && _forceUpdate != null) { _forceUpdate.Set(); }
                        continue;
                    }
                    // A final failure, meaning a changed serial or used-up retries, stops the
                    // component.
                    _stop.Set();
                    return;
                }
            }
        finally 
            {
                _stop.Set();
            }
        }

        /// <summary>
        /// Used when interactive start-up is off: only creates the service object and logs when it
        /// is still missing, with no dialogs.
        /// </summary>
        private bool SilentCreateInterop()
        {
            try
            {
                if (_licService == null)
                    _licService = new InfmonAPI.ServiceClass();
            }
            finally
            {
                if (_licService == null)
                {
                    Logging.LogMessage(String.Format(Resources.Main_DongleNotFound));
                }
            }
            return (_licService != null); 
        }

        /// <summary>
        /// Creates the service object, releases printer licenses, refreshes the printer manager and
        /// then runs CheckInitialLicenses. Returns false, sometimes after a message box, when the
        /// service raises a COM error, when a required license is missing (signalled by
        /// NotImplementedException) or on a Win32Exception.
        /// </summary>
        private bool StartDongle()
        {
            try
            {
                // tell the Licence thread to pull the actual licences from Infmon
                if (_licService == null)
                {
                    // Start Informon service via installer
                    _licService = new InfmonAPI.ServiceClass();
                    if (_licService == null)
                    {
                        string message = string.Format(Resources.Main_ComponentNotFound, "AppService.exe");
                        Logging.LogMessage(message, ColorProofProductThread.ColorProof);
                        MessageBox.Show(message, Resources.Main_InfmonErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    // clear all printer licenses to make this app the "printer license" owner
                    _licService.ReleasePrinterLicenses();
                    _licService.UpdatePrinterManager();
                }
                CheckInitialLicenses();
            }
            catch (COMException)
            {
                // Licenses are currently not accessible
                _showLicUpdateDialog = true;
                return false;
            }
            catch (NotImplementedException)
            {
                // No License Manager exists
                _showLicUpdateDialog = true;
                return false;
            }
            catch (Win32Exception)
            {
                // AppService.exe does not exist
                string message = string.Format(Resources.Main_DongleNotFound);
                Logging.LogMessage(message, ColorProofProductThread.ColorProof);
                MessageBox.Show(message, Resources.Main_InfmonErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks two base licenses, tells the UI callback whether the license dialog is needed,
        /// makes the service refresh and checks again. NotImplementedException is thrown when
        /// either is still missing or no language license is found, and StartDongle turns that into
        /// a false result.
        /// </summary>
        private void CheckInitialLicenses()
        {
            // check if the basic license/licenses were available for ProductInfo
            // if not show license management dialog modal and stop working
            int clicks = 0; int service = 0;
            _licService.IsLicenseAvailableEx((uint)LIC.LIC_EMTOOL, 0, out service);
            _licService.IsLicenseAvailableEx((uint)LIC.LIC_EMBASEONEJOB, 0, out clicks);

            string UnlicensedStr = Resources.Main_ShutDown;
            string LaunchStr = Resources.Main_ShutDown2;

            if (service == 0 || clicks == 0)
            {
                System.Windows.Forms.MessageBox.Show(UnlicensedStr + " " + LaunchStr, "License Management", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                // The callback runs synchronously on this thread, so its handler finishes before
                // the service is asked to refresh.
                _showLicenseUi(this, new LicenseUiCallbackEvent(true));
            }
            else
            {
                _showLicenseUi(this, new LicenseUiCallbackEvent(false));
            }
            // Refreshes the service state and sets _forceUpdate, so the work loop later starts
            // with a forced refresh; the two licenses are then queried again.
            _licService.ForceUpdate();
            _licService.UpdatePrinterManager();
            ForceUpdate();

            _licService.IsLicenseAvailableEx((uint)LIC.LIC_EMTOOL, 0, out service);
            _licService.IsLicenseAvailableEx((uint)LIC.LIC_EMBASEONEJOB, 0, out clicks);
            if (service == 0 || clicks == 0)
            {
                System.Windows.Forms.MessageBox.Show(UnlicensedStr, "License Management", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
                throw new NotImplementedException();
            }

            LanguageUtil.LanguageID language = LanguageUtil.ReadRegistryLanguage();
            int languageAvailable = 0;
            // The language license ID is the registry language value plus 11000; for example a
            // language value of 3 gives 11003.
            uint languageLicense = (uint)language + 11000;
            _licService.IsLicenseAvailableEx(languageLicense, 0, out languageAvailable);
            if (languageAvailable != 0)
            {
                return;
            }
            // If the configured language is not licensed, any licensed language among values 0
            // through 11 is accepted.
            language = 0;
            while ((int)language < 12)
            {
                languageLicense = (uint)language + 11000;
                _licService.IsLicenseAvailableEx(languageLicense, 0, out languageAvailable);
                if (languageAvailable != 0)
                {
                    return;
                }
                language = (LanguageUtil.LanguageID)(((int)language) + 1);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Outcome of one refresh: TemporaryFailed keeps the cache, while both FinallyFailed values
        /// clear it and end the work loop.
        /// </summary>
        private enum UpdateResult
        {
            FinallyFailedUpdate,
            FinallyFailedSerial,
            TemporaryFailed,
            OK
        }

		/// <summary>
		/// Refreshes the cache from the service. It works on a copy built under the locks so the
		/// service calls run without holding them, then writes the copy back, completes queued
		/// checks and raises the update callback when the count changed or the refresh was forced.
		/// Up to three consecutive failures return TemporaryFailed; after that, or when the serial
		/// changed, the cache and global settings are cleared and an error is logged and shown.
		/// </summary>
		private UpdateResult UpdateLicenseCache(bool forced)
		{
            // These keep MaxValue only if the query does not overwrite them; on success they are
            // stored in GlobalSettings.
            uint glClicks = uint.MaxValue;
            uint glTimer = uint.MaxValue;
            InfmonAPI.LicModelType dongleInfo  = InfmonAPI.LicModelType.LicModelType_Retail; 

			SortedList<Licenses, bool> licenseArray = null;

            UpdateResult returnValue = UpdateResult.OK; 

			bool fireEvent = false;

			List<CheckAsyncResult> checkQueue = null;

			lock (_allLicenses)
			{
				//clone for thread
				licenseArray = new SortedList<Licenses, bool>(_allLicenses);

				lock (_checkQueueLock)
				{
					// A check for an ID already in the cache is completed here, before this
					// refresh's query; an unknown ID is added to the copy as unavailable so the
					// query below covers it.
					foreach (CheckAsyncResult item in _checkClients)
					{
						if (licenseArray.ContainsKey(item.Subject))
						{
							item.SetDone();
						}
						else
						{
							licenseArray.Add(item.Subject, false);
						}
					}
					if (_checkClients.Count > 0)
					{
						// Taking the list lets new checks queue into a fresh one during the query;
						// resetting the event drops a wake-up that this pass already covers.
						checkQueue = _checkClients;
						_checkClients = new List<CheckAsyncResult>();
						_forceUpdate.Reset();
					}
				}
			}
			// Compares against the serial captured at start-up; a read failure yields an empty
			// string and so also counts as a changed serial.
			if (MakeSerialNo() != _serialNumber)
			{
				returnValue = UpdateResult.FinallyFailedSerial; 
			}
			else if (UpdateLInfo(_licService, licenseArray, ref glClicks, ref glTimer, ref dongleInfo))
			{
				_retry = 0;
				returnValue = UpdateResult.OK; 
				// NFR models set _isNfr, and the white and black variants also set the matching
				// list flag. Retail, beta and education clear all three; any other value leaves
				// the flags unchanged.
				switch (dongleInfo)
				{
					case InfmonAPI.LicModelType.LicModelType_Retail:
						_isNfr = false;
						_isBlackListed = false;
						_isWhiteListed = false;
						break;
					case InfmonAPI.LicModelType.LicModelType_NFR_WHITE:
						_isNfr = true;
						_isBlackListed = false;
						_isWhiteListed = true;
						break;
					case InfmonAPI.LicModelType.LicModelType_NFR_BLACK:
						_isNfr = true;
						_isBlackListed = true;
						_isWhiteListed = false;
						break;
					case InfmonAPI.LicModelType.LicModelType_NFR_STANDARD:
						_isNfr = true;
						_isBlackListed = false;
						_isWhiteListed = false;
						break;
					case InfmonAPI.LicModelType.LicModelType_BETA: 
						_isNfr = false;
						_isBlackListed = false;
						_isWhiteListed = false;
						break;
					case InfmonAPI.LicModelType.LicModelType_EDU: 
						_isNfr = false;
						_isBlackListed = false;
						_isWhiteListed = false;
						break;
				}

				_globalSettings.SetInfSettings(glTimer, glClicks); 
				lock (_allLicenses)
				{
					//copy to class
					_allLicenses.Clear();
					foreach (KeyValuePair<Licenses, bool> item in licenseArray)
					{
						if (!_allLicenses.ContainsKey(item.Key))
						{
							_allLicenses.Add(item.Key, item.Value);
						}
					}
					// Example: 42 cached IDs plus one check for a new ID gives 43, so the event
					// fires. The first successful refresh sees _lastLicCount 0 and fires only when
					// forced.
					if ((_lastLicCount != _allLicenses.Count && _lastLicCount != 0) || (forced))
					{
						fireEvent = true;
					}
					_lastLicCount = _allLicenses.Count;
					if (checkQueue != null)
					{
						foreach (CheckAsyncResult item in checkQueue)
						{
							item.SetDone();
						}
					}
					// Checks queued while the query ran are completed if their ID is now cached;
					// the rest stay queued for the next refresh.
					lock (_checkQueueLock)
					{
						List<CheckAsyncResult> newList = new List<CheckAsyncResult>();
						foreach (CheckAsyncResult item in _checkClients)
						{
							if (_allLicenses.ContainsKey(item.Subject))
							{
								item.SetDone();
							}
							else
							{
								newList.Add(item);
							}
						}
						_checkClients = newList;
					}
				}
			}
			else
			{	
				// Returns early, so a temporary failure keeps the previous cache and settings.
				if(_retry < 3)
				{
					_retry++;
                    returnValue = UpdateResult.TemporaryFailed;
                    return returnValue;
				}
                returnValue = UpdateResult.FinallyFailedUpdate; 
			}
			// After a final failure callers see zero clicks and timer and an empty cache.
			if (returnValue != UpdateResult.OK)
			{
				_globalSettings.SetInfSettings(0, 0);
				lock (_allLicenses)
				{
					_allLicenses.Clear();
				}
				// No message or event is produced when shutdown is already under way.
				if (!_stop.WaitOne(0))
				{
					fireEvent = true;
					if(UpdateResult.FinallyFailedSerial == returnValue)
					{
						Logging.LogMessage(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + NOSERIALNO, ColorProofProductThread.ColorProof);
						MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + NOSERIALNO);
					}
					else if (UpdateResult.FinallyFailedUpdate == returnValue)
					{
						Logging.LogMessage(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + CLICKSCHECK, ColorProofProductThread.ColorProof);
						MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.ErrorMsg_License_Expiered + CLICKSCHECK);
					}
				}
			}
			// Inform user of non-consistent info
			if (fireEvent)
			{
				_licenseUpdate(this, EventArgs.Empty);
			}
            return returnValue;
        }

        /// <summary>
        /// Reads the OEM ID and stores it cast to OEMPartners, discarding the name. Any exception
        /// is logged and yields false, which ends the thread before _productInfoDone is set.
        /// </summary>
        private bool InitProductInfos()
        {
            try
            {
                uint oemID;
                string oemName;

                _licService.GetOemInformation(out oemID, out oemName);

                _oemID =(OEMPartners) oemID;

            }
            catch (COMException ex)
            {
                Logging.LogMessage(String.Format(PRODUCTINFO_FAILED, ex.Message));
                return false;
            }
            catch (NotImplementedException)
            {
                Logging.LogMessage(DONGLE_NOT_CONNECTED);
                return false;
            }
            catch (Exception)
            {
                Logging.LogMessage(PRODUCTINFO_FAILED);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string when the service call throws, including a NullReferenceException
        /// while the service object is still null.
        /// </summary>
        private string MakeSerialNo()
        {
            uint glId = 0;
            try
            {
                 _licService.GetGlobalId(out glId);
            }
            catch (Exception)
            {
                return string.Empty;
            }
            return MakeDisplaySerialNumber(glId);
        }
        
        private string MakeDisplaySerialNumber(uint uSerNumber)
        {
            _uSerNumber = uSerNumber;

            StringBuilder strSerNumber = new StringBuilder(uSerNumber.ToString());
            int nOffset = 10 - strSerNumber.Length;
            for (int i=0;i<nOffset;i++)
                strSerNumber.Insert(0,"0");
            
            strSerNumber.Insert(1, ".");
            strSerNumber.Insert(5, ".");
            strSerNumber.Insert(9, ".");

            return strSerNumber.ToString();
        }


		/// <summary>
		/// Reads global clicks, timer and license model, then queries each key in licArray and
		/// stores whether the service reported exactly 1. Results go into a separate dictionary
		/// first because setting SortedList values while enumerating its Keys invalidates the
		/// enumerator. The cast throws if the service object lacks IServiceEx2.
		/// </summary>
		private static bool UpdateLInfo(InfmonAPI.Service licService, SortedList<Licenses, bool> licArray, ref uint glClicks, ref uint glTimer, ref InfmonAPI.LicModelType dongleInfo )
		{
            InfmonAPI.IServiceEx2 serviceEx = (InfmonAPI.IServiceEx2)licService;
            serviceEx.GetGlobalClicks(out glClicks);
            serviceEx.GetGlobalTimer(out glTimer);
            serviceEx.GetLicenseModel(out dongleInfo);

            Dictionary<Licenses, bool> licenses = new Dictionary<Licenses, bool>();
            foreach (Licenses key in licArray.Keys)
            {
                int available = 0;
                serviceEx.IsLicenseAvailableEx((uint)key, 0, out available);
                licenses.Add(key, available == 1);
            }
			foreach (Licenses item in licenses.Keys)
			{
				licArray[item] = licenses[item];
			}
			return true;
		}
        #endregion

        /// <summary>
        /// Completion handle for one queued license check; Subject holds the license ID and stays
        /// -1 until set.
        /// </summary>
        class CheckAsyncResult : ICheckAsyncResult
        {
            public Object AsyncState
            {
                get { return null; }
            }

            public WaitHandle AsyncWaitHandle
            {
                get { return _done; }
            }

            public Boolean CompletedSynchronously
            {
                get { return false; }
            }

            public Boolean IsCompleted
            {
                // Non-blocking test of the event, so it turns true once SetDone has run.
                get { return _done.WaitOne(0); }
            }

            public void Dispose()
            {
                _done.Dispose();
            }

            public void SetDone()
            {
                _done.Set();
            }

            private ManualResetEvent _done = new ManualResetEvent(false);
            public Licenses Subject = unchecked((Licenses)(-1));
        }

    }

    /// <summary>
    /// Holds the global clicks and timer values under one lock; both start at MaxValue and are set
    /// together by each refresh, to zeros on a final failure.
    /// </summary>
    internal class GlobalInfSettings
    {
        private uint _clicks = uint.MaxValue;
        private uint _timer = uint.MaxValue;

        public uint GlobalClicks
        {
            get
            {
                uint ret = 0;
                lock (this)
                {
                    ret = _clicks;
                }
                return ret;
            }
        }

        public uint GlobalTimer
        {
            get
            {
                uint ret = 0;
                lock (this)
                {
                    ret = _timer;
                }
                return ret;
            }
        }

        /// <summary>
        /// Takes timer first and clicks second, matching the calls in UpdateLicenseCache.
        /// </summary>
        public void SetInfSettings(uint timer, uint clicks)
        {
            lock(this)
            {
                _clicks = clicks;
                _timer = timer;
            }
        }
    }
}
