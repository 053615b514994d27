/*
 * Hosts the printer view of the output page: a printer list, the calibration list of the selected
 * printer and a maintenance property editor, all kept in step with the system's update collector
 * and the shared selection pool. The constructor builds controls and registers menu commands, but
 * Init(ICPSystem) must run afterwards: it attaches the update, paper and selection handlers, loads
 * the list and replays any existing pool selection, while Exit detaches the update and selection
 * handlers again. Printer selection flows both ways, since list clicks publish to the pool and
 * pool events select list items, and the page detaches its own pool handler around each publish so
 * it does not process its own change. Actions that change a printer first request an exclusive
 * resource lock, then either fall back to a read-only dialog or stop when the lock is refused.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BasicTools.Help;
using BasicTools.Logging;
using CPTools.ProductInfo;
using CPTools.ProductInfo.Boundaries;
using QUARORIO;
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Calibration;
using QUARORIO.CP.CaliWizardTools;
using QUARORIO.CP.Controller;
using QUARORIO.CP.DatabaseTab;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.Dialogs.Media;
using QUARORIO.CP.Dialogs.OpenImageDlg;
using QUARORIO.CP.Output;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Properties;
using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.Printer.Epson;
using QUARORIO.CPTypes.Printer.Paper;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.PropertyEditor;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.DeviceCalibration;
using QUARORIO.Dialogs;
using QUARORIO.Dialogs.CaliWizard;
using QUARORIO.Localized.Resources;
using QUARORIO.Selection;
using QUARORIO.Tools;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;
using Resources = QUARORIO.Localized.Resources;

namespace QUARORIO.CP.GUIElements
{
	/// <summary>
	/// User control for the output printer page, whom contain all functionalities for printer, calibration, and
	/// a list of calibrations.
	/// </summary>
	[QUARORIOContextHelp("44")]
	[Log("Printer")]
	public class OutputPrinterPage : QuarorioPersistentUserControl, IOutputTabPage
	{
		private const string printersKey = @"SOFTWARE\QUARORIO\QUARORIO ColorProof 05\Printers";
		
		/// <summary>
		/// Command names used with the application menu control: Printer.Add is executed from this
		/// page, while the others are registered in InitMenuHandlers so that menu and toolbar
		/// commands reach this page's handlers.
		/// </summary>
		private const string PRINTER_ADD_STR = "Printer.Add";
		private const string PRINTER_CALIBRATE_STR = "Printer.Calibrate";

		private const string PRINTER_ADD_CALI_STR = "Printer.AddCali";
		private const string PRINTER_REMOVE_CALI_STR = "Printer.RemoveCali";
		private const string PRINTER_REMOVE_CALI_TOOLBAR_STR = "Printer.RemoveCaliToolBar";
		private const string ADD_CALI_FILE_UNSUPPORTED_STR = "Adding calibration files is currently unsupported.";

		/// <summary>
		/// The CPSystem - frequently used for reference for access to components inside the system
		/// </summary>
		private ICPSystem _cpSystem = null;

		/// <summary>
		/// The toolbar with printer functionalities vulnerable to export
		/// </summary>
		private UserControl mToolBar = null;

		/// <summary>
		/// Created in Init(ICPSystem) from the system; it builds the wizard start parameters and
		/// launches both the manual calibration wizard and the white linearization wizard.
		/// </summary>
		private CaliWizardSupport mCaliSupport = null;

		/// <summary>
		/// Maps a printer ID to its list item. ReloadPrinterList rebuilds it together with the
		/// list, and update, paper and selection handlers use it to find the item for an ID. Item
		/// selection handlers are attached and detached by iterating this map, so it must hold
		/// exactly the items shown in the list.
		/// </summary>
		private Dictionary<Guid, QuarorioListViewPrinterItem> mPrinterItems = new Dictionary<Guid, QuarorioListViewPrinterItem>();

		/// <summary>
		/// True if user clicked inside printer list
		/// </summary>
		private bool mIsPrinterListInFocus = false;

		/// <summary>
		/// Determines the page's state
		/// </summary>
		bool mActive = true;

		/// <summary>
		/// Current list item and calibration row; CleanSelection resets both together with the
		/// matching Guid fields below.
		/// </summary>
		private QuarorioListViewPrinterItem mSelectedPrinterItem = null;
		private CalibrationItemRow mSelectedCaliItem = null;

		/// <summary>
		/// Selection pool channels: printer selection is both published and subscribed under
		/// OutputPrinter, while calibration selection is only published, under CaliSet.
		/// </summary>
		private ISelectionPublish<QUARORIO.Selection.SelectionItem> mPublishPrinter = null;
		private ISelectionSubscribe<QUARORIO.Selection.SelectionItem> mSubscribePrinter = null;
		private ISelectionPublish<QUARORIO.Selection.SelectionItem> mPublishCaliSet = null;

		/// <summary>
		/// Guid.Empty means nothing is selected, and most methods check for it before asking the
		/// pool. The "last" fields keep the previous ID after CleanSelection empties the current
		/// one, so a deselection can still be published with the ID that was selected.
		/// </summary>
		private Guid mSelectedPrinter = Guid.Empty;
		private Guid mLastSelectedPrinter = Guid.Empty;
		private Guid mSelectedCali = Guid.Empty;
		private Guid mLastSelectedCali = Guid.Empty;

		/// <summary>
		/// Created once with the page and shown non-modally by the assistant button handler.
		/// </summary>
		private CaliAssistantForm mCaliAssistantForm = new CaliAssistantForm();

		public OutputPrinterPage(ICPSystem cpSystem)
		{
			// Designer controls must exist before the parameterless Init applies palette colors to
			// them.
			InitializeComponent();

			// Palette colors replace the fixed colors that InitializeComponent has just set.
			Init();

			// Initialize the property editor
			this.mPrinterMaintPropEditor.FilterNumberTypes = true;
			this.mToolBar = new PrinterToolbar();
			// _cpSystem must be stored before SetupListViews and InitMenuHandlers, because both
			// use it.
			this._cpSystem = cpSystem;

			SetupListViews();

			// Make property editor use grid
			this.mPrinterMaintPropEditor.Grouped = true;

			// Menu command and action manager handlers are registered here, once per page, and
			// Exit does not detach them.
			InitMenuHandlers();

		    // Sets the description splitter position to the editor's current height at
		    // construction.
		    this.mPrinterMaintPropEditor.DescriptionSplitterPosition = mPrinterMaintPropEditor.Size.Height;
		}

		#region Clear ressources

        private void DisposePrivate()
		{
		}

		protected override void Dispose(bool disposing)
		{
			// Only an explicit dispose releases the designer components; event subscriptions are
			// detached by Exit, not here.
			if (disposing)
			{
				DisposePrivate();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

        /// <summary>
        /// Recolors the designer controls from the current product palette, so the colors follow
        /// the palette rather than the fixed values in InitializeComponent.
        /// </summary>
        private void Init()
        {
            mAddCalibrationToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CPTextColor);
            mAutoCalibrateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CPTextColor);
            mCaliAssistantButton.BackColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor); 
            mCalibrateToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CPTextColor);
            mCalibrationSeparatorToolStripMenuItem.BackColor = ProductPalette.Current.GetColor(ProductColors.CPGridCaptionColor);
            mCaliListView.BackColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor);
            mPrinterListView.AlternateItemBackColor = ProductPalette.Current.GetColor(ProductColors.CPAlternateContentColor); 
            mPrinterListView.BackColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor);
            mPrinterListView.HeaderColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor);
            mPrinterMaintPropEditor.CategoryBackColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor);
            mPrinterMaintPropEditor.FrameBackColor = ProductPalette.Current.GetColor(ProductColors.CPContentColor);
            mPrinterMaintPropEditor.PropertyDescriptionBackColor = ProductPalette.Current.GetColor(ProductColors.CPAlternateContentColor);
            mRemoveCalibrationToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.CPTextColor);
        }

		/// <summary>
		/// The getter reports the live splitter position for persisting; the setter only stores the
		/// loaded value, which OutputPrinterPage_Resize later applies after clamping it to the
		/// splitter's panel limits.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "ListFromDetailSplitterDistance", NodePath = nameof(Settings))]
		public int ListFromDetailSplitterDistance 
		{ 
			get => mListFromDetailSplitter.SplitterDistance; 
			set => _listFromDetailSplitterDistanceValue = value;
		}
		private int _listFromDetailSplitterDistanceValue;

		/// <summary>
		/// Same split as the property above: the live value is read from the inner splitter, and
		/// the stored value is applied by UpdateCaliFromServiceSpliter.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "CaliFromServiceSplitterDistance", NodePath = nameof(Settings))]
		public int CaliFromServiceSplitterDistance 
		{ 
			get => mCaliFromServiceSplitter.SplitterDistance; 
			set => _caliFromServiceSplitterDistanceValue = value;
		}
		private int _caliFromServiceSplitterDistanceValue;

		#region IOutputTabPage members

		/// <summary>
		/// Sets one tab page visible
		/// </summary>
		public bool Active
		{
			get => mActive;
            // Becoming active reloads the maintenance editor and calibration list for the current
            // selection; deactivating only records the flag.
            set
            {
                mActive = value;
            
                if (mActive)
                {
                    ShowContent();
                }
            }
        }

		/// <summary>
		/// (Basic)Toolbar for current control
		/// </summary>
		public UserControl ToolBar
		{
			get => mToolBar;
        }			

		/// <summary>
		/// (Default) System constructor call
		/// </summary>
		/// <param name="nothing"></param>
		public void Init(ICPSystem nothing)
		{
		    // The argument is ignored; the system stored by the constructor is used for every
		    // subscription here.
		    this._cpSystem.UpdatesCollector.UpdatesPrinterCaliEvent += new UpdatesDelegate(UpdatesCollector_UpdatesPrinterCaliEvent);
		    // Paper changes affect the displayed printer names
		    this._cpSystem.SystemPools.PaperPool.PaperPoolChanged += new EventHandler<EntityChangedEventArgs>(PaperPool_PaperPoolChanged);
            // The selection timer makes calibration selection asynchronous: OnCaliSelected starts
            // it, and SelectionTimerTick stops it after 100 ms and publishes the selection, so
            // publishing happens after the click handler has returned.
            _selectionTimer.Interval = 100;
            _selectionTimer.Tick += SelectionTimerTick;
            
            // CaliWizardSupport needs the system, so it is created here rather than in the
            // constructor.
            mCaliSupport = new CaliWizardSupport(_cpSystem);

		    // On the first call mSelectedPrinter is still empty, so no item is preselected here;
		    // SetSelectedPrinterItem below applies any selection the pool already holds.
		    ReloadPrinterList();

			this._cpSystem.UpdatesCollector.UpdatesPrinterEvent += new UpdatesDelegate(OnPrinterChanged);
			this._cpSystem.UpdatesCollector.UpdatesPrintStatusEvent += new UpdatesDelegate(OnPrinterChanged);
			
			// Subscribing and publishing on the same OutputPrinter type lets this page follow
			// printer selections made elsewhere and announce its own.
			mSubscribePrinter = _cpSystem.SystemPools.SelectionPool.Subscribe(SelectableType.OutputPrinter);
			mSubscribePrinter.SelectionEvent += new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(SubscribePrinterSelectionEvent);
			mPublishPrinter = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.OutputPrinter);

		    mPublishCaliSet = _cpSystem.SystemPools.SelectionPool.Publish(SelectableType.CaliSet);

		    // Replays the pool's current printer selection through the same handler that a live
		    // selection event uses.
		    this.SetSelectedPrinterItem();

			// Snapshot that OutputPrinterPage_VisibleChanged compares against, so the calibration
			// list is refreshed when the restore setting changed while the page was hidden.
			_enableCalibrationRestore = this._cpSystem.DefaultViewSettings.EnableCalibrationRestore;

		    this.VisibleChanged += new EventHandler(OutputPrinterPage_VisibleChanged);

		    ShowContent();
		}

		/// <summary>
		/// Unsubscribe events for this form.
		/// Called when the page is no longer visible 
		/// </summary>
		public void Exit()
		{
            // Delegates built from the same method and target compare equal, so these removals
            // detach the handlers that Init added.
            this._selectionTimer.Tick -= SelectionTimerTick;

			if(_cpSystem != null && _cpSystem.UpdatesCollector != null)
			{
				_cpSystem.UpdatesCollector.UpdatesPrinterCaliEvent -= new UpdatesDelegate(UpdatesCollector_UpdatesPrinterCaliEvent);
				_cpSystem.UpdatesCollector.UpdatesPrinterEvent -= new UpdatesDelegate(OnPrinterChanged);
				_cpSystem.UpdatesCollector.UpdatesPrintStatusEvent -= new UpdatesDelegate(OnPrinterChanged);
			}

			if(mSubscribePrinter != null)
			{
				mSubscribePrinter.SelectionEvent -= new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(SubscribePrinterSelectionEvent);
			}
		}

		/// <summary>
		/// Notify the page when a printer has changed
		/// </summary>
		public void UpdatePrinter()
		{
			// Refreshes both panes for mSelectedPrinter, then lets the output action manager and
			// this page's menu items recompute their enabled state from the new selection.
			GenericTrace.StaticTrace(this, TraceLevels.Verbose, "UpdatePrinter");

			ReloadMaintenanceSettings();
			RefreshCalibrationList();

			AppForm.Controling.Main.OutputActionManager.UpdateUI();

			EnableDisableButtons();
		}

		#endregion

		/// <summary>
		/// Returns True when printer list is in focus
		/// </summary>
		/// <returns></returns>
		public bool IsPrintersListInFocus()
		{
			return mIsPrinterListInFocus;
		}

		/// <summary>
		/// Returns true if maintenance list contains focus
		/// </summary>
		/// <returns></returns>
		public bool IsMaintPropEditorInFocus()
		{
			return mPrinterMaintPropEditor.ContainsFocus;
		}

		#region Reload lists

		/// <summary>
		/// Context method that reloads current printers list.
		/// </summary>
		private void ReloadPrinterList()
		{
			// Rebuilds the whole list from the pool, sorted by name, and restores the previous
			// selection by ID when that printer still exists.
			GenericTrace.StaticTrace(this, TraceLevels.Verbose, "ReloadPrinterList");

			PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
			// A null array from the pool leaves the current list, selection and handlers
			// untouched.
			if (printers == null)
				return;

            // The current item is deselected and the item selection handlers are detached before
            // the list is cleared and refilled, so marking the restored item as selected further
            // down does not run OnPrinterSelected.
            mPrinterListView.SetDeselectedItem(mPrinterListView.GetSelectedItem());

		    LogOutPrinterItemSelection();

            mPrinterItems.Clear();
			mPrinterListView.ClearItems();
			// The calibration list is cleared too; it is reloaded only if the previous printer is
			// found again and UpdatePrinter runs.
			mCaliListView.Clear();

			List<PrinterBase> sortedPrinters = PrinterUtil.GetPrinterListSortedByName(printers);
			foreach (PrinterBase printer in sortedPrinters)
			{
				// Removing before adding keeps exactly one handler per printmode configuration
				// across repeated reloads of the same printer objects.
				printer.CurrentPrintmodeConfigurationForCaliset.NeedsCalibrationChanged -= OnNeedsCaliChanged;
				printer.CurrentPrintmodeConfigurationForCaliset.NeedsCalibrationChanged += OnNeedsCaliChanged;

			    QuarorioListViewPrinterItem item = AddPrinterToList(printer);

			    // Matching the stored ID restores the selection after the rebuild, and
			    // UpdatePrinter then reloads both panes for it.
			    if (printer.PrinterID == mSelectedPrinter)
			    {
			        item.IsSelected = true;
                    UpdatePrinter();
			    }
			}

			// Admin mode settings are applied after every item exists, because they override the
			// button states set in AddPrinterToList.
			SetupAdminMode();
		    LogInPrinterItemSelection();
		}

        /// <summary>
        /// Attaches OnPrinterSelected and OnPrinterDeselected to every item in mPrinterItems; it is
        /// paired with LogOutPrinterItemSelection around rebuilds and pool-driven selection changes
        /// so that programmatic selection does not loop back into publishing.
        /// </summary>
        private void LogInPrinterItemSelection()
        {
            foreach (KeyValuePair<Guid, QuarorioListViewPrinterItem> item in mPrinterItems)
            {
                item.Value.ItemSelectedEvent += OnPrinterSelected;
                item.Value.ItemDeselectedEvent += OnPrinterDeselected;
            }
        }

        /// <summary>
        /// Counterpart of LogInPrinterItemSelection; because both iterate mPrinterItems, they must
        /// run while the map holds the same items.
        /// </summary>
        private void LogOutPrinterItemSelection()
        {
            foreach (KeyValuePair<Guid, QuarorioListViewPrinterItem> item in mPrinterItems)
            {
                item.Value.ItemSelectedEvent -= OnPrinterSelected;
                item.Value.ItemDeselectedEvent -= OnPrinterDeselected;
            }
        }


	    /// <summary>
		/// Refreshes content on current page.
		/// </summary>
		private void ShowContent()
		{
			// Reloads only the detail panes, not the printer list, for whatever mSelectedPrinter
			// currently holds.
			ReloadMaintenanceSettings();
			RefreshCalibrationList();
		}

		/// <summary>
		/// Resets the selection fields and hides the assistant button, but does not change the list
		/// controls or the selection pool; callers deselect items and publish on their own.
		/// </summary>
		private void CleanSelection()
		{
		    mSelectedPrinter = Guid.Empty;
			mSelectedPrinterItem = null;
			mPrinterNameLabel.Text = string.Empty;
			mCaliAssistantButton.Visible = false;
					
			mSelectedCali = Guid.Empty;
			mSelectedCaliItem = null;
		}

		/// <summary>
		/// Reloads printer misc settings(control result strip)
		/// </summary>
		private void ReloadMaintenanceSettings()
		{
			// The value-changed handler is detached first and attached again only when a page is
			// shown, so repeated reloads keep at most one subscription, including the one the
			// designer attaches.
			mPrinterMaintPropEditor.OnPropertyValueChanged -= MaintenancePropertyValueChanged;

		    // With no selection the editor is emptied and the handler stays detached.
		    if (mSelectedPrinter == Guid.Empty)
			{
				mPrinterMaintPropEditor.PropertyObject = null;
                mPrinterMaintPropEditor.Tag = null;
				return;
			}

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
			if (printer != null && printer.IsMaintenanceSupported())
			{
				// The auto-calibration status is filtered only when the printer has exactly one
				// maintenance object of one of the four type names below and that object's
				// AreCalibrationRulesPreffered returns false; every other case leaves the filter
				// off.
				bool filterAutoCaliStatus = false;
				if (printer.MaintenanceList.Count == 1)
				{
					// Compared by runtime type name, so a subclass of one of these types does not
					// match.
					Type type = printer.MaintenanceList.ElementAt(0).GetType();
					if (type.Name == "ESCPx500Maintenance" || 
					    type.Name == "Ex900Maintenance" || 
					    type.Name == "HPZMaintenanceObject" ||
						type.Name == "CanoniPFx400WithInternalMdMaintenance")
					{
						IAutoCalibrationSettings autoCaliSettings = printer.MaintenanceList[0] as IAutoCalibrationSettings;
						if (autoCaliSettings != null)
						{
							filterAutoCaliStatus = autoCaliSettings.AreCalibrationRulesPreffered() == false;    
						}
					}
				}
				
				// The page is built from the maintenance list in the current admin mode; a null
				// result leaves the editor empty, just like an unsupported printer.
				var maintPage = QUARORIO.CPTypes.PropertyEditor.PrinterProperties.GetMaintenancePage(
					printer.MaintenanceList, 
					ResourceTypes.GetPrinterPropertiesRessourceType(),
					filterAutoCaliStatus, 
					_cpSystem.AdminMode);

				if (maintPage != null)
				{
					mPrinterMaintPropEditor.PropertyObject = maintPage;
					mPrinterMaintPropEditor.OnPropertyValueChanged += MaintenancePropertyValueChanged;
					return;
				}
			}

			mPrinterMaintPropEditor.PropertyObject = null;
			mPrinterMaintPropEditor.Tag = null;
		}		

		/// <summary>
		/// Context method that executes a refresh on calibration list. Can be called 
		/// inside OnUpdateEvents so it can know of no wait for this refresh on collection 
		/// </summary>
		private delegate void RefreshCalibrationListDelegate();

		/// <summary>
		/// Checks whether a GUI refresh is required - used inside OnUpdateEvents context
		/// </summary>
		private void RefreshCalibrationListOnGUI()
		{
			// InvokeRequiredShort yields three states: null when the control has no handle yet,
			// true on a foreign thread (the refresh is queued with BeginInvoke) and false on the
			// UI thread (it runs now).
			bool? invokeStatus = InvokeCheck.InvokeRequiredShort(this);
			if (invokeStatus == null)
				this.HandleCreated += new EventHandler(OnHandleCreated);
			if (invokeStatus == true)
			{
				BeginInvoke(new RefreshCalibrationListDelegate(RefreshCalibrationList), null);
			}
			else if (invokeStatus == false)
			{
				RefreshCalibrationList();
			}
		}

		/// <summary>
		/// Reloads the calibration list of the selected printer
		/// </summary>
		private void RefreshCalibrationList()
		{
			// All list handlers are detached first and attached again only after a printer has
			// been loaded. With no selection or an unknown printer they stay detached, and the
			// list keeps whatever it showed before.
			mCaliListView.CalibrationEvent -= CalibrationItemCalibrationEvent;
			mCaliListView.AutoCalibrationWizardEvent -= CalibrationItemAutoCalibrationWizardEvent;
			mCaliListView.WhiteLinearizationEvent -= CalibrationItemWhiteLinearizationEvent;
			mCaliListView.CalibrationImportEvent -= CalibrationItemCalibrationImportEvent;
			mCaliListView.CheckCalibrationEvent -= CalibrationItemCheckCalibrationEvent;
			mCaliListView.ItemSelected -= OnCaliSelected;

			if (mSelectedPrinter == Guid.Empty)
				return;

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
			if (printer == null)
				return;

			// The list is rebuilt for this printer before the handlers are attached again, so
			// building it raises nothing on this page.
			mCaliListView.SetCalibrationListForPrinter(printer);

			mCaliListView.CalibrationEvent += CalibrationItemCalibrationEvent;
			mCaliListView.AutoCalibrationWizardEvent += CalibrationItemAutoCalibrationWizardEvent;
			mCaliListView.WhiteLinearizationEvent += CalibrationItemWhiteLinearizationEvent;
			mCaliListView.CalibrationImportEvent += CalibrationItemCalibrationImportEvent;
			mCaliListView.CheckCalibrationEvent += CalibrationItemCheckCalibrationEvent;
			mCaliListView.ItemSelected += OnCaliSelected;
		}
		#endregion

		#region Printer settings

		/// <summary>
		/// Opens up the printer properties dialog.
		/// </summary>
		private void Configure(Guid printerID)
		{
			// An empty ID returns quietly, while an ID unknown to the pool shows an error instead.
			if (printerID == Guid.Empty)
				return;

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
			if (printer == null)
			{
				MessageBox.Show(this, Resources.Properties.Resources.CannotShowPrinterProps, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// A fresh GUID identifies this lock request, and UnLockResources releases it by that
			// same GUID once the dialog closes.
			Guid resourceRequestingGuid = Guid.NewGuid();
			bool printerLocked = false;
			IList<Guid> lockResourceList = new List<Guid>(1);
			lockResourceList.Add(printerID);

			IQuarorioResult result = _cpSystem.SystemResourceManager.ExclusivelyLockResource(resourceRequestingGuid,
			lockResourceList,
			ResourceConsumerID.OutputPage, "Output page locking printer on properties change", out printerLocked);

			// A failed lock call is traced and then handled exactly like a refused lock.
			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				printerLocked = false;
			}

			if (!printerLocked)
			{
				MessageBox.Show(Resources.Properties.Resources.OutputPage_Error_PrinterLockedOnSettingsChange, _cpSystem.ProductInfo.ProductCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			// Without the lock the dialog still opens, only read-only, instead of being cancelled.
			DialogAccessLevel dialogAccessLevel = printerLocked ? DialogAccessLevel.ReadWrite : DialogAccessLevel.ReadOnly;

			PrinterDialogController controller = new PrinterDialogController(AppForm.Controller, dialogAccessLevel);
			controller.Init(printerID, false);

			using (var pd = new PrinterDialog())
			{
				pd.Init(controller);
				pd.ShowDialog(this);
			}

			QUARORIO.Tools.RefreshHelper.RefreshParent(this);

			// The lock is held for the whole modal dialog and released only when it was actually
			// granted.
			if (printerLocked)
			{
				_cpSystem.SystemResourceManager.UnLockResources(resourceRequestingGuid);
			}

            // The dialog may have renamed the printer, so the list item and the name label are
            // updated from the printer the pool holds now (the dialog stored its edited copy).
            if (mSelectedPrinterItem != null)
            {
                this.RefreshPrinterSelectionIfNameChanged(_cpSystem.SystemPools.PrinterPool.GetPrinter(printerID));
            }
		}

        /// <summary>
        /// Compares the full formatted item text (name, paper and ink), so a paper or ink change
        /// also updates the item, while the label shows only the bare printer name. The main
        /// window's printer view is refreshed in every case, changed or not.
        /// </summary>
        private void RefreshPrinterSelectionIfNameChanged(PrinterBase printer)
        {
            var printerName = FormatItemName(printer);
            if (printerName != mSelectedPrinterItem.PrinterName)
            {
                mSelectedPrinterItem.PrinterName = printerName;
                mPrinterNameLabel.Text = printer.PrinterName;
                mCaliAssistantButton.Visible = true;
            }

            QUARORIO.CP.AppForm.Controling.RefreshPrinter();
        }

        /// <summary>
        /// Unlike Configure, a refused lock still opens the paper dialog read-only and nothing is
        /// applied afterwards; the default calibration is created and the item refreshed only when
        /// the lock was held and the dialog returned OK.
        /// </summary>
        private void ChangePaper(Guid printerID)
		{
			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
			// Printers licensed as ProcessServerDatabase are skipped entirely, without a message.
			if (printerID == Guid.Empty || printer.License == Licenses.ProcessServerDatabase)
				return;

			Guid resourceRequestingGuid = Guid.NewGuid();
			bool printerLocked = false;
			IList<Guid> lockResourceList = new List<Guid>(1);
			lockResourceList.Add(printerID);

			IQuarorioResult result = _cpSystem.SystemResourceManager.ExclusivelyLockResource(resourceRequestingGuid,
				 lockResourceList,
				 ResourceConsumerID.OutputPage, "Output page locking printer on media change", out printerLocked);

			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				printerLocked = false;
			}

			DialogAccessLevel dialogAccessLevel = DialogAccessLevel.ReadWrite;

			if (!printerLocked)
			{
				MessageBox.Show(Resources.Properties.Resources.OutputPage_Error_PrinterLockedOnPaperChange, _cpSystem.ProductInfo.ProductCaption,
					MessageBoxButtons.OK, MessageBoxIcon.Information);

				dialogAccessLevel = DialogAccessLevel.ReadOnly;
			}

			PaperChangeDialogController controller = new PaperChangeDialogController(AppForm.Controller, dialogAccessLevel);
			controller.Init(printerID);

			PaperChangeDialog pcd = new PaperChangeDialog();
			pcd.Init(controller);
			pcd.ShowDialog(this);

			QUARORIO.Tools.RefreshHelper.RefreshParent(this);

			if (printerLocked)
			{
				if (pcd.DialogResult == DialogResult.OK)
				{
					// The default calibration is created before UpdatePrinter, so the refreshed
					// calibration list already includes it.
					_cpSystem.SystemPools.PrinterPool.CreateDefaultPrinterCali(printerID);

					if (mSelectedPrinterItem != null)
					{
					    this.UpdatePrinter();

					    this.SetPrinterItemStatus(
					        _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter),
					        mSelectedPrinterItem);
					}
				}
				// With the lock held, it is released whether the dialog was confirmed or
				// cancelled.
				_cpSystem.SystemResourceManager.UnLockResources(resourceRequestingGuid);
			}
		}

		/// <summary>
		/// Syncs the media settings of the printer with the active media obtained from the EP's EDC
		/// </summary>
		/// <param name="printerID"></param>
		private void SyncActiveMedia(Guid printerID)
		{
			// Only printers implementing IEpDashboardSync take part; for any other printer the
			// call does nothing. Unlike the paper dialog, this path requires the lock and returns
			// after a notice when it is refused.
			if (printerID != Guid.Empty)
			{
				PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerID);
				if (printer is IEpDashboardSync)
				{
					Guid resourceRequestingGuid = Guid.NewGuid();
					bool printerLocked = false;
					IList<Guid> lockResourceList = new List<Guid>(1);
					lockResourceList.Add(printerID);

					IQuarorioResult result = _cpSystem.SystemResourceManager.ExclusivelyLockResource(resourceRequestingGuid,
						 lockResourceList,
						 ResourceConsumerID.OutputPage, "Output page locking printer on media change", out printerLocked);

					if (!result.Succeeded)
					{
						GenericTrace.StaticTrace(this, result);
						printerLocked = false;
					}

					if (!printerLocked)
					{
						MessageBox.Show(
							Resources.Properties.Resources.OutputPage_Error_PrinterLockedOnPaperChange,
							_cpSystem.ProductInfo.ProductCaption,
							MessageBoxButtons.OK, 
							MessageBoxIcon.Information);
						return;
					}

					// A null active media is reported as no connection, and no change is made.
					SyncMediaGUIContainer activeMedia = (printer as IEpDashboardSync).GetActiveMedia();
					if (activeMedia != null)
					{
						// The active media is matched to the paper pool by its name; a name
						// missing from the pool is only reported.
						PaperTypeClass paperType = _cpSystem.SystemPools.PaperPool.GetPaperType(activeMedia.MediaName);
						if(paperType == null)
						{
							MessageBox.Show(
								Resources.Properties.Resources.ActiveMediaNotInDb, 
								Resources.Properties.Resources.SyncActiveMedia, 
								MessageBoxButtons.OK,
								MessageBoxIcon.Information);
						}
						else
						{
							// The change is made on the object returned by ClonePrinter and
							// submitted through UpdatePrinterPool.
							PrinterBase updatedPrinter = _cpSystem.SystemPools.PrinterPool.ClonePrinter(printerID);
							
							if (updatedPrinter.Media.PaperType == paperType.ID)
							{
								MessageBox.Show(
									Resources.Properties.Resources.ActiveMediaSelected, 
									Resources.Properties.Resources.SyncActiveMedia, 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Information);
							}
							else
							{
								DialogResult syncResult = MessageBox.Show(
									Resources.Properties.Resources.SyncActiveMediaNow,
									Resources.Properties.Resources.SyncActiveMedia, 
									MessageBoxButtons.YesNo);

								if (syncResult == DialogResult.Yes)
								{
									// When the current paper size is not offered by the new paper
									// type, the first key of its Sizes is taken; the type itself
									// is then switched.
									if (! paperType.Sizes.ContainsKey(updatedPrinter.Media.PaperSize))
									{
										updatedPrinter.Media.PaperSize = paperType.Sizes.Keys.First();
									}

									updatedPrinter.Media.PaperType = paperType.ID;
									// A failed update, or an exception thrown by it, is only
									// logged and not shown to the user.
									try
									{
										IQuarorioResult updateResult = _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(updatedPrinter);
										if (!updateResult.Succeeded)
										{
											Logging.Log("OutputPrinterPage.SyncActiveMedia UpdatePrinterPool failed");
										}
									}
									catch (Exception e)
									{
										Logging.LogException(e);
									}
								}
							}
						}
					}
					else
					{
						MessageBox.Show(
							Resources.Properties.Resources.NoEcdConnection, 
							Resources.Properties.Resources.SyncActiveMedia, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Information);
					}

					// Every path that reaches this point holds the lock, including the purely
					// informative branches, so the default calibration is created and the item
					// refreshed even when the media was left unchanged.
					if (printerLocked)
					{
						_cpSystem.SystemPools.PrinterPool.CreateDefaultPrinterCali(printerID);
						if (mSelectedPrinterItem != null)
						{
							this.UpdatePrinter();
							this.SetPrinterItemStatus(_cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter), mSelectedPrinterItem);
						}

						_cpSystem.SystemResourceManager.UnLockResources(resourceRequestingGuid);
					}
				}
			}
		}

		/// <summary>
		/// Executes a calibration to a printer-printmode
		/// </summary>
		private void Calibrate(Guid caliSet, Guid caliFile)
		{
			// The printer comes from the page selection, while caliSet and caliFile come from the
			// row that triggered the call.
			if (mSelectedPrinter == Guid.Empty)
				return;

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);

			if (printer == null)
				return;
			// The network warning only informs; the calibration continues once it is closed.
			if (printer.NetworkQualityState != NetworkQuality.Optimal && _cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser)
			{
				MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.StartCalibrationeWhenPrinterNetworkIslowQuality,
					_cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			StringCollection measureDeviceObjects = new StringCollection();
			// Reload reads the saved settings before the device list is read; with no device
			// chosen, an error is shown and the wizard is not started.
			Settings.Default.Reload();

			if (Settings.Default.Default_UsedMeasurementDevices != null && Settings.Default.Default_UsedMeasurementDevices.Count > 0)
			{
				// The device names are copied through an array because StringCollection.AddRange
				// takes a string array.
				string[] measureDevicesList = new string[Settings.Default.Default_UsedMeasurementDevices.Count];
				Settings.Default.Default_UsedMeasurementDevices.CopyTo(measureDevicesList, 0);
				measureDeviceObjects.AddRange(measureDevicesList);
			}
			else
			{
				MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.CaliWizard_NoDevice_Selected, _cpSystem.ProductInfo.ProductCaption,
				MessageBoxButtons.OK, MessageBoxIcon.Error);

				return;
			}

			CaliWizardStartParams wizardStartParams;
			QUARORIOPropertyItemCollection measureDevs;

			// PreLinType.None selects plain calibration start parameters; a failure is traced and
			// shown with the result's user message.
			IQuarorioResult result = mCaliSupport.GetStartParameter(mSelectedPrinter, caliSet, caliFile, measureDeviceObjects, PreLinType.None, out wizardStartParams, out measureDevs);

			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				MessageBox.Show(Resources.Properties.Resources.CaliWizard_Startup_FailedFormat(result.UserMessage), _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Null outputs after a successful call are only traced, and the wizard is still
			// started with them.
			GenericTrace.StaticTraceIf(wizardStartParams == null, this, TraceLevels.Error, "Internal Error: wizardStartParams is null");
			GenericTrace.StaticTraceIf(measureDevs == null, this, TraceLevels.Error, "Internal Error: measureDevs is null");

			// Whether the printer's ink color domain contains white is passed on to the wizard
			// launcher.
			bool isWhiteInInkSet = printer.Model.InkColorDomain.IsWhiteInInkColorDomain();

			result = mCaliSupport.StartCalibratePrinter(wizardStartParams, measureDevs,
				false, isWhiteInInkSet);

			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				MessageBox.Show(Resources.Properties.Resources.CaliWizard_Startup_FailedFormat(result.UserMessage), _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Executes a white linearization to a printer-printmode
		/// </summary>
		private void WhiteLinearization(Guid caliSet, Guid caliFile)
		{
			if (mSelectedPrinter == Guid.Empty)
				return;

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);

			if (printer == null)
				return;

			// Unlike Calibrate, an empty device list does not stop here;
			// GetLinearizationStartParameter receives the empty collection.
			StringCollection measureDeviceObjects = new StringCollection();
			Settings.Default.Reload();
			if (Settings.Default.Default_UsedMeasurementDevices != null && Settings.Default.Default_UsedMeasurementDevices.Count > 0)
			{
				string[] measureDevicesList = new string[Settings.Default.Default_UsedMeasurementDevices.Count];
				Settings.Default.Default_UsedMeasurementDevices.CopyTo(measureDevicesList, 0);
				measureDeviceObjects.AddRange(measureDevicesList);
			}

			CaliWizardStartParams wizardStartParams;
			QUARORIOPropertyItemCollection measureDevs;

			IQuarorioResult result = mCaliSupport.GetLinearizationStartParameter(mSelectedPrinter, caliSet, caliFile, measureDeviceObjects, PreLinType.WhiteLinearization, out wizardStartParams, out measureDevs);

			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				MessageBox.Show(string.Format(Resources.Properties.Resources.SentenceFormat, Resources.Properties.Resources.WhiteLinWizard_Startup_Failed, result.UserMessage), _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			GenericTrace.StaticTraceIf(wizardStartParams == null, this, TraceLevels.Error, "Internal Error: wizardStartParams is null");
			GenericTrace.StaticTraceIf(measureDevs == null, this, TraceLevels.Error, "Internal Error: measureDevs is null");

			// The same launcher as in Calibrate, called with the flags true and false instead of
			// false and the printer's white-ink check.
			result = mCaliSupport.StartCalibratePrinter(wizardStartParams, measureDevs, true, false);

			if (!result.Succeeded)
			{
				GenericTrace.StaticTrace(this, result);

				MessageBox.Show(string.Format(Resources.Properties.Resources.SentenceFormat, Resources.Properties.Resources.WhiteLinWizard_Startup_Failed, result.UserMessage), _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}		
		#endregion

		#region Imports/Exports calibrations

		private void CalibrationImport(Guid caliSet, Guid caliFile)
		{
			// Declare local variables
			string initialDirectory = String.Empty;
			// TranslateToAbsolutePath fills initialDirectory; if it stays empty, the dialog keeps
			// its default folder.
			PathType resultPathType = PathType.Invalid;
			// Get initialDirectory (absolute path)
			if (_cpSystem != null)
			{
				_cpSystem.PathTranslator.TranslateToAbsolutePath(Settings.Default.Default_Calibration_Profiles_Path, ref initialDirectory, ref resultPathType);
			}

			OpenFileDialog dlgOpenFile = new OpenFileDialog();
			dlgOpenFile.Title = Resources.Properties.Resources.ImportCalibrationFromFileDialogTitle;
			if (!String.IsNullOrEmpty(initialDirectory))
			{
				dlgOpenFile.InitialDirectory = initialDirectory;
			}
			dlgOpenFile.Filter = Resources.Properties.Resources.Dialogs_CaliContainer_MX3AndMXCFilter;

			// Two confirmations are needed: a file must be picked and the warning accepted, and &&
			// keeps the warning from appearing when the file dialog is cancelled.
			if (dlgOpenFile.ShowDialog() == DialogResult.OK && MessageBox.Show(Resources.Properties.Resources.ImportCalibrationFromFileWarning, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				ICalibrationImport calibrationImport = QUARORIO.DeviceCalibration.CalibrationImport.Create(_cpSystem);

				// Imports the file into the selected printer's entry identified by caliSet and
				// caliFile; only failures are reported.
				IQuarorioResult result = calibrationImport.CalibrationImportFromNewFile(mSelectedPrinter, caliSet,  caliFile, dlgOpenFile.FileName);
				if (!result.Succeeded)
				{
                    MessageBox.Show(result.UserMessage, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void AutoCalibrate(Guid caliSet, Guid caliID)
		{

			if (mSelectedPrinter == Guid.Empty)
			{
				GenericTrace.StaticTrace(this, TraceLevels.Error, "Printer not selected");
			}

			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
			// The network warning is skipped while the printer waits for input, and it closes
			// itself after 10000 ms if nobody dismisses it.
			if (printer != null && printer.NetworkQualityState != NetworkQuality.Optimal && printer.PrintStatus != PrinterStatusEnum.InputRequired && _cpSystem.SystemDefaults.ShowWarningsAboutNetworkQualityToUser)
			{
				AutoClosingMessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.StartCalibrationeWhenPrinterNetworkIslowQuality,
					_cpSystem.ProductInfo.ProductCaption, 10000, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

            var selCaliContainer = _cpSystem.SystemPools.CaliContainers.Get(caliSet);
			// The container is looked up from caliSet and passed with caliID; the CallSource marks
			// the call as coming from the output page.
			IQuarorioResult result = _cpSystem.AutoCaliWizardSupport.AutoCalibratePrinter(printer, selCaliContainer, caliID, CallSource.OutputPage);
			if (!result.Succeeded)
			{
				MessageBox.Show(this, result.UserMessage, Resources.Properties.Resources.StartAutoCaliWizardErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

				// After a failure the item status is refreshed only when the printer now has no
				// calibration at all; after success both the item and the calibration list are
				// always refreshed.
				if(!_cpSystem.SystemPools.PrinterPool.HasCalibration(printer))
				{
					SetPrinterItemStatus(printer, mSelectedPrinterItem);
				}
			}
			else
			{
				SetPrinterItemStatus(printer, mSelectedPrinterItem);
				RefreshCalibrationList();
			}
		}
		#endregion

		#region Selection handling

		private void SetSelectedPrinterItem()
		{
			// Copies the pool's current printer selection and, when there is one, feeds it to
			// SubscribePrinterSelectionEvent as a selection event, so startup follows the same
			// path as a live selection change.
			ISelectionQuery<QUARORIO.Selection.SelectionItem> selectionQuery = _cpSystem.SystemPools.SelectionPool.Query(SelectableType.OutputPrinter);
			IList<QUARORIO.Selection.SelectionItem> selectionList = new List<QUARORIO.Selection.SelectionItem>();

			if (selectionQuery != null)
			{
				foreach (QUARORIO.Selection.SelectionItem item in selectionQuery.SelectedItems)
				{
					selectionList.Add(item);
				}
			}

			if (selectionList.Count > 0)
				SubscribePrinterSelectionEvent(this, new SelectionEventArgs<QUARORIO.Selection.SelectionItem>(true, false, selectionList));


		}

		/// <summary>
		/// Swithes calibration selection
		/// </summary>
		private void SwitchSelectionCalibration()
		{
			// Publishes the calibration selection under CaliSet: the current ID with both flags
			// true, or, when nothing is selected, the last ID with both flags false, which reports
			// a deselection.
			List<QUARORIO.Selection.SelectionItem> selectedItems = new List<QUARORIO.Selection.SelectionItem>();
			if (mSelectedCali != Guid.Empty)
			{
				selectedItems.Add(new QUARORIO.Selection.SelectionItem(mSelectedCali, SelectableType.CaliSet, SelectionSource.FromOutputTab));//select the calibration
				mPublishCaliSet.SetSelection(selectedItems,true, true);
			}
			else
			{	//deselect the last selected calibration
				selectedItems.Add(new QUARORIO.Selection.SelectionItem(mLastSelectedCali, SelectableType.CaliSet, SelectionSource.FromOutputTab));
				mPublishCaliSet.SetSelection(selectedItems, false, false);
			}

			// Menu item states are recomputed after every publish so they match the new
			// calibration selection.
			AppForm.Controling.Main.OutputActionManager.UpdateUI();
		    EnableDisableButtons();
		}
		
		#endregion

		#region Local context methods

		/// <summary>
		/// (Load) Setup controls&UserControl behaviour
		/// </summary> 
		private void SetupListViews()
		{
		    mPrinterListView.AddColumn(Resources.Properties.Resources.AvailablePrinters);
		    // The printer list shares the main window's output context menu, while the calibration
		    // list gets this page's own menu below.
		    mPrinterListView.ContextMenuStrip = AppForm.Controling.Main.OutputContextMenu;

		    // Setup the cali list
		    mCaliListView.Init(_cpSystem);

			// The Opening handler disables the calibration menu whenever no printer is selected.
			mCalibrationContextMenuStrip.Opening += OnCalibrationContextMenuStripOpening;
			mCaliListView.ContextMenuStrip = mCalibrationContextMenuStrip;
		}

		/// <summary>
		/// Use this method to add the item in the list.
		/// </summary>
		/// <param name="printer">Printer of the item created</param>
		private QuarorioListViewPrinterItem AddPrinterToList(PrinterBase printer)
		{
            QuarorioListViewPrinterItem item = new QuarorioListViewPrinterItem();

		    // TagInfo carries the printer ID and its last known status; handlers read the ID from
		    // the tag, and Invoke_OnPrinterChanged compares the status to skip items that did not
		    // change.
		    TagInfo tagInfo = new TagInfo(printer.PrinterID, false, false);
		    tagInfo.Status = (int) printer.PrinterStatus;

			IAutomatedPaperFeedAdjustment automatedPaperFeedPrinter = printer as IAutomatedPaperFeedAdjustment;

            item.Tag = tagInfo;
			item.ShowChangePaperButton = true;
			item.ShowEditPrinterButton = true;
			// Shown only for printers implementing IAutomatedPaperFeedAdjustment that report
			// support; whether it is enabled is decided separately by
			// EnableDisablePaperFeedAdjustmentButton.
			item.ShowPaperFeedAdjustmentButton = automatedPaperFeedPrinter != null && automatedPaperFeedPrinter.SupportAutoPaperFeedAdjustment();
			item.EnablePaperFeedAdjustmentButton = EnableDisablePaperFeedAdjustmentButton(printer);
			item.ShowSyncActiveMediaButton = printer is IEpDashboardSync;
			item.ShowStartCaliCreationWizardButton = printer.Model.HaveCaliCreationWizard;

		    // Change-paper stays disabled for the imposition proofer type; SetupAdminMode later
		    // enables it for every other type.
		    if (printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId)
		    {
		        item.ChangePaperButtonEnabled = true;
		    }
		    else
		    {
		        item.ChangePaperButtonEnabled = false;
		    }
		    item.EditPrinterButtonEnabled = true;

			// Also sets the item's display text and may disable the edit and paper buttons of a
			// deleted printer.
			SetPrinterItemStatus(printer, item);

			item.SyncActiveMediaRequestEvent += PrinterItemSyncActiveRequestEvent;
			item.ChangePaperRequestEvent += PrinterItemChangePaperRequestEvent;
		    item.EditPrinterRequestEvent += PrinterItemEditPrinterRequestEvent;
		    item.StartCaliCreationWizardRequestEvent += PrinterItemStartCaliCreationWizardRequestEvent;
		    item.StartPaperFeedAdjustmentRequestEvent += PrinterItemStartPaperFeedAdjustmentRequestEvent;
		    
            mPrinterListView.AddItem(item);
            // Dictionary.Add throws on a duplicate key, so each printer ID may appear only once
            // per rebuild.
            mPrinterItems.Add(printer.PrinterID, item);

			return item;
		}

		private void SetPrinterItemStatus(PrinterBase printer, QuarorioListViewPrinterItem listItem)
		{
			// Icons are reset to no error and ready before the switch, so any status not listed
			// keeps those defaults.
			listItem.DisplayErrorIcon = QuarorioListViewPrinterItem.ErrorIcon.None;
			listItem.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.Ready;

			listItem.PrinterName = FormatItemName(printer);

			// Zero errors show an empty text rather than "0".
			if(printer.PrinterErrorCount == 0)
			{
				listItem.ErrorStatusText = string.Empty;
			}
			else
			{
				listItem.ErrorStatusText = printer.PrinterErrorCount.ToString();
			}

		    // The status stored in the tag is what Invoke_OnPrinterChanged and the edit handler
		    // read later.
		    TagInfo tagInfo = (TagInfo)listItem.Tag;
		    tagInfo.Status = (int) printer.PrinterStatus;

		    switch(printer.PrinterStatus)
			{
				case QueueStatus.Active:
					listItem.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.Ready;
					break;
				case QueueStatus.Inactive:
				case QueueStatus.Lock:
					listItem.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.OnHold;
					break;
                case QueueStatus.InputRequired:
					listItem.DisplayErrorIcon = QuarorioListViewPrinterItem.ErrorIcon.InError;
					listItem.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.OnHold;
					break;
				case QueueStatus.Deleted:
					// For a deleted printer the error icon appears only with more than one error:
					// a count of 1 shows just the deleted icon, while a count of 2 adds the error
					// icon.
					if(printer.PrinterErrorCount > 1)
					{
						listItem.DisplayErrorIcon = QuarorioListViewPrinterItem.ErrorIcon.InError;

					}
					listItem.DisplayStatusIcon = QuarorioListViewPrinterItem.StatusIcon.Deleted;
					// Deleted printers lose the edit and paper buttons here; SetupAdminMode may
					// set them again on its next pass, and the edit handler rejects deleted
					// printers by the tag status anyway.
					listItem.EditPrinterButtonEnabled = false;
					listItem.ChangePaperButtonEnabled = false;
					break;
			}

			// Re-reads the list's selected item, so this call also updates mSelectedPrinterItem
			// and the name label.
			RefreshPrinterNameLabel();
		}

		private string FormatItemName(PrinterBase printer)
		{
			// Combines printer name, paper type name and ink name through the localized
			// FormatItemName pattern; rename checks compare against this combined text, not the
			// bare name.
			return string.Format(QUARORIO.CP.Properties.Resources.FormatItemName, printer.PrinterName, printer.Media.GetPaperTypeName(), PrinterUtil.GetPrinterInkName(_cpSystem, printer));
		}

		/// <summary>
		/// ContextMenuStrip opening event handler
		/// </summary>
		private void OnCalibrationContextMenuStripOpening(object sender, CancelEventArgs e)
		{
			// The whole calibration menu is disabled when no printer is selected; the state of
			// single items comes from EnableDisableButtons and SetupAdminMode.
			if(mPrinterListView.GetSelectedItem() == null)
			{
				mCalibrationContextMenuStrip.Enabled = false;
			}
			else
			{
				mCalibrationContextMenuStrip.Enabled = true;
			}
		}

		/// <summary>
		/// Selection event
		/// </summary>
		private void SubscribePrinterSelectionEvent(object sender, SelectionEventArgs<QUARORIO.Selection.SelectionItem> e)
		{
		    // Pool-side selection changes land here, including the startup replay from
		    // SetSelectedPrinterItem.
		    if (e == null)
		    {
		        return;
		    }

		    // Both this handler and the item handlers stay detached for the duration, so list
		    // changes made here do not publish back; the finally block always reattaches both,
		    // even after an exception.
		    try
		    {
				// Deuregister our notify function
				mSubscribePrinter.SelectionEvent -= new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(SubscribePrinterSelectionEvent);
	            
                LogOutPrinterItemSelection();
    
                // Notify all items
                if (e.IsSelected)
                {
                   // Only the first listed item counts, and a selection of the already selected ID
                   // is ignored.
                   if (mSelectedPrinter != e.ItemList[0].Guid)
                   {
                        mSelectedPrinter = e.ItemList[0].Guid;
                        // An ID that is not in the list still becomes mSelectedPrinter, and both
                        // panes load it straight from the pool.
                        if (mPrinterItems.ContainsKey(mSelectedPrinter))
                            mPrinterListView.SetSelectedItem(mPrinterItems[mSelectedPrinter]);
                        RefreshPrinterNameLabel();
                  
                        // Notify the other observers about the change
                        ReloadMaintenanceSettings();
                        RefreshCalibrationList();
                    }
                }
                else
                {
                    // A deselection clears the page even when the ID is not the currently selected
                    // printer.
                    if (mPrinterItems.ContainsKey(e.ItemList[0].Guid))
                        mPrinterListView.SetDeselectedItem(mPrinterItems[e.ItemList[0].Guid]);
                    CleanSelection();
                    UpdatePrinter();
                }
            
            }
            catch(Exception x)
            {
                GenericTrace.StaticTrace(this, x, "OutputPrinter: Exception in SubscribePrinterSelectionEvent");
            }
            finally
            {
                // Reregister our notify function
                mSubscribePrinter.SelectionEvent += new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(SubscribePrinterSelectionEvent);

                LogInPrinterItemSelection();
            }
		}

		private void RefreshPrinterNameLabel()
		{
		    // With no selected list item, the label and the assistant button keep their previous
		    // values.
		    mSelectedPrinterItem = (QuarorioListViewPrinterItem) mPrinterListView.GetSelectedItem();
			
            if (mSelectedPrinterItem != null)
			{
				mPrinterNameLabel.Text = mSelectedPrinterItem.PrinterName;
				mCaliAssistantButton.Visible = true;
			}
		}

		private void OnHandleCreated(object sender, EventArgs e)
		{
			// Runs one full reload once the handle exists, then detaches itself.
			OnPrinterChanged(null, true);
		    HandleCreated -= OnHandleCreated;
		}

		private void UpdatesCollector_UpdatesPrinterCaliEvent(UpdateItem[] updateIDs, bool fullRefresh)
		{
		    // Marshals itself to the UI thread; when there is no handle yet (null), it runs on the
		    // calling thread.
		    if (InvokeCheck.InvokeRequiredShort(this) == true)
		    {
		        BeginInvoke(new UpdatesDelegate(UpdatesCollector_UpdatesPrinterCaliEvent), new object[] { updateIDs, fullRefresh });
		        return;
		    }
		    // A full refresh with no IDs reloads only the calibration list; with IDs, the item of
		    // each calibration's printer is refreshed first. A full refresh that carries IDs takes
		    // that per-ID path.
		    if (fullRefresh && (updateIDs == null || updateIDs.GetLength(0) == 0))
		    {
		        RefreshCalibrationListOnGUI();
		    }
		    else if (updateIDs != null && updateIDs.GetLength(0) > 0)
		    {
		        foreach (var uId in updateIDs)
		        {
		            PrinterCali caliObj;
		            // Each ID is resolved as a standard or custom calibration; failed lookups,
		            // unknown printers and printers without a list item are skipped silently.
		            IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(uId.ID, out caliObj);
		            if (result.Succeeded && caliObj != null)
		            {
		                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(caliObj.Printer);
		                if (printer != null)
		                {
		                    QuarorioListViewPrinterItem item = null;
		                    if (mPrinterItems.TryGetValue(caliObj.Printer, out item))
		                    {
		                        SetPrinterItemStatus(printer, item);
		                    }
		                }
		            }
		        }

                RefreshCalibrationListOnGUI();
		    }
		}

        private void PaperPool_PaperPoolChanged(object sender, EntityChangedEventArgs e)
        {
            // For each changed paper type, only the display text of printers using it is updated;
            // selection and panes are not touched.
            foreach (Guid guid in e.Entities)
            {
                var impactedPrinters = _cpSystem.SystemPools.PrinterPool.GetPrintersForPaperType(guid);
                foreach (var impactedPrinter in impactedPrinters)
                {
					QuarorioListViewPrinterItem item;
					if (mPrinterItems.TryGetValue(impactedPrinter.PrinterID, out item))
					{
						item.PrinterName = FormatItemName(impactedPrinter);
					}
				}
            }
        }
		
		/// <summary>
		/// Same three-way dispatch as RefreshCalibrationListOnGUI; when there is no handle, this
		/// update itself is dropped and a full reload is scheduled for handle creation instead.
		/// </summary>
		private void OnPrinterChanged(UpdateItem[] updateIDs, bool fullRefresh)
		{
			bool? invokeStatus = InvokeCheck.InvokeRequiredShort(this);
			if (invokeStatus == null)
			{
				this.HandleCreated += new EventHandler(OnHandleCreated);
			}
			else if (invokeStatus == true)
			{
				BeginInvoke(new UpdatesDelegate(Invoke_OnPrinterChanged), new object[] { updateIDs, fullRefresh });
			}
			else if (invokeStatus == false)
			{
				Invoke_OnPrinterChanged(updateIDs, fullRefresh);
			}
		}

		private void Invoke_OnPrinterChanged(UpdateItem[] updateIDs, bool fullRefresh)
		{
			// A full refresh rebuilds the list and ignores the IDs.
			if (fullRefresh)
			{
				ReloadPrinterList();
			}
			else
			{
				if (updateIDs != null && updateIDs.Length > 0)
				{
					bool printerWasDeleted = false;
					bool recreatePrinterList = false;
					bool updateItems = false;

					// One pass sets flags for the whole batch, so one action matching the mask
					// plus one status update rebuilds the list once and skips the per-item
					// refresh.
					foreach (UpdateItem updateItem in updateIDs)
					{
						// Actions matching mask 3 (tested bitwise) force a full list rebuild, and
						// a delete among them also clears the selection; parameter or status
						// updates only refresh the affected items.
						if ((updateItem.Action & 3u) != 0)
						{
							recreatePrinterList = true;
							if (updateItem.IsActionDelete)
							{
								printerWasDeleted = true;
							}
						}
						else if (updateItem.IsActionUpdateParameters || updateItem.IsActionUpdateStatus)
						{
							updateItems = true;
						}
					}

					if (recreatePrinterList)
					{
						ReloadPrinterList();
						// ReloadPrinterList restores the selection if mSelectedPrinter still
						// exists; after a delete, the selection is cleared anyway.
						if (printerWasDeleted)
						{
							CleanSelection();
							UpdatePrinter();
						}
					}
					else if (updateItems)
					{
						foreach (UpdateItem updateItem in updateIDs)
						{
							QuarorioListViewPrinterItem item = null;
							if (mPrinterItems.TryGetValue(updateItem.ID, out item))
							{
								var selPrinterObj = _cpSystem.SystemPools.PrinterPool.GetPrinter(updateItem.ID);
								if (selPrinterObj == null)
								{
									GenericTrace.StaticTrace(this, TraceLevels.Error, "selPrinterObj is null");
								}
								else
								{
									QueueStatus printerStatus = selPrinterObj.PrinterStatus;
									// Items whose cached tag status and error text already match
									// the printer are left alone.
									if (!(((TagInfo)item.Tag).Status == (int)printerStatus && item.ErrorStatusText == selPrinterObj.PrinterErrorCount.ToString()))
									{
										SetPrinterItemStatus(selPrinterObj, item);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles the event that gets fired when calibration state changes
		/// </summary>
		private void OnNeedsCaliChanged(object sender, EventArgs e)
		{
			// The sender is a printmode configuration, so the printer is found by reference
			// equality among all printers. The item lookup then expects that printer to have a
			// list item.
			PrinterBase[] printers = _cpSystem.SystemPools.PrinterPool.GetAllPrinters();
			if (printers != null)
			{
				PrinterBase calledFromPrinter = Array.Find(printers,
					delegate (PrinterBase p) { return p.CurrentPrintmodeConfigurationForCaliset == sender; });

				if (calledFromPrinter != null)
				{
					this.SetPrinterItemStatus(calledFromPrinter, this.mPrinterItems[calledFromPrinter.PrinterID]);
				}
			}
		}

		private void MaintenancePropertyValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Each maintenance object in the page's Base writes its Parent printer back
				// through UpdatePrinterPool; failures are traced and shown to the user.
				QUARORIOPropertyPage propPage = (QUARORIOPropertyPage)this.mPrinterMaintPropEditor.PropertyObject;
				foreach (object baseObject in propPage.Base)
				{
					PrinterMaintenanceBase maintObject = baseObject as PrinterMaintenanceBase;
					if (maintObject != null)
					{
						IQuarorioResult result = _cpSystem.SystemPools.PrinterPool.UpdatePrinterPool(maintObject.Parent);
						Trace.WriteLine(!result.Succeeded, result.UserMessage);
						if (!result.Succeeded)
						{
							GenericTrace.StaticTrace(this, result);
							MessageBox.Show(this, result.UserMessage, Form.ActiveForm.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
			catch (Exception ex)
			{
				GenericTrace.StaticTrace(this, ex, "PrinterMaintenancePropertyValueChanged");
				// Exceptions are traced and rethrown, so the editor reload below is skipped on
				// that path.
				throw;
			}
			// The editor is rebuilt from the pool after the write-back, so it shows the stored
			// values.
			ReloadMaintenanceSettings();
		}

		private void OnPrinterSelected(object sender, EventArgs e)
		{
            QuarorioListViewPrinterItem item = (QuarorioListViewPrinterItem) sender;

            // Clicking the printer that is already selected does nothing.
            if (mSelectedPrinter != ((TagInfo)item.Tag).ID)
			{
				mSelectedPrinterItem = item;
				mSelectedPrinter = ((TagInfo)item.Tag).ID;
				mPrinterNameLabel.Text = item.PrinterName;
				mCaliAssistantButton.Visible = true;

				// The pool handler is detached while publishing, so this page does not process its
				// own selection.
				mSubscribePrinter.SelectionEvent -= new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(this.SubscribePrinterSelectionEvent);
				List<QUARORIO.Selection.SelectionItem> selectedItems = new List<QUARORIO.Selection.SelectionItem>();
				selectedItems.Add(new QUARORIO.Selection.SelectionItem(mSelectedPrinter, SelectableType.OutputPrinter));
				mPublishPrinter.SetSelection(selectedItems, true, true);
				mLastSelectedPrinter = mSelectedPrinter;

				// UpdatePrinter reloads both panes for the new printer before focus moves to the
				// list.
				UpdatePrinter();

				mIsPrinterListInFocus = true;
				mSubscribePrinter.SelectionEvent += new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(this.SubscribePrinterSelectionEvent);

				// Set the focus on the printers panel
				mPrinterListView.Focus();
			}
		}

		private void OnPrinterDeselected(object sender, EventArgs e)
		{
		    Guid deselectPrinterID = ((TagInfo) ((QuarorioListViewPrinterItem) sender).Tag).ID;
			// Only the deselection of the currently selected printer is handled; any other item is
			// ignored.
			if (mSelectedPrinter == deselectPrinterID)
			{
				this.CleanSelection();

				mSubscribePrinter.SelectionEvent -= new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(this.SubscribePrinterSelectionEvent);
				List<QUARORIO.Selection.SelectionItem> selectedItems = new List<QUARORIO.Selection.SelectionItem>();
				// CleanSelection has already emptied mSelectedPrinter, so the deselection is
				// published with mLastSelectedPrinter instead.
				selectedItems.Add(new QUARORIO.Selection.SelectionItem(mLastSelectedPrinter, SelectableType.OutputPrinter));
				mPublishPrinter.SetSelection(selectedItems, false, false);
				UpdatePrinter();
				
				mIsPrinterListInFocus = false;
				// The calibration list is cleared explicitly, since RefreshCalibrationList returns
				// without clearing when nothing is selected.
				mCaliListView.Clear();

				mSubscribePrinter.SelectionEvent += new EventHandler<SelectionEventArgs<QUARORIO.Selection.SelectionItem>>(this.SubscribePrinterSelectionEvent);
			}
		}
		
		private void OnCaliSelected(object sender, EventArgs e)
		{
            // Starts the delayed publish; the selection fields below are set right away, before
            // the timer ticks.
            _selectionTimer.Start();
			CalibrationItemRow item = sender as CalibrationItemRow;

		    mSelectedCaliItem = item;

		    // Custom calibrations are identified by CaliFileId, others by CaliId; this ID is what
		    // gets published and what GetCaliSetCalibrationEnabling matches against container and
		    // custom calibration IDs.
		    if (item.IsCustomCali)
		    {
		        mSelectedCali = item.CaliFileId;
		    }
		    else
		    {
		        mSelectedCali = item.CaliId;

		    }
		    mLastSelectedCali = mSelectedCali;
		}

		#region Menu EventHandlers

		private void OnAddPrinterEH(object sender, EventArgs e)
		{
			// Forwards the add command to the menu control, with this control's Tag text as the
			// first argument.
			AppForm.MenuControl.ExecuteCommand(this.Tag.ToString(), PRINTER_ADD_STR);
		}

		private void OnAddCaliPrinterEH(object sender, EventArgs e)
		{
			OnAddCaliPrinter(sender, e);
		}

		private void OnRemoveCaliPrinterEH(object sender, EventArgs e)
		{
			OnRemoveCaliPrinter(sender, e);
		}

		private void OnCalibratePrinterEH(object sender, EventArgs e)
		{
			OnCalibratePrinter(sender, e);
		}
		private void OnAutoCalibratePrinterEH(object sender, EventArgs e)
		{
		    // Menu items reuse the row event handlers, passing the selected row as the sender.
		    CalibrationItemAutoCalibrationWizardEvent(mSelectedCaliItem, e);
		}

	    private void OnImportCaliFile(object sender, EventArgs e)
	    {
	        CalibrationItemCalibrationImportEvent(mSelectedCaliItem, e);
	    }

		#endregion
		#endregion

		#region Local events

		#region UI Events

		private void OutputPrinterMouseLeave(object sender, EventArgs e)
		{
			// Moves focus to the toolbar when its form has focus but the toolbar itself does not.
			if (!this.mToolBar.Focused && this.mToolBar.ParentForm.ContainsFocus == true)
			{
				this.mToolBar.Focus();
			}
		}

		/// <summary>
		/// (Event) Resize handler. Services page will respect a minimum/maximum size while resizing
		/// </summary>
		private void OutputPrinterPage_Resize(object sender, EventArgs e)
		{
		    try
		    {
		        // Clamps the stored distance into the range from Panel1MinSize to Height minus
		        // Panel2MinSize; with minimum sizes of 25 and a height of 400, a stored 500
		        // becomes 375 and a stored 10 becomes 25.
		        if (this._listFromDetailSplitterDistanceValue >= mListFromDetailSplitter.Panel1MinSize)
		        {
		            if (this._listFromDetailSplitterDistanceValue <= mListFromDetailSplitter.Size.Height - mListFromDetailSplitter.Panel2MinSize)
		                mListFromDetailSplitter.SplitterDistance = this._listFromDetailSplitterDistanceValue;
		            else
		                mListFromDetailSplitter.SplitterDistance = mListFromDetailSplitter.Size.Height - mListFromDetailSplitter.Panel2MinSize;
		        }
		        else
		            mListFromDetailSplitter.SplitterDistance = mListFromDetailSplitter.Panel1MinSize;

		        // The inner splitter is clamped after the outer one, because its height depends on
		        // the outer splitter's second panel.
		        this.UpdateCaliFromServiceSpliter();
		    }
		    catch (Exception x)
		    {
		        // Exceptions from applying the distances are logged, and the item widths are still
		        // updated afterwards.
		        Logging.LogException(x);
		    }

		    // Make panels use all the list(for the possible scrollbar)
		    if (mPrinterItems != null && mPrinterItems.Count > 0)
		    {
		        // Stretches every item to the list view's current width.
		        foreach (KeyValuePair<Guid, QuarorioListViewPrinterItem> item in this.mPrinterItems)
		        {
		            QuarorioListViewPrinterItem tmp = item.Value;
		            tmp.Width = this.mPrinterListView.Width;
		        }
		    }
		}

		private void UpdateCaliFromServiceSpliter()
		{
			// The same clamping as for the outer splitter, applied to the inner one; it runs on
			// resize and after the outer splitter was dragged.
			if (this._caliFromServiceSplitterDistanceValue >= mCaliFromServiceSplitter.Panel1MinSize)
			{
				if (this._caliFromServiceSplitterDistanceValue <= mCaliFromServiceSplitter.Size.Height - mCaliFromServiceSplitter.Panel2MinSize)
					mCaliFromServiceSplitter.SplitterDistance = this._caliFromServiceSplitterDistanceValue;
				else
					mCaliFromServiceSplitter.SplitterDistance = mCaliFromServiceSplitter.Size.Height - mCaliFromServiceSplitter.Panel2MinSize;
			}
			else
				mCaliFromServiceSplitter.SplitterDistance = mCaliFromServiceSplitter.Panel1MinSize;
		}

		/// <summary>
		/// (Event) Handler fired when single click is done on calibration list
		/// </summary>
        private void SelectionTimerTick(object sender, EventArgs e)
		{
            // Stopping first makes the timer fire only once per start.
            _selectionTimer.Stop();
			SwitchSelectionCalibration();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Reloads the editor's property object every time this control paints.
			mPrinterMaintPropEditor.ReloadPropertyObject();
		}

		private void ResetPrinterCalibrationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Passes the row's CaliFileId, the same ID CanResetPrinterCalibration checked when it
			// enabled this menu item.
			if (mSelectedCaliItem != null)
				ResetPrinterCalibration(mSelectedCaliItem.CaliFileId);
		}

		private void PrinterItemSyncActiveRequestEvent(object sender, EventArgs e)
		{
			// Item buttons first select their own item when it is not the selected one, so the
			// page selection matches the printer being acted on, then act on the ID in the item's
			// tag.
			QuarorioListViewPrinterItem senderControl = sender as QuarorioListViewPrinterItem;

            if (mSelectedPrinterItem != senderControl)
            {
                mPrinterListView.SetSelectedItem(senderControl);
            }

            SyncActiveMedia(((TagInfo) senderControl.Tag).ID);
		}


	    private void PrinterItemStartCaliCreationWizardRequestEvent(object sender, EventArgs e)
	    {
            QuarorioListViewPrinterItem senderControl = (QuarorioListViewPrinterItem)sender;

            if (mSelectedPrinterItem != senderControl)
            {
                mPrinterListView.SetSelectedItem(senderControl);
            }

            var tagInfo = (TagInfo)senderControl.Tag;
            Guid printerId = tagInfo.ID;

	        // The wizard is started for the item's printer ID, whatever the page's selection ends
	        // up being.
	        CalibrationStartForActionHandlers.StartCaliCreationWizardForPrinter(printerId, _cpSystem, false);
        }
        
	    private void PrinterItemStartPaperFeedAdjustmentRequestEvent(object sender, EventArgs e)
	    {
            QuarorioListViewPrinterItem senderControl = (QuarorioListViewPrinterItem)sender;

            if (mSelectedPrinterItem != senderControl)
            {
                mPrinterListView.SetSelectedItem(senderControl);
            }

            var tagInfo = (TagInfo)senderControl.Tag;

	        var controller = AppForm.Controller.GetPaperFeedAdjustmentController();

            // The wizard opens only when the controller accepts the printer ID.
            if (controller.Init(tagInfo.ID))
            {
				ControlFactory.ShowPaperFeedAdjustmentWizard(controller, this);
            }
	    }

		private void PrinterItemChangePaperRequestEvent(object sender, EventArgs e)
		{
			QuarorioListViewPrinterItem senderControl = sender as QuarorioListViewPrinterItem;

            if (mSelectedPrinterItem != senderControl)
            {
                mPrinterListView.SetSelectedItem(senderControl);
            }

            ChangePaper(((TagInfo)senderControl.Tag).ID);
		}

        private void PrinterItemEditPrinterRequestEvent(object sender, EventArgs e)
        {
            QuarorioListViewPrinterItem senderControl = sender as QuarorioListViewPrinterItem;

            if (mSelectedPrinterItem != senderControl)
            {
                mPrinterListView.SetSelectedItem(senderControl);
            }

            // Printers whose cached tag status is Deleted are not configured.
            if (((TagInfo)senderControl.Tag).Status == (int)QueueStatus.Deleted)
                return;

            Configure(((TagInfo)senderControl.Tag).ID);

        }

        /// <summary>
        /// Selects the sending row when it is not the selected one, then starts manual calibration
        /// with the row's two IDs.
        /// </summary>
        private void CalibrationItemCalibrationEvent(object sender, EventArgs e)
        {
            CalibrationItemRow senderRow = sender as CalibrationItemRow;

            if (mSelectedCaliItem != senderRow)
            {
                mCaliListView.SetSelectedItem(senderRow);
            }

            Calibrate(senderRow.CaliId, senderRow.CaliFileId);
        }

        /// <summary>
        /// Same pattern as the calibration handler, starting white linearization instead.
        /// </summary>
        private void CalibrationItemWhiteLinearizationEvent(object sender, EventArgs e)
        {
            CalibrationItemRow senderRow = sender as CalibrationItemRow;

            if (mSelectedCaliItem != senderRow)
            {
                mCaliListView.SetSelectedItem(senderRow);
            }

            WhiteLinearization(senderRow.CaliId, senderRow.CaliFileId);
        }
        
        /// <summary>
        /// Same pattern, starting an import into the row's calibration entry.
        /// </summary>
        private void CalibrationItemCalibrationImportEvent(object sender, EventArgs e)
        {
            CalibrationItemRow senderRow = sender as CalibrationItemRow;

            if (mSelectedCaliItem != senderRow)
            {
                mCaliListView.SetSelectedItem(senderRow);
            }

            CalibrationImport(senderRow.CaliId, senderRow.CaliFileId);
        }

        /// <summary>
        /// Same pattern, starting the automatic calibration wizard with the row's IDs.
        /// </summary>
        private void CalibrationItemAutoCalibrationWizardEvent(object sender, EventArgs e)
        {
            CalibrationItemRow senderRow = sender as CalibrationItemRow;

			if (mSelectedCaliItem != senderRow)
            {
                mCaliListView.SetSelectedItem(senderRow);
            }

            AutoCalibrate(senderRow.CaliId, senderRow.CaliFileId);
        }

        private void CalibrationItemCheckCalibrationEvent(object sender, EventArgs e)
        {
            CalibrationItemRow senderRow = sender as CalibrationItemRow;

            if (mSelectedCaliItem != senderRow)
            {
                mCaliListView.SetSelectedItem(senderRow);
            }

            // Verification works on the row's CaliFileId through the controller.
            AppForm.Controller.GetCaliVerificationContoller().VerifyCalibration(senderRow.CaliFileId);
        }
		#endregion

		#region Export

		/// <summary>
		/// Called once from the constructor after _cpSystem is set; these action manager, menu
		/// command and setting handlers live as long as the page.
		/// </summary>
		public void InitMenuHandlers()
		{
			AppForm.Controling.Main.OutputActionManager.PrinterContinued += OnPrinterContinued;
			AppForm.Controling.Main.OutputActionManager.PrinterConfigureRequest += OnConfigurePrinter;
			AppForm.Controling.Main.OutputActionManager.PrinterChangePaperRequest += OnChangePaper;
		    _cpSystem.DefaultViewSettings.EnableCalibrationRestoreChanged += DefaultViewSettings_EnableCalibrationRestoreChanged;

			// The remove command has two names, for menu and toolbar, sharing one handler and one
			// enable rule, UpdateUISelectedCalibration.
			AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_CALIBRATE_STR, new ExecuteCommandDelegate(OnCalibratePrinter));

			AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_ADD_CALI_STR, new ExecuteCommandDelegate(OnAddCaliPrinter));
			AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_REMOVE_CALI_STR, new ExecuteCommandDelegate(OnRemoveCaliPrinter));
			AppForm.MenuControl.RegisterForExecuteCommand(PRINTER_REMOVE_CALI_TOOLBAR_STR, new ExecuteCommandDelegate(OnRemoveCaliPrinter));
			AppForm.MenuControl.RegisterForUpdateUI(PRINTER_REMOVE_CALI_TOOLBAR_STR, new UpdateUIDelegate(UpdateUISelectedCalibration));

			AppForm.MenuControl.RegisterForUpdateUI(PRINTER_REMOVE_CALI_STR, new UpdateUIDelegate(UpdateUISelectedCalibration));
		}

        /// <summary>
        /// Method used for updating ui of the output page - Adds/Removes buttons
        /// </summary>
		private void EnableDisableButtons()
		{
			// Disabling Output Tab Actions in the absence of a printer.
            UpdateUIStruct uiEvent = new UpdateUIStruct(false, false, string.Empty);
			// Asks the menu control for the remove command's state, which is registered to
			// UpdateUISelectedCalibration, and mirrors the result on the context menu item.
			uiEvent.ExtraSettings = PRINTER_REMOVE_CALI_STR;
			AppForm.MenuControl.UpdateUI(PRINTER_REMOVE_CALI_STR, uiEvent);
			this.mRemoveCalibrationToolStripMenuItem.Enabled = uiEvent.Enabled;

			// Opening a calibration file needs a selected row whose import button is both shown
			// and enabled.
			this.mOpenCalibrationFileToolStripMenuItem.Enabled = this.mSelectedCaliItem != null &&
			                                                     this.mSelectedCaliItem.ButtonsValue.IsEnabledCaliImportBtn &&
			                                                     this.mSelectedCaliItem.ButtonsValue.ShowCaliImportBtn;

			if (mSelectedPrinter != Guid.Empty)
			{				
				PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);

				// Without a selected row, the auto-calibration item depends only on the printer
				// having a measurement device.
				bool isAutoCaliWizardEnablingSettings = true;
				if (mSelectedCaliItem != null)
				{
					isAutoCaliWizardEnablingSettings = mSelectedCaliItem.ButtonsValue.IsEnabledStartAutoCaliWizardBtn;
				}

                if (printer != null && printer.PrinterInstanceMeasDev != MeasurementDeviceType.None &
				    isAutoCaliWizardEnablingSettings)
				{
					this.mAutoCalibrateToolStripMenuItem.Enabled = true;
				}
				else
				{
					this.mAutoCalibrateToolStripMenuItem.Enabled = false;
				}

				if (printer != null)
				{
					// Manual calibration enabling depends on the selected calibration ID, as
					// decided by GetCaliSetCalibrationEnabling.
					this.mCalibrateToolStripMenuItem.Enabled = GetCaliSetCalibrationEnabling(mSelectedPrinter, printer);
				}
				else
				{
					this.mCalibrateToolStripMenuItem.Enabled = false;
				}

				if (this.mSelectedCaliItem == null)
				{
					this.mResetCalibrationToolStripMenuItem.Enabled = false;
				}
				else
				{
					this.mResetCalibrationToolStripMenuItem.Enabled = CanResetPrinterCalibration(this.mSelectedCaliItem.CaliFileId);
				}
                
				// Re-reads the list's selected item so its paper feed adjustment button follows
				// the printer's current state.
				mSelectedPrinterItem = (QuarorioListViewPrinterItem)mPrinterListView.GetSelectedItem();
				mSelectedPrinterItem.EnablePaperFeedAdjustmentButton = EnableDisablePaperFeedAdjustmentButton(printer);
			}
			else
			{
				this.mAutoCalibrateToolStripMenuItem.Enabled = false;
				this.mResetCalibrationToolStripMenuItem.Enabled = false;
				this.mCalibrateToolStripMenuItem.Enabled = false;
			}

			// SetupAdminMode runs last and can override the add and auto-calibrate items set
			// above: outside admin mode, or for the imposition proofer, both end up disabled.
			SetupAdminMode();
		}

		private bool EnableDisablePaperFeedAdjustmentButton(PrinterBase printer)
		{
			// True only when all of these hold: spectro measurement device,
			// IInternalMeasDevPrinter implemented, one of the three paper sensor devices reported,
			// and the paper pool's media check accepts the current paper type.
			bool result = false;

			if (printer != null && printer.PrinterInstanceMeasDev == MeasurementDeviceType.SpectroDevice)
			{
				IInternalMeasDevPrinter internalMeasPrinter = printer as IInternalMeasDevPrinter;
				if (internalMeasPrinter != null)
				{
					InternalMeasurementDevices? internalMeasDev = internalMeasPrinter.GetInternalMeasurementDevices();
					if (internalMeasDev.HasValue)
					{
						if (internalMeasDev == InternalMeasurementDevices.QuarorioPaperSensor1 ||
						    internalMeasDev == InternalMeasurementDevices.QuarorioPaperSensor2 ||
						    internalMeasDev == InternalMeasurementDevices.QuarorioPaperSensor3)
						{
							if (_cpSystem.SystemPools.PaperPool.IsQUARORIOMedia(printer.Media.PaperType))
							{
								result = true;
							}
						}
					}
				}
			}

			return result;
		}

		private bool GetCaliSetCalibrationEnabling(Guid printerID, PrinterBase printer)
		{
			// Manual calibration is allowed when the selected ID is a container of this printer
			// with at least one detail measured by a device other than media white or user input,
			// or, when it matches no container, a custom calibration of this printer.
			if (mSelectedCali == Guid.Empty)
			{
				return false;
			}

			List<CaliContainer> caliList = _cpSystem.SystemPools.CaliContainers.Get(printer);

			//For printers without calis
			if (caliList == null || caliList.Count == 0)
			{
				return false;
			}

			CaliContainer selectedCaliStructure = null;
			// The loop does not stop at the first match, so with duplicate IDs the last container
			// wins.
			foreach (CaliContainer cali in caliList)
			{
				if (cali.ID == mSelectedCali)
				{
					selectedCaliStructure = cali;
				}
			}

			if (selectedCaliStructure != null)
			{
				// A container whose details are all MediaWhite or UserInput returns false, while
				// one with any other device type returns true at the first such detail.
				foreach (CaliContainerDetail caliDet in selectedCaliStructure.DetailList.Values)
				{
					if (caliDet.Measurement.DeviceType != MeasurementDeviceType.MediaWhite &&
						caliDet.Measurement.DeviceType != MeasurementDeviceType.QuarorioMediaWhite &&
						caliDet.Measurement.DeviceType != MeasurementDeviceType.UserInput)
					{
						return true;
					}
				}
				return false;
			}
			else
			{
				PrinterCaliColection customCaliCollection = null;
				IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetCustomPrinterCalisForPrinter(printerID, out customCaliCollection);
				// A failed custom lookup disables calibration instead of reporting an error.
				if (!result.Succeeded)
				{
					return false;
				}

				foreach (PrinterCali cali in customCaliCollection)
				{
					if (cali.ID == mSelectedCali)
					{
						return true;
					}
				}

			}

			return false;
		}

		#region Setup AdminMode
		private void SetupAdminMode()
		{
			// For each item, change-paper is enabled for every type except the imposition proofer,
			// and edit is enabled exactly in admin mode.
			foreach (KeyValuePair<Guid, QuarorioListViewPrinterItem> printerItem in mPrinterItems)
			{
				QuarorioListViewPrinterItem item = mPrinterItems[printerItem.Key];

				PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerItem.Key);
				if (printer != null && printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId)
				{
				    item.ChangePaperButtonEnabled = true;
				}

				if (!_cpSystem.AdminMode)
				{
					item.EditPrinterButtonEnabled = false;
		        }
				else
				{
					item.EditPrinterButtonEnabled = true;
				}
			}

		    // The add item needs admin mode and a selection that is not the imposition proofer;
		    // otherwise both add and auto-calibrate are disabled, whatever EnableDisableButtons
		    // set.
		    if (_cpSystem.AdminMode && IsImpositionProoferNotSelected())
		    {
		        mAddCalibrationToolStripMenuItem.Enabled = true;
		    }
		    else
		    {
				mAutoCalibrateToolStripMenuItem.Enabled = false;
				mAddCalibrationToolStripMenuItem.Enabled = false;
		    }
		}


		private bool IsImpositionProoferNotSelected()
		{
			// No selection, or a printer unknown to the pool, counts as not an imposition proofer.
			PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
			return (printer == null || printer.PrinterTypeID != ImpositionProoferConstants.ImpositionProoferTypeId);
		}

		#endregion

		private void OnPrinterContinued(object sender, EventArgs e)
		{
			// Continuing a printer can change calibration state, so the list is reloaded.
			RefreshCalibrationList();
		}

        private void DefaultViewSettings_EnableCalibrationRestoreChanged(bool isEnabled)
        {
            RefreshCalibrationList();
        }

		// The printer as selected on this page or in the workflow overview's printer column.
		private void OnConfigurePrinter(object sender, EventArgs e)
		{
			Configure(AppForm.Controling.Main.OutputActionManager.GetSelectedPrinterId());
		}

		private void OnChangePaper(object sender, EventArgs e)
		{
			ChangePaper(AppForm.Controling.Main.OutputActionManager.GetSelectedPrinterId());
		}

		private void OnCalibratePrinter(object sender, EventArgs e)
		{
			// Without a selected calibration ID the command does nothing.
			if (mSelectedCali == Guid.Empty)
				return;

			Calibrate(mSelectedCaliItem.CaliId, mSelectedCaliItem.CaliFileId);
		}

		/// <summary>
		/// (RW) Adds a custom calibration file to printer's list
		/// </summary>
		private void OnAddCaliPrinter(object sender, EventArgs e)
		{
            // Validates the chosen calibration file against the current printmode, copies it
            // through the importer and registers a new custom PrinterCali for the selected printer
            // and its current paper.
            OpenFileDialogEx openDialog = new OpenFileDialogEx();
            openDialog.ContextHelpId = "44";
            openDialog.OpenDialog.Title = Resources.Properties.Resources.Add_Custom_Cali_Dialog_Title;
			openDialog.OpenDialog.Filter = Resources.Properties.Resources.Dialogs_CaliContainer_MX3AndMXCFilter;
            openDialog.ProductIcon = _cpSystem.ProductInfo.ProductIcon;
            openDialog.OpenImgDlgMode = OpenImageDlg.OpenImageDlgMode.PrinterCali;

			if(DialogResult.OK != openDialog.ShowDialog())
                return;
            
			string fileName = openDialog.OpenDialog.FileName;

	        var importer = QUARORIO.DeviceCalibration.CalibrationImport.Create(_cpSystem);
            
            PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
            
	        // Validation comes first, so an invalid file is never copied.
	        if(!importer.IsCaliProfileValidForPrintMode(fileName, printer.CurrentPrintmodeConfigurationForCaliset).Succeeded)
            {
				// The error text is built line by line: one sentence, an empty line, a reasons
				// header and two indented bullet reasons.
				var message = string.Format(Resources.Properties.Resources.SentenceFormat,
					Resources.Properties.Resources.InvalidPrinterCaliFile,
					Resources.Properties.Resources.SelectNewFile);
				message = string.Format(Resources.Properties.Resources.LineSplitSentenceFormat, message, string.Empty);
				message = string.Format(Resources.Properties.Resources.LineSplitSentenceFormat, message, Resources.Properties.Resources.PossibleReasons);
				message = string.Format(Resources.Properties.Resources.LineSplitSentenceFormat, message,
					string.Format(Resources.Properties.Resources.IndentedBulletPointFormat, Resources.Properties.Resources.WrongFileType));
				message = string.Format(Resources.Properties.Resources.LineSplitSentenceFormat, message,
					string.Format(Resources.Properties.Resources.IndentedBulletPointFormat, Resources.Properties.Resources.AdvancedProfileParameterNotSupported));

	            MessageBox.Show(message, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			try
			{
				// The copy returns the stored file name that the new calibration points to; any
				// exception from here on is shown as a copy error and the list is not refreshed.
				string targetFileName = importer.CopyCaliFile(fileName, printer);

				// Create the printer cali.
				PrinterCali newCali = PrinterCali.Create();

				// Set custom flag.
				newCali.IsCustom = true;

				// Set the calibration file.
				newCali.Calibration = targetFileName;

				// Set the printer paper.
				newCali.PaperType = printer.Media.PaperType;

				// Set the printer ID.
				newCali.Printer = mSelectedPrinter;

				// Set the calibration state as dirty.
				newCali.CalibrationOutdated = true;

				// Set last calibration.
				newCali.LastCalibrationDate = File.GetLastWriteTime(fileName);

				//  Set feed, move, color mode print quality
				newCali.Hardware = printer.GetHardwareXml();

				// Set printer, printmode, linerturnyp
				newCali.Settings = printer.GetSettingsXml();

				// Save.
				var customImportAddResult = _cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(newCali);
				
                // A failed save is shown and the list is left as it was.
                if (!customImportAddResult.Succeeded)
                {
                    MessageBox.Show( customImportAddResult.UserMessage , _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex)
            {
				MessageBox.Show(
					Resources.Properties.Resources.Custom_Cali_File_Copy_ErrorFormat(ex.Message),
					_cpSystem.ProductInfo.ProductCaption,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
                return;
            }

			RefreshCalibrationList();
		}

		/// <summary>
		/// (RW) Removes selected calibration from printer's list
		/// </summary>
		private void OnRemoveCaliPrinter(object sender, EventArgs e)
		{
			if (mSelectedPrinter == Guid.Empty)
				return;

			// Removal targets the row's CaliFileId and locks that ID, not the printer.
			Guid caliID = this.mSelectedCaliItem.CaliFileId;
			Guid resourceConsumerGuid = Guid.NewGuid();
			IList<Guid> lockResourceIDs = new List<Guid>(new Guid[] { caliID });

			bool caliProfileLocked = false;
			IQuarorioResult lockResult = _cpSystem.SystemResourceManager.ExclusivelyLockResource(
				resourceConsumerGuid,
				lockResourceIDs,
				ResourceConsumerID.OutputPage,
				"Output page locking printer cali for safe removal",
				out caliProfileLocked);
			// A failed lock call is shown to the user, unlike elsewhere, where it is only traced.
			if (!lockResult.Succeeded)
			{
				MessageBox.Show(lockResult.UserMessage, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			if (!caliProfileLocked)
			{
				MessageBox.Show(Resources.Properties.Resources.OutputPage_Error_CaliLockedOnRemoval, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Declining the removal releases the lock and returns.
			if (MessageBox.Show(Resources.Properties.Resources.PrinterCalibrationRemove, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo) == DialogResult.No)
			{
				_cpSystem.SystemResourceManager.UnLockResources(resourceConsumerGuid);
				return;
			}

		    var removeCaliResult = _cpSystem.SystemPools.PrinterCalibrationPool.RemovePrinterCalibration(caliID);
			// The lock is released right after the removal, whatever its result.
			_cpSystem.SystemResourceManager.UnLockResources(resourceConsumerGuid);
		    if(removeCaliResult.Succeeded)
		    {
				// The row stays until RefreshCalibrationList rebuilds the list, and its CaliFileId
				// is emptied in the meantime.
				this.mSelectedCaliItem.CaliFileId = Guid.Empty;

                // Update the printer status after reset calibration
                PrinterBase printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
                if (printer == null)
                {
                    return;
                }

                // The printer item is refreshed only when the printer has no calibration left.
                if (!_cpSystem.SystemPools.PrinterPool.HasCalibration(printer))
                {
                    SetPrinterItemStatus(printer, mSelectedPrinterItem);
                }

		    }
			RefreshCalibrationList();
		}

		/// <summary>
		/// Enables remove only for a selected row of a selected, non-deleted printer while printer
		/// output settings are selected, and only when the row is custom or its CaliId is empty;
		/// every other case disables it.
		/// </summary>
		public void UpdateUISelectedCalibration(UpdateUIStruct uiStruct)
		{
			/* no printer selected in output settings panel */
			if(!QUARORIO.CP.AppForm.Controling.IsPrinterOutputSettingsSelected() || mSelectedPrinter == Guid.Empty || mSelectedCaliItem == null)
			{
				uiStruct.Enabled = false;
				return;
			}

			var printer = _cpSystem.SystemPools.PrinterPool.GetPrinter(mSelectedPrinter);
			if (printer == null)
			{
				uiStruct.Enabled = false;
				return;
			}

			/* printer is deleted */
			if(printer.PrinterStatus == QueueStatus.Deleted)
			{
				uiStruct.Enabled = false;
				return;
			}

			/* selected item is custom calibration*/
			if (mSelectedCaliItem.IsCustomCali == true)
			{
				uiStruct.Enabled = true;
				return;
			}

			/* printer has no calibration */
			if (mSelectedCaliItem.CaliId == Guid.Empty)
			{
				uiStruct.Enabled = true;
				return;
			}

			uiStruct.Enabled = false;
		}

		#endregion

		#region Enable Calibration Restore
		private bool _enableCalibrationRestore;
		private void OutputPrinterPage_VisibleChanged(object sender, EventArgs e)
		{
		    if (_cpSystem == null || _cpSystem.DefaultViewSettings == null)
		    {
		        return;
		    }

		    // Refreshes only on becoming visible and only when the restore setting differs from
		    // the snapshot, which is then updated; the setting's change event also refreshes
		    // directly.
		    if (this.Visible && _cpSystem.DefaultViewSettings.EnableCalibrationRestore != _enableCalibrationRestore)
			{
				RefreshCalibrationList();
				_enableCalibrationRestore = _cpSystem.DefaultViewSettings.EnableCalibrationRestore;
			}
		}
		#endregion
		#endregion

		#region Context help

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            // F1 opens context help for this control and is consumed; other keys go to the base
            // class.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region Visual

		/// <summary>
		/// Resets the calibration colors of a calibration file to thectory settings
		/// </summary>
		private void ResetPrinterCalibration(Guid printerCaliID)
		{
			// The first button (Yes) is the default, and any other answer cancels.
			DialogResult answer = MessageBox.Show(this, Resources.Properties.Resources.QuestionDoYouReallyResetPrnCali, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (DialogResult.Yes != answer)
				return;

		    PrinterCali printerCaliObj = null;
			IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(printerCaliID, out printerCaliObj);
		    // Lookup failures and custom calibrations return silently, without a message.
		    if (result.IsError || printerCaliObj == null)
		    {
				return;
		    }

		    if (printerCaliObj.IsCustom)
		    {
				return;
		    }

			// The container is found from the calibration's container detail ID, and the detail is
			// then taken from its list.
			CaliContainer caliContainer = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(printerCaliObj.CaliContainerDetail);

			try
			{
				// A missing detail throws, and the catch shows it as a reset error.
				CaliContainerDetail caliDetail = caliContainer.DetailList[printerCaliObj.CaliContainerDetail];

				string printerCaliFile = printerCaliObj.Calibration;
				string myInitialCali = caliDetail.InitialCalibration;

				// The initial file must exist and differ from the current one; the current file is
				// then deleted and replaced by a copy, made writable, and the entry gets the
				// initial date and the outdated flag.
				if (File.Exists(myInitialCali) && myInitialCali != printerCaliFile)
				{
					File.Delete(printerCaliFile);
					File.Copy(myInitialCali, printerCaliFile);
					FileInfo newFile = new FileInfo(printerCaliFile);
					newFile.IsReadOnly = false;

					printerCaliObj.LastCalibrationDate = PrinterCali.InitialCalibrationDate;
					printerCaliObj.CalibrationOutdated = true;

					_cpSystem.SystemPools.PrinterCalibrationPool.SetPrinterCali(printerCaliObj);
				}
				else
				{
					// Thrown into the catch below, so a missing initial file uses the same error
					// box as any other failure.
					throw new Exception(Resources.Properties.Resources.ERRMSG_InitialPrinterCalieFileNotFoundFormat(myInitialCali));
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this,
						Resources.Properties.Resources.ERRMSG_CannotResetPrnCalibrationFormat(ex.Message),
						Resources.Properties.Resources.Error,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Determines whether or not a calibration for a printer calibration file can be resetted
		/// </summary>
		/// <returns>true if the calibration file can be resetted, false otherwise</returns>
		private bool CanResetPrinterCalibration(Guid printerCaliID)
		{
		    PrinterCali printerCaliObj = null;
            // Mirrors ResetPrinterCalibration's checks, but tests that the current file exists,
            // whereas the reset requires the initial file to exist.
            IQuarorioResult result = _cpSystem.SystemPools.PrinterCalibrationPool.GetPrinterCaliOrCustom(printerCaliID, out printerCaliObj);
            if (result.IsError || printerCaliObj == null)
            {
                return false;
            }

            if (printerCaliObj.IsCustom)
            {
                return false;
            }

            CaliContainer caliContainer = _cpSystem.SystemPools.CaliContainers.GetCaliContainerDetail(printerCaliObj.CaliContainerDetail);

            CaliContainerDetail caliDetail = caliContainer.DetailList[printerCaliObj.CaliContainerDetail];
            string printerCaliFile = printerCaliObj.Calibration;
            string myInitialCali = caliDetail.InitialCalibration;

            if (File.Exists(printerCaliFile) && myInitialCali != printerCaliFile)
            {
                return true;
            }
            return false; 
		}
		#endregion

        #region Design Events

        private void mCaliFromServiceSplitter_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            // Set by a drag of either splitter; SplitterMoved stores a distance only once this
            // flag is set, so positions applied before any drag are not recorded.
            mSplitterChanged = true;
        }

        private void mListFromDetailSplitter_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            mSplitterChanged = true;
        }

        private void mListFromDetailSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (mSplitterChanged)
            {
                // Stores the dragged distance for persisting and refits the inner splitter to the
                // new panel height.
                this._listFromDetailSplitterDistanceValue = mListFromDetailSplitter.SplitterDistance;
                this.UpdateCaliFromServiceSpliter();
            }
        }

        private void mCaliFromServiceSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (mSplitterChanged)
            {
                // Only the inner distance is stored; the outer splitter is unaffected.
                this._caliFromServiceSplitterDistanceValue = mCaliFromServiceSplitter.SplitterDistance;
            }
        }

		bool mSplitterChanged;
		private void mCaliAssistantButton_Clicked(object sender, EventArgs e)
		    {
			    // Positions the form from the button's coordinates with a fixed vertical offset
			    // and shows it with this control as owner.
			    this.mCaliAssistantForm.Left = this.mCaliAssistantButton.Left;
			    this.mCaliAssistantForm.Top = this.mCaliAssistantButton.Top + 230;
			    this.mCaliAssistantForm.Show(this);
		    }

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label mPrinterNameLabel;
		private QuarorioListView mPrinterListView;
		private PropertyEditor mPrinterMaintPropEditor;
		private System.Windows.Forms.SplitContainer mListFromDetailSplitter;
		private System.Windows.Forms.SplitContainer mCaliFromServiceSplitter;
		private System.Windows.Forms.ContextMenuStrip mCalibrationContextMenuStrip;
		private QuarorioToolStripMenuItem mAddCalibrationToolStripMenuItem;
		private QuarorioToolStripMenuItem mRemoveCalibrationToolStripMenuItem;
		private QuarorioToolStripSeparator mCalibrationSeparatorToolStripMenuItem;
		private QuarorioToolStripMenuItem mCalibrateToolStripMenuItem;
		private QuarorioToolStripMenuItem mAutoCalibrateToolStripMenuItem;
		/// <summary>
		/// The timer's interval and tick handler are set in Init(ICPSystem), not by the designer.
		/// </summary>
		private System.Windows.Forms.Timer _selectionTimer;
		private System.Windows.Forms.ToolStripMenuItem mResetCalibrationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mOpenCalibrationFileToolStripMenuItem;
		private OutputPageCalibrationList mCaliListView;
		private System.Windows.Forms.Panel wrapperPanel;
		private System.Windows.Forms.Button mCaliAssistantButton;

		/// <summary>
		/// Designer layout: the outer splitter holds the printer list and an inner splitter, whose
		/// first panel holds the name label, assistant button and calibration list and whose second
		/// holds the maintenance editor; the editor's value-changed handler attached here is later
		/// managed by ReloadMaintenanceSettings.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputPrinterPage));
			this.mPrinterNameLabel = new System.Windows.Forms.Label();
			this.mListFromDetailSplitter = new System.Windows.Forms.SplitContainer();
			this.mPrinterListView = new QuarorioListView();
			this.mCaliFromServiceSplitter = new System.Windows.Forms.SplitContainer();
			this.mCaliAssistantButton = new System.Windows.Forms.Button();
			this.mCaliListView = new OutputPageCalibrationList();
			this.wrapperPanel = new System.Windows.Forms.Panel();
			this.mPrinterMaintPropEditor = new PropertyEditor();
			this.mCalibrationContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mAddCalibrationToolStripMenuItem = new QuarorioToolStripMenuItem();
			this.mRemoveCalibrationToolStripMenuItem = new QuarorioToolStripMenuItem();
			this.mCalibrationSeparatorToolStripMenuItem = new QuarorioToolStripSeparator(this.components);
			this.mCalibrateToolStripMenuItem = new QuarorioToolStripMenuItem();
			this.mAutoCalibrateToolStripMenuItem = new QuarorioToolStripMenuItem();
			this.mResetCalibrationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mOpenCalibrationFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._selectionTimer = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mListFromDetailSplitter)).BeginInit();
			this.mListFromDetailSplitter.Panel1.SuspendLayout();
			this.mListFromDetailSplitter.Panel2.SuspendLayout();
			this.mListFromDetailSplitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mCaliFromServiceSplitter)).BeginInit();
			this.mCaliFromServiceSplitter.Panel1.SuspendLayout();
			this.mCaliFromServiceSplitter.Panel2.SuspendLayout();
			this.mCaliFromServiceSplitter.SuspendLayout();
			this.wrapperPanel.SuspendLayout();
			this.mCalibrationContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mPrinterNameLabel
			// 
			resources.ApplyResources(this.mPrinterNameLabel, "mPrinterNameLabel");
			this.mPrinterNameLabel.ForeColor = System.Drawing.Color.FromArgb(0, 70, 185);
			this.mPrinterNameLabel.Name = "mPrinterNameLabel";
			// 
			// mListFromDetailSplitter
			// 
			resources.ApplyResources(this.mListFromDetailSplitter, "mListFromDetailSplitter");
			this.mListFromDetailSplitter.Name = "mListFromDetailSplitter";
			this.mListFromDetailSplitter.Panel1.Controls.Add(this.mPrinterListView);
			this.mListFromDetailSplitter.Panel2.Controls.Add(this.mCaliFromServiceSplitter);
			this.mListFromDetailSplitter.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.mListFromDetailSplitter_SplitterMoving);
			this.mListFromDetailSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.mListFromDetailSplitter_SplitterMoved);
			// 
			// mPrinterListView
			// 
			this.mPrinterListView.AlternateItemBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
			this.mPrinterListView.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.mPrinterListView.DisabledHeaderColor = System.Drawing.SystemColors.InactiveCaptionText;
			this.mPrinterListView.DividerColor = System.Drawing.Color.FromArgb(243, 246, 251);
			this.mPrinterListView.DividerWidth = 1;
			resources.ApplyResources(this.mPrinterListView, "mPrinterListView");
			this.mPrinterListView.HeaderColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.mPrinterListView.HeaderHeight = 25;
			this.mPrinterListView.HeaderTextColor = System.Drawing.Color.Black;
			this.mPrinterListView.HeaderTextFont = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.mPrinterListView.ItemBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.mPrinterListView.Name = "mPrinterListView";
			this.mPrinterListView.ReadOnlyMode = false;
			this.mPrinterListView.ShowHeaderToolTips = false;
			this.mPrinterListView.ShowItemToolTips = false;
			// 
			// mCaliFromServiceSplitter
			// 
			resources.ApplyResources(this.mCaliFromServiceSplitter, "mCaliFromServiceSplitter");
			this.mCaliFromServiceSplitter.Name = "mCaliFromServiceSplitter";
			this.mCaliFromServiceSplitter.Panel1.Controls.Add(this.mCaliAssistantButton);
			this.mCaliFromServiceSplitter.Panel1.Controls.Add(this.mCaliListView);
			this.mCaliFromServiceSplitter.Panel1.Controls.Add(this.mPrinterNameLabel);
			this.mCaliFromServiceSplitter.Panel2.BackColor = System.Drawing.Color.White;
			this.mCaliFromServiceSplitter.Panel2.Controls.Add(this.wrapperPanel);
			this.mCaliFromServiceSplitter.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.mCaliFromServiceSplitter_SplitterMoving);
			this.mCaliFromServiceSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.mCaliFromServiceSplitter_SplitterMoved);
			// 
			// mCaliAssistantButton
			// 
			resources.ApplyResources(this.mCaliAssistantButton, "mCaliAssistantButton");
			this.mCaliAssistantButton.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.mCaliAssistantButton.Image = Properties.Resources.tb_16x16px_Info;
			this.mCaliAssistantButton.Name = "mCaliAssistantButton";
			this.mCaliAssistantButton.UseVisualStyleBackColor = false;
			this.mCaliAssistantButton.Click += new System.EventHandler(this.mCaliAssistantButton_Clicked);
			// 
			// mCaliListView
			// 
			resources.ApplyResources(this.mCaliListView, "mCaliListView");
			this.mCaliListView.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.mCaliListView.Name = "mCaliListView";
			// 
			// wrapperPanel
			// 
			this.wrapperPanel.Controls.Add(this.mPrinterMaintPropEditor);
			resources.ApplyResources(this.wrapperPanel, "wrapperPanel");
			this.wrapperPanel.Name = "wrapperPanel";
			// 
			// mPrinterMaintPropEditor
			// 
			this.mPrinterMaintPropEditor.AlternatingRowBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.mPrinterMaintPropEditor, "mPrinterMaintPropEditor");
			this.mPrinterMaintPropEditor.BackColor = System.Drawing.Color.White;
			this.mPrinterMaintPropEditor.BrowseFileFilter = null;
			this.mPrinterMaintPropEditor.BrowseIcon = null;
			this.mPrinterMaintPropEditor.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.mPrinterMaintPropEditor.CheckBoxOnLeft = false;
			this.mPrinterMaintPropEditor.ComboBoxIcon = null;
			this.mPrinterMaintPropEditor.CPSystem = null;
			this.mPrinterMaintPropEditor.DescriptionBackColor = System.Drawing.Color.White;
			this.mPrinterMaintPropEditor.DescriptionPanelMinSize = 0;
			this.mPrinterMaintPropEditor.DescriptionSplitterPosition = 53;
			this.mPrinterMaintPropEditor.DontBoldValueText = true;
			this.mPrinterMaintPropEditor.DoubleRowColor = false;
			this.mPrinterMaintPropEditor.EditableLists = false;
			this.mPrinterMaintPropEditor.FileFolderEditable = false;
			this.mPrinterMaintPropEditor.FilterNumberTypes = false;
			this.mPrinterMaintPropEditor.FixedDescriptionText = "";
			this.mPrinterMaintPropEditor.FrameBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.mPrinterMaintPropEditor.Grouped = false;
			this.mPrinterMaintPropEditor.GroupRowHeight = 24;
			this.mPrinterMaintPropEditor.Name = "mPrinterMaintPropEditor";
			this.mPrinterMaintPropEditor.PropertyDefaultGroupValue = false;
			this.mPrinterMaintPropEditor.PropertyDefaultValue = false;
			this.mPrinterMaintPropEditor.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
			this.mPrinterMaintPropEditor.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.mPrinterMaintPropEditor.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
			this.mPrinterMaintPropEditor.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.mPrinterMaintPropEditor.PropertyObject = null;
			this.mPrinterMaintPropEditor.PropertyRowsReadOnly = false;
			this.mPrinterMaintPropEditor.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.mPrinterMaintPropEditor.QuestionType = PropertyEditorConstants.BoolDisplayType.YesNo;
			this.mPrinterMaintPropEditor.ResetButton = null;
			this.mPrinterMaintPropEditor.RowHeight = 24;
			this.mPrinterMaintPropEditor.RowsBackColor = System.Drawing.Color.White;
			this.mPrinterMaintPropEditor.ShowAlterEditControl = false;
			this.mPrinterMaintPropEditor.ShowDescription = false;
			this.mPrinterMaintPropEditor.ShowDescriptionBorder = true;
			this.mPrinterMaintPropEditor.ShowEditBorder = true;
			this.mPrinterMaintPropEditor.ShowEditorSign = true;
			this.mPrinterMaintPropEditor.ShowFixedDescription = false;
			this.mPrinterMaintPropEditor.ShowPropertyEditorGroup = false;
			this.mPrinterMaintPropEditor.ShowPropertyGridBorder = false;
			this.mPrinterMaintPropEditor.SortByPriority = false;
			this.mPrinterMaintPropEditor.ValidateFileFolderPath = false;
			this.mPrinterMaintPropEditor.OnPropertyValueChanged += new System.EventHandler(this.MaintenancePropertyValueChanged);
			// 
			// mCalibrationContextMenuStrip
			// 
			this.mCalibrationContextMenuStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.mCalibrationContextMenuStrip.BackColor = System.Drawing.Color.Transparent;
			this.mCalibrationContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mAddCalibrationToolStripMenuItem,
			this.mRemoveCalibrationToolStripMenuItem,
			this.mCalibrationSeparatorToolStripMenuItem,
			this.mCalibrateToolStripMenuItem,
			this.mAutoCalibrateToolStripMenuItem,
			this.mResetCalibrationToolStripMenuItem,
			this.mOpenCalibrationFileToolStripMenuItem});
			this.mCalibrationContextMenuStrip.Name = "mCalibrationContextMenuStrip";
			resources.ApplyResources(this.mCalibrationContextMenuStrip, "mCalibrationContextMenuStrip");
			// 
			// mAddCalibrationToolStripMenuItem
			// 
			this.mAddCalibrationToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
			this.mAddCalibrationToolStripMenuItem.Image = Properties.Resources._0320_070612_output_cali_add;
			this.mAddCalibrationToolStripMenuItem.Name = "mAddCalibrationToolStripMenuItem";
			this.mAddCalibrationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			resources.ApplyResources(this.mAddCalibrationToolStripMenuItem, "mAddCalibrationToolStripMenuItem");
			this.mAddCalibrationToolStripMenuItem.Click += new System.EventHandler(this.OnAddCaliPrinterEH);
			// 
			// mRemoveCalibrationToolStripMenuItem
			// 
			this.mRemoveCalibrationToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
			this.mRemoveCalibrationToolStripMenuItem.Image = Properties.Resources._0320_070612_output_cali_remove;
			this.mRemoveCalibrationToolStripMenuItem.Name = "mRemoveCalibrationToolStripMenuItem";
			this.mRemoveCalibrationToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			resources.ApplyResources(this.mRemoveCalibrationToolStripMenuItem, "mRemoveCalibrationToolStripMenuItem");
			this.mRemoveCalibrationToolStripMenuItem.Click += new System.EventHandler(this.OnRemoveCaliPrinterEH);
			// 
			// mCalibrationSeparatorToolStripMenuItem
			// 
			resources.ApplyResources(this.mCalibrationSeparatorToolStripMenuItem, "mCalibrationSeparatorToolStripMenuItem");
			this.mCalibrationSeparatorToolStripMenuItem.BackColor = System.Drawing.Color.FromArgb(239, 239, 239);
			this.mCalibrationSeparatorToolStripMenuItem.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
			this.mCalibrationSeparatorToolStripMenuItem.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.mCalibrationSeparatorToolStripMenuItem.Name = "mCalibrationSeparatorToolStripMenuItem";
			// 
			// mCalibrateToolStripMenuItem
			// 
			resources.ApplyResources(this.mCalibrateToolStripMenuItem, "mCalibrateToolStripMenuItem");
			this.mCalibrateToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
			this.mCalibrateToolStripMenuItem.Name = "mCalibrateToolStripMenuItem";
			this.mCalibrateToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.mCalibrateToolStripMenuItem.Click += new System.EventHandler(this.OnCalibratePrinterEH);
			// 
			// mAutoCalibrateToolStripMenuItem
			// 
			resources.ApplyResources(this.mAutoCalibrateToolStripMenuItem, "mAutoCalibrateToolStripMenuItem");
			this.mAutoCalibrateToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
			this.mAutoCalibrateToolStripMenuItem.Name = "mAutoCalibrateToolStripMenuItem";
			this.mAutoCalibrateToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
			this.mAutoCalibrateToolStripMenuItem.Click += new System.EventHandler(this.OnAutoCalibratePrinterEH);
			// 
			// mResetCalibrationToolStripMenuItem
			// 
			resources.ApplyResources(this.mResetCalibrationToolStripMenuItem, "mResetCalibrationToolStripMenuItem");
			this.mResetCalibrationToolStripMenuItem.Name = "mResetCalibrationToolStripMenuItem";
			this.mResetCalibrationToolStripMenuItem.Click += new System.EventHandler(this.ResetPrinterCalibrationToolStripMenuItem_Click);
			// 
			// mOpenCalibrationFileToolStripMenuItem
			// 
			resources.ApplyResources(this.mOpenCalibrationFileToolStripMenuItem, "mOpenCalibrationFileToolStripMenuItem");
			this.mOpenCalibrationFileToolStripMenuItem.Name = "mOpenCalibrationFileToolStripMenuItem";
			this.mOpenCalibrationFileToolStripMenuItem.Click += new System.EventHandler(this.OnImportCaliFile);
			// 
			// OutputPrinterPage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.mListFromDetailSplitter);
			this.Name = "OutputPrinterPage";
			this.MouseEnter += new System.EventHandler(this.OutputPrinterMouseLeave);
			this.Resize += new System.EventHandler(this.OutputPrinterPage_Resize);
			this.mListFromDetailSplitter.Panel1.ResumeLayout(false);
			this.mListFromDetailSplitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mListFromDetailSplitter)).EndInit();
			this.mListFromDetailSplitter.ResumeLayout(false);
			this.mCaliFromServiceSplitter.Panel1.ResumeLayout(false);
			this.mCaliFromServiceSplitter.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mCaliFromServiceSplitter)).EndInit();
			this.mCaliFromServiceSplitter.ResumeLayout(false);
			this.wrapperPanel.ResumeLayout(false);
			this.mCalibrationContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		#region Auto closing MessageBox
		/// <summary>
		/// MessageBox that closes itself after a timeout, e.g: used for the network warning 
		/// that shows up if network quality is poor when Calibration is started/in progress
		/// </summary>
		private class AutoClosingMessageBox
		{
			/// <summary>
			/// The one-shot timer fires after the timeout on a thread-pool thread, while the
			/// constructor blocks inside the modal box.
			/// </summary>
			System.Threading.Timer _timeoutTimer;
			string _caption;
			const int WM_CLOSE = 0x0010;
			
			[DllImport("user32.dll", SetLastError = true)]
			static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

			[DllImport("user32.dll", CharSet = CharSet.Auto)]
			static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

			/// <summary>
			/// Shows the box with text and caption and disposes the timer once the box closes,
			/// whether by the user or by the timer.
			/// </summary>
			AutoClosingMessageBox(string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon mbIcon)
			{
				_caption = caption;
				_timeoutTimer = new System.Threading.Timer(OnTimerElapsed, null, timeout, System.Threading.Timeout.Infinite);
				MessageBox.Show(text, caption);
				_timeoutTimer.Dispose();
			}

			/// <summary>
			/// Static entry point; the instance lives only for the duration of the call.
			/// </summary>
			public static void Show(string text, string caption, int timeout, MessageBoxButtons buttons, MessageBoxIcon mbIcon)
			{
				new AutoClosingMessageBox(text, caption, timeout, buttons, mbIcon);
			}
			void OnTimerElapsed(object state)
			{
				// Finds a top-level window by its caption alone, without a class filter, and sends
				// it WM_CLOSE if one is found.
				IntPtr mbWnd = FindWindow(null, _caption);
				if (mbWnd != IntPtr.Zero)
					SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
				_timeoutTimer.Dispose();
			}
		}
		#endregion
	}
}
