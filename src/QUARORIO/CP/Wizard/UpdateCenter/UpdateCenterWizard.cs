/*
 * Form that runs the update wizard as a view driven by an IUpdateCenterWizardController. Init
 * builds five pages, wraps each in a wizard item, links the items and starts the wizard. User
 * actions reach the controller as new UpdateCenterWizardModel objects with a single field set,
 * passed to UpdateModelFromView. The controller answers through UpdateViewFromModel, which picks
 * one branch by which model field is filled. Progress events and result handling move their
 * control changes onto the UI thread through SendActionToUI.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Wizard.UpdateCenter.Dialogs;
using QUARORIO.CP.Wizard.UpdateCenter.Pages;
using QUARORIO.CPTypes.FileLoadService;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.SDK.Controls;
using QUARORIO.SDK.WizardFramework;
using QUARORIO.Localized.Resources.Properties;
using CPTools.ProductInfo.Boundaries;
using BasicTools.Logging;

namespace QUARORIO.CP.Wizard.UpdateCenter
{
	public partial class UpdateCenterWizard : WizardBase, IUpdateCenterWizardView
	{
		#region Fields

		/// <summary>
		/// Assigned in Init. It receives every view change and raises the search and install
		/// progress events.
		/// </summary>
		private IUpdateCenterWizardController _controller;

		/// <summary>
		/// Created in Init. It owns the wizard items, the links between them and the current step.
		/// </summary>
		private WizardController _wizardCtrl;

		/// <summary>
		/// One item per page. They are created in CreatePages and linked in MapSteps.
		/// </summary>
		private IWizardItem _itemSearchPath;
		private IWizardItem _itemCheckForFiles;
		private IWizardItem _itemSelectEntities;
		private IWizardItem _itemInstallEntities;
		private IWizardItem _itemCompleted;

		/// <summary>
		/// Held through the interface because its concrete type depends on the controller's Source:
		/// SearchPathPage or OpenColorServerPage.
		/// </summary>
		private ISourcePage _pageSearchPath;
		private CheckForUpdatesPage _pageCheckForFiles;
		private SelectEntitiesPage _pageSelectEntities;
		private InstallUpdatesPage _pageInstallEntities;
		private CompletedPage _pageCompleted;
		/// <summary>
		/// Set by the cancel button just before Close. It lets FormClosing allow that close, and it
		/// stops later search progress from reaching the page.
		/// </summary>
		private bool _isCloseFromCode = false;
		#endregion

		#region Ctors

		public UpdateCenterWizard()
		{
			InitializeComponent();
			_dividerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.ActionColor);

			if (ProductPalette.Current.UseFlatButtons)
			{
				// Same colour at both gradient ends gives a solid divider when flat buttons are
				// used.
				_dividerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.ActionColor);
			}
		}

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Must be called before the form is shown, because the pages, items and links only exist
		/// after it runs.
		/// </summary>
		public void Init(IUpdateCenterWizardController controller)
		{
			_wizardCtrl = new WizardController();
			_controller = controller;
			_controller.SearchForUpdatesProgressChanged += _controller_SearchForUpdatesProgressChanged;
			_controller.InstallUpdatesProgressChanged += _controller_InstallUpdatesProgressChanged;
			// CreatePages reads _controller.Source, so the controller has to be assigned first.
			CreatePages();
			this.FormClosing += UpdateCenterWizard_FormClosing;

			//Localize the WizzardButons
			_previousButton.Text = Resources.FileUpdateWizard_Previous;
			_cancelButton.Text = Resources.FileUpdateWizard_Cancel;
			_nextButton.Text = Resources.FileUpdateWizard_Next;

			// MapSteps links the items that CreatePages made, so it must come after it. The
			// handler is attached before StartWizard so it also sees any item change raised on
			// start.
			MapSteps();
			_wizardCtrl.WizardItemChanged += _wizardCtrl_WizardItemChanged;

			_wizardCtrl.StartWizard();
		}

		/// <summary>
		/// Fields are checked in a fixed priority, and only the first filled one is acted on. A
		/// model carrying both InstallationResult and Result only updates the completed page. An
		/// empty Source changes nothing.
		/// </summary>
		public void UpdateViewFromModel(UpdateCenterWizardModel model)
		{
			if (model.InstallationResult != null)
			{
				UpdateUIFromInstallResult(model);
			}
			else if (model.SelectUpdatesDialogController != null)
			{
				ShowSelectUpdatesDialog(model);
			}
			else if (model.Result != null)
			{
				UpdateUIFromResult(model);
			}
			else if (!String.IsNullOrEmpty(model.Source))
			{
				_pageSearchPath.SearchPath = model.Source;
			}
		}

		/// <summary>
		/// Invoke runs the action on the UI thread and blocks the caller until it finishes. Locking
		/// the form makes concurrent callers take turns. A disposed form makes this a no-op, and
		/// any exception, from Invoke or from the action itself, is logged and swallowed.
		/// </summary>
		private void SendActionToUI(Action action)
		{
			try
			{
				if (this.IsDisposed)
				{
					return;
				}
				lock (this)
				{
					this.Invoke(new MethodInvoker(action));
				}
			}
			catch (Exception exception)
			{
                Logging.LogException(exception); 
			}
		}

		#endregion

		#region Private

		private void CreatePages()
		{
			this._pageCompleted = new QUARORIO.CP.Wizard.UpdateCenter.Pages.CompletedPage();
			this._pageCompleted.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pageCompleted.Title = Resources.FileUpdateWizard_TitleWizardFinished;

			this._pageInstallEntities = new QUARORIO.CP.Wizard.UpdateCenter.Pages.InstallUpdatesPage();
			this._pageInstallEntities.Dock = System.Windows.Forms.DockStyle.Fill;

			this._pageSelectEntities = new QUARORIO.CP.Wizard.UpdateCenter.Pages.SelectEntitiesPage();
			this._pageSelectEntities.Dock = System.Windows.Forms.DockStyle.Fill;
			this._pageSelectEntities.SelectFilesLinkClicked += _pageSelectEntities_SelectFilesLinkClicked;

			this._pageCheckForFiles = new QUARORIO.CP.Wizard.UpdateCenter.Pages.CheckForUpdatesPage();
			this._pageCheckForFiles.Dock = System.Windows.Forms.DockStyle.Fill;

			//Set the appropriate type for the "SourcePage" and the titles for pages 
			//pages like "CheckForUpdatesPage", "InstallUpdatesPage" and "SelectEntitiesPage"
			string locTitle;
			// For Directory and OpenColor, one localized title is shared by the check, select and
			// install pages. Any other source falls back to the folder page and leaves those
			// titles blank.
			switch (_controller.Source)
			{
				case UpdateSource.Directory:
					this._pageSearchPath = new QUARORIO.CP.Wizard.UpdateCenter.Pages.SearchPathPage();
					this._pageSelectEntities.Title = this._pageCheckForFiles.Title = this._pageInstallEntities.Title = locTitle = Resources.FileUpdateWizard_TitleSelectFolder;
					break;
				case UpdateSource.OpenColor:
					this._pageSearchPath = new QUARORIO.CP.Wizard.UpdateCenter.Pages.OpenColorServerPage();
					this._pageSelectEntities.Title = this._pageCheckForFiles.Title = this._pageInstallEntities.Title = locTitle = Resources.FileUpdateWizard_TitleOpenColor;
					break;
				default:
					this._pageSearchPath = new QUARORIO.CP.Wizard.UpdateCenter.Pages.SearchPathPage();
					break;
			}

			((System.Windows.Forms.Control)((object)this._pageSearchPath)).Dock = System.Windows.Forms.DockStyle.Fill;
			_pageSearchPath.SourceChanged += _pageSearchPath_SourceChanged;
			_pageSearchPath.AutoInstallChanged += _pageSearchPath_AutoInstallChanged;
			// Handlers are attached before Init, so events the page raises during Init already
			// reach this form.
			_pageSearchPath.Init();
			this._itemSearchPath = this._wizardCtrl.CreateWizardItem((Control)((object)this._pageSearchPath));
			this._itemSearchPath.CancelButtonContext = WizardButtonContext.Close;
			this._itemSearchPath.NextButtonContext = WizardButtonContext.ConfirmNextStep;
			this._itemSearchPath.BackButtonContext = WizardButtonContext.Hidden;

			this._itemCheckForFiles = this._wizardCtrl.CreateWizardItem((Control)((object)this._pageCheckForFiles));
			this._itemCheckForFiles.CancelButtonContext = WizardButtonContext.Close;
			this._itemCheckForFiles.NextButtonContext = WizardButtonContext.ConfirmNextStep;
			this._itemCheckForFiles.BackButtonContext = WizardButtonContext.AllowNextStep;

			this._itemSelectEntities = this._wizardCtrl.CreateWizardItem((Control)((object)this._pageSelectEntities));
			this._itemSelectEntities.CancelButtonContext = WizardButtonContext.Close;
			this._itemSelectEntities.NextButtonContext = WizardButtonContext.ConfirmNextStep;
			this._itemSelectEntities.BackButtonContext = WizardButtonContext.AllowNextStep;

			this._itemInstallEntities = this._wizardCtrl.CreateWizardItem((Control)((object)this._pageInstallEntities));
			this._itemInstallEntities.CancelButtonContext = WizardButtonContext.Close;
			this._itemInstallEntities.NextButtonContext = WizardButtonContext.ConfirmNextStep;
			this._itemInstallEntities.BackButtonContext = WizardButtonContext.AllowNextStep;

			this._itemCompleted = this._wizardCtrl.CreateWizardItem((Control)((object)this._pageCompleted));
			// AllowFinish is what makes the cancel button read Close on this page and return
			// DialogResult.OK.
			this._itemCompleted.CancelButtonContext = WizardButtonContext.AllowFinish;
			this._itemCompleted.NextButtonContext = WizardButtonContext.Hidden;
			this._itemCompleted.BackButtonContext = WizardButtonContext.Hidden;
		}

		private void MapSteps()
		{
			// The check page is the only item with several next links. UpdateUIFromResult picks
			// the target with NextStep(item).
			this._wizardCtrl.CreateNextItemLink(_itemSearchPath, _itemCheckForFiles);
			this._wizardCtrl.CreateNextItemLink(_itemCheckForFiles, _itemSelectEntities);
			this._wizardCtrl.CreateNextItemLink(_itemCheckForFiles, _itemInstallEntities);
			this._wizardCtrl.CreateNextItemLink(_itemCheckForFiles, _itemCompleted);
			this._wizardCtrl.CreateNextItemLink(_itemSelectEntities, _itemInstallEntities);
			this._wizardCtrl.CreateNextItemLink(_itemInstallEntities, _itemCompleted);

			// Every previous link leads back to the source page, so Back from any later step
			// restarts from the beginning.
			this._wizardCtrl.CreatePreviousItemLink(_itemCheckForFiles, _itemSearchPath);
			this._wizardCtrl.CreatePreviousItemLink(_itemSelectEntities, _itemSearchPath);
			this._wizardCtrl.CreatePreviousItemLink(_itemInstallEntities, _itemSearchPath);
			this._wizardCtrl.CreatePreviousItemLink(_itemCompleted, _itemSearchPath);
		}


		#endregion

		#region Events handlers

		/// <summary>
		/// A user-initiated close is vetoed, so the wizard can only be closed through the cancel
		/// button. Once a close is allowed, the form unsubscribes from the controller's progress
		/// events.
		/// </summary>
		private void UpdateCenterWizard_FormClosing(object sender, FormClosingEventArgs e)
		{
			if(IsAltF4(e))
			{
				e.Cancel = true;
				return;
			}
			_controller.SearchForUpdatesProgressChanged -= _controller_SearchForUpdatesProgressChanged;
			_controller.InstallUpdatesProgressChanged -= _controller_InstallUpdatesProgressChanged;
		}

		private bool IsAltF4(System.Windows.Forms.FormClosingEventArgs e)
		{
			// True for any UserClosing not started by _cancelButton_Click, which includes the
			// caption close button as well as Alt+F4.
			return !_isCloseFromCode && e.CloseReason == CloseReason.UserClosing;
		}

		private void _controller_SearchForUpdatesProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// Search reports that arrive after the cancel button started closing the form are
			// dropped.
			if(_isCloseFromCode)
			{
				return;
			}
			SendActionToUI(() => { this._pageCheckForFiles.SetProgress((int)e.ProgressPercent); });
		}

		private void _controller_InstallUpdatesProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			// Install progress has no closing check, so it relies on SendActionToUI's disposed
			// check and exception logging.
			SendActionToUI(() => { this._pageInstallEntities.SetProgress((int)e.ProgressPercent); });
		}

		private void UpdateUIFromInstallResult(UpdateCenterWizardModel model)
		{
			// Blocks the calling thread for one second before the completed page is filled.
			System.Threading.Thread.Sleep(1000);
			SendActionToUI(() =>
			{
				// A non-empty InstallationResult is shown as the message on its own. An empty one
				// shows the standard text and lists only installed, non-delete items. For example,
				// with Installed/Update, Installed/Delete and NotReady items, only the first is
				// listed.
				if (!String.IsNullOrEmpty(model.InstallationResult))
				{
					_pageCompleted.Description = model.InstallationResult;
				}
				else
				{
					this._pageCompleted.Description = Resources.FileUpdateWizard_DescriptionWizardFinished;
					_pageCompleted.InitTableUpdateResult(
						model.Result.Items.FindAll(x => 
							x.InstallationState== InstallationState.Installed && x.UpdateType != EntityUpdateType.Delete));	//Uninstalled component should not be listed in the success message
				}
				// From the install item, the only next link leads to the completed page.
				this._wizardCtrl.NextStep();

			});
		}

		/// <summary>
		/// Touches controls directly rather than through SendActionToUI. The dialog is modal, and
		/// the count is taken after it closes.
		/// </summary>
		private void ShowSelectUpdatesDialog(UpdateCenterWizardModel model)
		{
			SelectUpdatesDialog dialog = new SelectUpdatesDialog();
			model.SelectUpdatesDialogController.Init(dialog, model.Result.Items.FindAll(item => item.InstallationState == InstallationState.NotReady));
			dialog.ShowDialog(this);
			// Counts IsSelected across all result items, not only the NotReady ones offered in the
			// dialog. Three selected shows 3 and enables Next, while none disables it.
			int numberOfSelectedItems = model.Result.Items.FindAll(x => x.IsSelected).Count;
			this._pageSelectEntities.SetNumberOfSelectedLabel(Resources.FileUpdateWizard_SelectedUpdatesFormat(numberOfSelectedItems));
			this._nextButton.Enabled = numberOfSelectedItems > 0 ? true : false;
		}

		private void UpdateUIFromResult(UpdateCenterWizardModel model)
		{
			System.Threading.Thread.Sleep(1000);
			// Where is lazy, so each Count() below, including the one inside the queued lambda,
			// scans the items again.
			var pendingNewUpdates = model.Result.Items.Where(item => item.InstallationState == InstallationState.NotReady);

			// An error message wins even if new updates are pending, and jumps straight to the
			// completed page.
			if(!String.IsNullOrEmpty(model.Result.ErrorMessage))
			{
				SendActionToUI(() =>
				{
					_pageCompleted.Description = model.Result.ErrorMessage;
					_wizardCtrl.NextStep(_itemCompleted);
				});
			}
			else if (pendingNewUpdates.Count()==0)
			{
				SendActionToUI(() => {
					this._pageCompleted.Description = Resources.FileUpdateWizard_DescriptionWizardFinished;					
					_wizardCtrl.NextStep(_itemCompleted);
				});
			}
			else if (pendingNewUpdates.Count() > 0)
			{
				SendActionToUI(() =>
				{
					this._pageSelectEntities.SetDialogLinkText(Resources.FileUpdateWizard_PendingUpdatesFormat(pendingNewUpdates.Count()));
					this._pageSelectEntities.SetNumberOfSelectedLabel(Resources.FileUpdateWizard_SelectedUpdatesFormat(0));
					// Only true skips the selection page. With AutoInstallUpdates true and 2
					// pending items, the link reads 2 and the wizard goes to the install page.
					if (model.AutoInstallUpdates == true)
					{
						_wizardCtrl.NextStep(_itemInstallEntities);
					}
					else
					{
						_wizardCtrl.NextStep(_itemSelectEntities);
					}
				});
			}
		}

		/// <summary>
		/// Escape also arrives here, because the designer makes this the form's CancelButton. The
		/// controller always gets a Cancel model before the dialog result is chosen.
		/// </summary>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
			updateUIModel.Cancel = true;
			_controller.UpdateModelFromView(updateUIModel);
			switch (this._wizardCtrl.CurrentItem.CancelButtonContext)
			{
				case WizardButtonContext.Close:
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					break;
				case WizardButtonContext.AllowFinish:
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					break;
				default:
					this.DialogResult = System.Windows.Forms.DialogResult.None;
					break;
			}
			// The flag must be set before Close, or FormClosing would treat this as a user close
			// and veto it.
			_isCloseFromCode = true;
			this.Close();
		}

		private void _nextButton_Click(object sender, EventArgs e)
		{
			this._wizardCtrl.NextStep();
		}

		/// <summary>
		/// Going back sends the same Cancel model as the cancel button, then steps along the
		/// previous link, which always points to the source page.
		/// </summary>
		private void _previousButton_Click(object sender, EventArgs e)
		{
			UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
			updateUIModel.Cancel = true;
			_controller.UpdateModelFromView(updateUIModel);
			this._wizardCtrl.PreviousStep();
		}

		/// <summary>
		/// Swaps in the new page and sets button visibility from its item's contexts, with every
		/// button re-enabled. Pages deriving from WizardBasePage then override the enabled state,
		/// and entering the check or install page starts that work through the controller. Each
		/// visit to the check page starts a new search.
		/// </summary>
		private void _wizardCtrl_WizardItemChanged(object sender, WizardItemEventArgs e)
		{
			this._contentPanel.Controls.Clear();
			this._contentPanel.Controls.Add(e.WizardItem.Page);
			this._previousButton.Visible = e.WizardItem.BackButtonContext != WizardButtonContext.Hidden;
			this._previousButton.Enabled = true;
			this._nextButton.Visible = e.WizardItem.NextButtonContext != WizardButtonContext.Hidden;
			this._nextButton.Enabled = true;
			this._cancelButton.Visible = e.WizardItem.CancelButtonContext != WizardButtonContext.Hidden;
			this._cancelButton.Enabled = true;
			if (e.WizardItem.CancelButtonContext == WizardButtonContext.AllowFinish)
			{
				this._cancelButton.Text = Resources.FileUpdateWizard_Close;
			}
			else
			{
				this._cancelButton.Text = Resources.FileUpdateWizard_Cancel;
			}

			WizardBasePage wizardPage = e.WizardItem.Page as WizardBasePage;
			if (wizardPage != null)
			{
				wizardPage.UpdateUI();
				if (wizardPage is SearchPathPage)
				{
					// A folder source needs an existing directory. A server source only needs
					// non-whitespace text.
					this._nextButton.Enabled = System.IO.Directory.Exists(this._pageSearchPath.SearchPath);
				}
				else if (wizardPage is OpenColorServerPage)
				{
					this._nextButton.Enabled = !string.IsNullOrWhiteSpace(this._pageSearchPath.SearchPath);
				}
				else if (wizardPage is CheckForUpdatesPage)
				{
					this._previousButton.Enabled = true;
					// Next stays disabled here because UpdateUIFromResult moves the wizard on by
					// itself.
					this._nextButton.Enabled = false;
					UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
					updateUIModel.StartSearch = true;
					_controller.UpdateModelFromView(updateUIModel);
				}
				else if (wizardPage is SelectEntitiesPage)
				{
					this._previousButton.Enabled = true;
					this._nextButton.Enabled = false;
					this._cancelButton.Enabled = true;
				}
				else if (wizardPage is InstallUpdatesPage)
				{
					this._previousButton.Enabled = true;
					this._nextButton.Enabled = false;
					this._cancelButton.Enabled = true;
					UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
					updateUIModel.StartInstall = true;
					_controller.UpdateModelFromView(updateUIModel);
				}
			}

			this.Invalidate(true);
		}

		/// <summary>
		/// The controller is expected to answer with a model carrying
		/// SelectUpdatesDialogController, which leads to ShowSelectUpdatesDialog.
		/// </summary>
		private void _pageSelectEntities_SelectFilesLinkClicked(object sender, EventArgs e)
		{
			UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
			updateUIModel.CreateSelectUpdatesDialogController = true;
			_controller.UpdateModelFromView(updateUIModel);
		}

		/// <summary>
		/// Applies the same Next rules as on entering the page. The source is forwarded to the
		/// controller even when invalid, so an empty server entry disables Next and is still sent.
		/// </summary>
		private void _pageSearchPath_SourceChanged(object sender, SourceChangedEventArgs e)
		{
			if (sender is SearchPathPage)
			{
				if (System.IO.Directory.Exists(e.Source))
				{
					_nextButton.Enabled = true;
				}
				else
				{
					_nextButton.Enabled = false;
				}
			}
			else if (sender is OpenColorServerPage)
			{
				if (string.IsNullOrWhiteSpace(e.Source))
				{
					_nextButton.Enabled = false;
				}
				else
				{
					_nextButton.Enabled = true;
				}
			}
			UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
			updateUIModel.Source = e.Source;
			_controller.UpdateModelFromView(updateUIModel);
		}

		/// <summary>
		/// The value comes back as model.AutoInstallUpdates in UpdateUIFromResult.
		/// </summary>
		private void _pageSearchPath_AutoInstallChanged(object sender, CheckedChangedEventArgs e)
		{
			UpdateCenterWizardModel updateUIModel = new UpdateCenterWizardModel();
			updateUIModel.AutoInstallUpdates = e.State;
			_controller.UpdateModelFromView(updateUIModel);
		}


		#endregion

		#endregion
	}

	#region Public classes

	/// <summary>
	/// Read-only carrier for the source text raised by the source pages' SourceChanged event.
	/// </summary>
	public class SourceChangedEventArgs : EventArgs
	{
		#region Fields

		private string _source;

		#endregion

		#region Ctors

		public SourceChangedEventArgs(string source)
		{
			_source = source;
		}

		#endregion

		#region Properties

		public string Source
		{
			get { return _source; }
		}

		#endregion
	}

	/// <summary>
	/// Read-only carrier for the checkbox state raised by AutoInstallChanged.
	/// </summary>
	public class CheckedChangedEventArgs : EventArgs
	{
		#region Fields

		private bool _state;

		#endregion

		#region Ctors

		public CheckedChangedEventArgs(bool state)
		{
			_state = state;
		}

		#endregion

		#region Properties

		public bool State
		{
			get { return _state; }
		}

		#endregion
	}

	#endregion
}
