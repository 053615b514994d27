/*
 * Provides a settings dialog made of a left navigation toolbar, with one button per distinct group
 * name in a list of page helpers, and a tab control showing the pages of the selected group.
 * Init(controller, pages, group) stores the controller and pages, builds the buttons and fills the
 * tabs; a left click on a button or RefreshFilterAndPatternIfNeeded rebuilds the tabs for a group.
 * Each rebuild deactivates and disposes the current tab pages before adding new ones. The Filters
 * and SeparationPattern pages are skipped for automated hotfolders, and the ScreenInput page is
 * disabled when the workflow uses a dot-proof MXN profile. That Init overload must run before the
 * other members, which read _controller and _tabPages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.JobImageDlg;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.ControlUtilties;
using QUARORIO.Types;
using QUARORIO.Controls;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
	/// <summary>
	/// Describes one settings page: pages sharing a GroupName are shown together under one
	/// navigation button, and the Bitmap is handed to that button and disposed with the control.
	/// </summary>
	internal class SettingsControlPageHelper<T>
	{
		private string _pageName = string.Empty;
		private string _groupName = string.Empty;
		private TabInitHelper<T> _initHelper;
		private Bitmap _bitmap;

		public SettingsControlPageHelper(string pagename, string groupName,TabInitHelper<T> initHelper, Bitmap bitmap)
		{
			_pageName = pagename;
			_groupName = groupName;
			_initHelper = initHelper;
			_bitmap = bitmap;
		}

		public string PageName
		{
			get { return _pageName; }
			set { _pageName = value; }
		}

		public string GroupName
		{
			get { return _groupName; }
			set { _groupName = value; }
		}

		internal TabInitHelper<T> InitHelper
		{
			get { return _initHelper; }
			set { _initHelper = value; }
		}

		public Bitmap Bitmap
		{
			get { return _bitmap; }
			set { _bitmap = value; }
		}
	}

	internal class SettingsControl<T> : UserControl
	{
		/// <summary>
		/// Null until Init runs; GetCheckerRootList returns null in that state.
		/// </summary>
		private IDialogController<T> _controller;
		private List<SettingsControlPageHelper<T>> _tabPages;
		/// <summary>
		/// Hotfolder type of the workflow root as last seen, so IsHotfolderTypeChanged can detect a
		/// change.
		/// </summary>
		private HotfolderType _lastHotfolderType;
		/// <summary>
		/// Set only when at least one page belongs to the group being shown, so a group without
		/// pages leaves the previous value.
		/// </summary>
		private string _selectedGroup;

		private IContainer components;
		private QuarorioNavigationToolbarControl quarorioNavigationToolbarControl1;
		private QuarorioTabControl quarorioTabControl;
		private Panel panel1;
		private Label mLeftLabel;

		#region Constructor

		public SettingsControl()
		{
			InitializeComponent();
			Init();

			// Runs after Init so the palette colors replace the designer's fixed colors.
			this.quarorioTabControl.HeaderColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CpControlLight1);
		}

		#endregion

		#region Overriden Members

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				this.RemoveAllTabPages();
				components.Dispose();
			}
			base.Dispose(disposing);

			// Every helper's page control and bitmap is disposed here, whichever group was shown;
			// _tabPages is null if Init never ran.
			if(_tabPages != null)
			{
				foreach (SettingsControlPageHelper<T> tabPage in _tabPages)
				{
					tabPage.InitHelper.GetPageCtrl().Dispose();

					tabPage.Bitmap.Dispose();
				}
			}

		}

		#endregion

		#region Event Handling

		private void quarorioTabControl_Selected(object sender, QuarorioTabPage tab, int index)
		{
			try
			{
				// The casts throw if a content control does not implement
				// IDialogControlInit<IWorkflowElement>; the null checks only cover empty content.
				// All pages, the selected one included, are deactivated before the selected one is
				// activated.
				foreach (QuarorioTabPage tk in quarorioTabControl.TabPages)
				{
					IDialogControlInit<IWorkflowElement> idc =
						(IDialogControlInit<IWorkflowElement>) tk.ContentControl;
					if (idc != null)
						idc.DeActivate();
				}

				IDialogControlInit<IWorkflowElement> dci = (IDialogControlInit<IWorkflowElement>) tab.ContentControl;
				if (dci != null)
					dci.Activate();
			}
			catch (Exception ex)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType().ToString(), "TabControlSelected", ex.Message));
				throw;
			}
		}

		#endregion

		private void Init()
		{
			quarorioNavigationToolbarControl1.BackIdleColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPControlHighLight1);
			quarorioTabControl.HeaderDisabledColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CpControlDisabledLight1);
			panel1.BackColor = ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPControlHighLight1);
		    mLeftLabel.BackColor= ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.CPControlHighLight1);
        }


		#region Members

		public void Init(IDialogController<T> controller, List<SettingsControlPageHelper<T>> pages, string startingTabGroupName)
		{
			// With no starting group, the first page's group is used only for workflow or
			// hotfolder roots, which needs a non-empty page list; otherwise no button is active
			// and only pages with an empty group name would be shown.
			if(string.IsNullOrEmpty(startingTabGroupName))
			{
				if (controller.SelectionProvider.DataRoot is IWorkflow || controller.SelectionProvider.DataRoot is IHotfolder)
				{
						startingTabGroupName = pages[0].GroupName;
				}
			}

			_controller = controller;

			// The handler is added on each call, so calling Init twice subscribes it twice.
			this.quarorioTabControl.Selected += new QuarorioTabControlEventHandler(this.quarorioTabControl_Selected);

			IWorkflow workflow = _controller.SelectionProvider.DataRoot as IWorkflow;
			if(workflow != null)
			{
				// Records the current hotfolder type so a later change can trigger a rebuild of
				// the input settings tabs.
				IHotfolder hotfolder = _controller.CPSystem.SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);
				_lastHotfolderType = hotfolder.HotfolderType;
			}

			_tabPages = pages;
			this.InitNavigationControl(startingTabGroupName);
			this.InitTabControl(startingTabGroupName);
		}

		public void RefreshFilterAndPatternIfNeeded()
		{
			// The group is checked first, so IsHotfolderTypeChanged, which also updates the cached
			// type, only runs while the input settings group is shown.
			if (_selectedGroup == Resources.Workflow_InputSettings_ButtonText
				&& IsHotfolderTypeChanged())
			{
				InitTabControl(Resources.Workflow_InputSettings_ButtonText);
			}
		}
		#endregion

		private void ButtonMouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			QuarorioNavigationButtonControl button = sender as QuarorioNavigationButtonControl;
			if (button == null)
				return;

			// The button text is passed on as the group name to show.
			InitTabControl(button.ButtonText);
		}

		private bool IsHotfolderTypeChanged()
		{
			bool hotfolderTypeChanged = false;
			if (_controller.SelectionProvider.DataRoot != null && _controller.SelectionProvider.DataRoot is IWorkflow)
			{
				IWorkflow workflow = _controller.SelectionProvider.DataRoot as IWorkflow;
				IHotfolder hotfolder = _controller.CPSystem.SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);

				// Reports each change once: the new type is stored, so the next call returns false
				// until the type changes again.
				if (hotfolder.HotfolderType != _lastHotfolderType)
				{
					_lastHotfolderType = hotfolder.HotfolderType;
					hotfolderTypeChanged = true;
				}
			}
			return hotfolderTypeChanged;
		}

		private bool IsAutomatedHotfolder()
		{
			bool isAutomatedHotfolder = false;

			if (_controller.SelectionProvider.DataRoot != null && _controller.SelectionProvider.DataRoot is IWorkflow)
			{
				IWorkflow workflow = _controller.SelectionProvider.DataRoot as IWorkflow;
				IHotfolder hotfolder = _controller.CPSystem.SystemPools.HotfolderPool.GetHotfolder(workflow.Hotfolder);

				// Used to skip the Filters and SeparationPattern pages.
				if (hotfolder.HotfolderType == HotfolderType.Automated)
				{
					isAutomatedHotfolder = true;
				}
			}
			return isAutomatedHotfolder;
		}

		private bool IsDotProofMXDDataRoot()
		{
			
			bool isDotproofMXD = false;

			if (_controller.SelectionProvider.DataRoot != null && _controller.SelectionProvider.DataRoot is IWorkflow)
			{
				IWorkflow workflow = _controller.SelectionProvider.DataRoot as IWorkflow;
				if (IsMXD(workflow))
				{
					isDotproofMXD = true;
				}
			}
			return isDotproofMXD;
		}

		private bool IsMXD(IWorkflow lWorkflow)
		{
			var lMangementSettings = lWorkflow.ColorManagementSettings;
			bool lIsDotProof = false;

			//In case of multiFile we need to check for usablity of each printer.In case of only one dotproof printer 
			if (lMangementSettings.ProofStandardID != Guid.Empty)
			{
				foreach (IWFPrinterProperties lProperties in lWorkflow.WFPrinterSettings.Values)
				{
					if (lProperties.InUse)
					{
						IColorProcessStandard lStandard = lProperties.RelatedColorProcess;

						if (lStandard.TypeOfProfile == ProfileType.MxnProfile)
						{
							// First picks the first profile of the MXN type; the as-cast gives
							// null if it is not an IMXN.
							var lDotproofProfile = lStandard.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

							if (!string.IsNullOrEmpty(lDotproofProfile.DotProofProfile))
								lIsDotProof = true;
						}
						if (lIsDotProof)
						{
							break;
						}
					}
				}
			}
			else if (lMangementSettings.ColorProcess.TypeOfProfile == ProfileType.MxnProfile)
			{
				var lDotproofProfile = lMangementSettings.ColorProcess.Profiles.First(item => item.ProfileType == ProfileType.MxnProfile) as IMXN;

				if (!string.IsNullOrEmpty(lDotproofProfile.DotProofProfile))
					lIsDotProof = true;
			}
			return lIsDotProof;
		}
		private void InitTabControl(string selectedGroup)
		{
			this.RemoveAllTabPages();

			// One-element list holding the data root, passed to each page so it can initialize
			// against it.
			IList<T> checkerList = this.GetCheckerRootList();


			foreach (SettingsControlPageHelper<T> tab in _tabPages)
			{
				//Don't process if not in required group
				if (tab.GroupName != selectedGroup)
					continue;

				this._selectedGroup = selectedGroup;
				Control tabCtrl = tab.InitHelper.GetPageCtrl(checkerList);

				// A helper may return no control for this root; such pages are left out.
				if (tabCtrl == null)
					continue;

                // Both checks query the hotfolder pool again for each page of the group.
                if (IsAutomatedHotfolder() && ((tab.PageName == Resources.SeparationPattern) || (tab.PageName == Resources.Filters)))
                {
                    continue;
                }
                if(IsDotProofMXDDataRoot()  && (tab.PageName==Resources.ScreenInput))
                    tabCtrl.Enabled = false ;

                QATools.Namer.ApplyTo(tabCtrl);

				this.quarorioTabControl.AddNewTab(tab.PageName, tabCtrl);

				// Activate is called only after the tab is added, in page-list order.
				tab.InitHelper.Activate();
			}
		}

		private void InitNavigationControl(string selectedGroup)
		{
			this.quarorioNavigationToolbarControl1.Controls.Clear();
			// Starts at 90 and grows by 55 for each distinct group, so three groups give 90 + 3 ×
			// 55 = 255.
			this.quarorioNavigationToolbarControl1.Height = 90;

			//Create a unique List of group names
			List<string> groupNames = new List<string>();
			for (int i = 0; i < _tabPages.Count; i++)
			{
				SettingsControlPageHelper<T> tabPage = _tabPages[i];
				// Every helper, including those whose group already has a button, gets the
				// controller before any page control is requested.
				tabPage.InitHelper.DialogController = _controller;

				if(groupNames.Contains(tabPage.GroupName))
					continue;

				groupNames.Add(tabPage.GroupName);
				ButtonTabPage buttonTabPage = new ButtonTabPage(tabPage.GroupName, tabPage.GroupName, tabPage.InitHelper.GetPageCtrl(null), tabPage.Bitmap);

				// With the designer values this is 172 − 8 − 13 = 151.
				buttonTabPage.Button.Width = quarorioNavigationToolbarControl1.Width -
				                             quarorioNavigationToolbarControl1.ButtonListLeft -
											 quarorioNavigationToolbarControl1.ButtonListRight;
				buttonTabPage.Button.MouseClick+=new MouseEventHandler(ButtonMouseClick);
				
				// Only the button for the starting group starts out active.
				buttonTabPage.Button.IsActive = tabPage.GroupName == selectedGroup;
				quarorioNavigationToolbarControl1.Height = quarorioNavigationToolbarControl1.Height + 55; 
				this.quarorioNavigationToolbarControl1.Controls.Add(buttonTabPage.Button);
			}

			
		}

		private List<T> GetCheckerRootList()
		{
			if (_controller == null)
				return null;

			List<T> checkerList = new List<T>();
			checkerList.Add(this._controller.SelectionProvider.DataRoot);

			return checkerList;
		}

		private void RemoveAllTabPages()
		{
			int tabCnt = this.quarorioTabControl.TabPages.Count;
			// The count is taken once and index 0 is always used, because each removal shifts the
			// remaining pages forward.
			for (int tabIndex = 0; tabIndex < tabCnt; tabIndex++)
			{
				IDialogControlInit<T> di = this.quarorioTabControl.TabPages[0].ContentControl as IDialogControlInit<T>;
				if (di != null)
					di.DeActivate();

				QuarorioTabPage page = this.quarorioTabControl.TabPages[0]; 
				this.quarorioTabControl.RemoveTabPage(0);
				// The page is disposed after its content is deactivated and it has been removed
				// from the tab control.
				page.Dispose();


			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Several colors set here are replaced in the constructor with product palette colors.
		/// </summary>
		private void InitializeComponent()
		{
			this.quarorioNavigationToolbarControl1 = new QuarorioNavigationToolbarControl();
			this.quarorioTabControl = new QuarorioTabControl();
			this.panel1 = new Panel();
			this.mLeftLabel = new Label();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// quarorioNavigationToolbarControl1
			// 
			this.quarorioNavigationToolbarControl1.BackActiveColor = Color.FromArgb(255, 255, 255);
			this.quarorioNavigationToolbarControl1.BackIdleColor = Color.FromArgb(181, 203, 224);
			this.quarorioNavigationToolbarControl1.ButtonListBottom = 34;
			this.quarorioNavigationToolbarControl1.ButtonListLeft = 8;
			this.quarorioNavigationToolbarControl1.ButtonListRight = 13;
			this.quarorioNavigationToolbarControl1.ButtonListTop = 55;
			this.quarorioNavigationToolbarControl1.ContextScopeLeftColor = Color.Transparent;
			this.quarorioNavigationToolbarControl1.ContextScopeRightColor = Color.White;
			this.quarorioNavigationToolbarControl1.IsActive = false;
			this.quarorioNavigationToolbarControl1.Location = new Point(0, 0);
			this.quarorioNavigationToolbarControl1.Name = "quarorioNavigationToolbarControl1";
			this.quarorioNavigationToolbarControl1.OuterFrame = false;
			this.quarorioNavigationToolbarControl1.OuterFrameActiveColor = Color.FromArgb(137, 156, 173);
			this.quarorioNavigationToolbarControl1.OuterFrameIdleColor = Color.FromArgb(137, 156, 173);
			this.quarorioNavigationToolbarControl1.ShadowGroup = true;
			this.quarorioNavigationToolbarControl1.ShadowWidth = 6;
			this.quarorioNavigationToolbarControl1.ShowContextScope = true;
			this.quarorioNavigationToolbarControl1.Size = new Size(172, 90);
			this.quarorioNavigationToolbarControl1.StickButtons = false;
			this.quarorioNavigationToolbarControl1.TabIndex = 2;
			this.quarorioNavigationToolbarControl1.TabStop = false;
			this.quarorioNavigationToolbarControl1.Title = "";
			this.quarorioNavigationToolbarControl1.TitleActiveColor = Color.FromArgb(0, 70, 186);
			this.quarorioNavigationToolbarControl1.TitleActiveFont = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.quarorioNavigationToolbarControl1.TitleDistTop = 13;
			this.quarorioNavigationToolbarControl1.TitleIdleColor = Color.FromArgb(255, 255, 255);
			this.quarorioNavigationToolbarControl1.TitleIdleFont = new Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
			// 
			// quarorioTabControl
			// 
			this.quarorioTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.quarorioTabControl.BackColor = Color.Transparent;
			this.quarorioTabControl.BorderColor = Color.FromArgb(174, 198, 222);
			this.quarorioTabControl.BorderDisabledColor = Color.FromArgb(219, 219, 219);
			this.quarorioTabControl.HeaderColor = Color.FromArgb(206, 225, 242);
			this.quarorioTabControl.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
			this.quarorioTabControl.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
			this.quarorioTabControl.HeaderHoverColor = Color.FromArgb(237, 244, 251);
			this.quarorioTabControl.HeaderItemHeight = 34;
			this.quarorioTabControl.HeaderSelectedColor = Color.White;
			this.quarorioTabControl.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
			this.quarorioTabControl.HeaderTextColor = Color.FromArgb(0, 70, 186);
			this.quarorioTabControl.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
			this.quarorioTabControl.Location = new Point(178, 3);
			this.quarorioTabControl.Name = "quarorioTabControl";
			this.quarorioTabControl.Size = new Size(419, 397);
			this.quarorioTabControl.TabIndex = 3;
			// 
			// panel1
			// 
			this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.panel1.BackColor = Color.FromArgb(181, 203, 224);
			this.panel1.Controls.Add(this.mLeftLabel);
			this.panel1.Location = new Point(0, 0);
			this.panel1.Margin = new Padding(0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(172, 403);
			this.panel1.TabIndex = 0;
			// 
			// mLeftLabel
			// 
			this.mLeftLabel.BackColor = Color.FromArgb(181, 203, 224);
			this.mLeftLabel.Dock = DockStyle.Left;
			this.mLeftLabel.Location = new Point(0, 0);
			this.mLeftLabel.Name = "mLeftLabel";
			this.mLeftLabel.Size = new Size(172, 403);
			this.mLeftLabel.TabIndex = 1;
			// 
			// SettingsControl
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.White;
			this.Controls.Add(this.quarorioNavigationToolbarControl1);
			this.Controls.Add(this.quarorioTabControl);
			this.Controls.Add(this.panel1);
			this.Font = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
			this.Name = "SettingsControl";
			this.Size = new Size(600, 400);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
