/*
 * Shows a workflow's RIP output settings as a locked panel: the output mode, the chosen screen
 * set, and one list row per RIP channel with its angle, frequency, dot shape, unit and colour. The
 * constructor builds the child controls, then Init fills both combos from the workflow and the
 * system's screen set pool, refreshes the channel rows and finally locks the controls.
 * UpdateScreenSetParameterListView resizes the list to the channel count, gets the screen set's
 * distinct nominal angles from GetAngleValues, and copies each channel into its row through
 * UpdateScreenSetListViewItem. GetAngleValues also rebuilds the shared _nominalToScreenAngleMap.
 * The public Highlight methods change only back colours.
 */
using System;
using BasicTools.Help;
using BasicTypes.XPStyle;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Properties;
using QUARORIO.CPTypes.System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using QUARORIO.Tools.Attributes;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Types;
using QUARORIO.Controls;
using QUARORIO.Types;

namespace QUARORIO.CP.ExportImportGUI.Workflow.PrintSettings
{
	/// <summary>
	/// Tags the class with a context help attribute; ProcessCmdKey also opens context help on F1
	/// through QuarorioRipHelp.
	/// </summary>
	[QUARORIOContextHelp("35")]
	public class WFOutputRipSettingsControl : UserControl
	{
		#region Constants

		/// <summary>
		/// Bounds for a row's screen frequency when its unit is lpcm; UpdateScreenSetListViewItem
		/// multiplies both by CM_PER_INCH for any other unit.
		/// </summary>
		private const double MIN_FORMAT_VALUE = 5;
		private const double MAX_FORMAT_VALUE = 120;
		private const double CM_PER_INCH = 2.54;

		#endregion

		#region Variables

		/// <summary>
		/// Supplies the screen set pool that Init and GetAngleValues read.
		/// </summary>
		private ICPSystem _cpSystem;
		/// <summary>
		/// Maps each nominal screen angle to its screen angle; rebuilt by GetAngleValues each time
		/// a screen set is found.
		/// </summary>
		private Dictionary<double, double> _nominalToScreenAngleMap;

		/// <summary>
		/// Designer container; Dispose releases it only when disposing is true.
		/// </summary>
		private IContainer components;
		private Label mRipOutputLabel;
		private QuarorioSeparatorComboBox mRipOutputComboBox;
		private Label mScreenSetLabel;
		private QuarorioSeparatorComboBox mScreenSetComboBox;
		private Label mScreenSetParametersLabel;
		private ButtonXP mAddScreenSetParameterButton;
		private ButtonXP mRemoveScreenSetParameterButton;
		private QuarorioScreenSetListView mScreenSetParameterListView;
		private CheckBox mIgnorePostscriptScreeningFromFileCheckBox;

		#endregion

		#region Constructors

		/// <summary>
		/// Fills the panel from the workflow's RIP settings and the system's screen set pool.
		/// </summary>
		public WFOutputRipSettingsControl(IWorkflow workflow, ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;
			// Created before Init runs, so GetAngleValues, reached from Init, can Clear and Add
			// without a null check.
			_nominalToScreenAngleMap = new Dictionary<double, double>();
			// Must run before Init, which uses the child controls.
			InitializeComponent();

			// Init reads _cpSystem, so the field must be set before this call.
			Init(workflow);
		}

		private void Init(IWorkflow workflow)
		{

			// Palette colours replace the fixed row and header colours that InitializeComponent
			// gives the list view.
			mScreenSetParameterListView.AlternateItemBackColor = ProductPalette.Current.GetColor(ProductColors.OverviewControlBackSeparator);
			mScreenSetParameterListView.HeaderColor = ProductPalette.Current.GetColor(ProductColors.OverviewGroupTitleBarBack);

			// With a null workflow both combos and the list get no items.
			if (workflow != null)
			{
				//RipOutputComboBox
				mRipOutputComboBox.Items.Clear();
				// Holds only the workflow's current mode, shown by its label.
				mRipOutputComboBox.Items.Add(QUARORIOLabelAttribute.GetLabelForEnumItem(workflow.RipSettings.RipOutputMode));
				mRipOutputComboBox.SelectedIndex = 0;

				//ScreenSetComboBox
				mScreenSetComboBox.Items.Clear();
				IEnumerable<IScreenSet> screenSets = _cpSystem.SystemPools.ScreenSetPool.ScreenSetList;
				if (screenSets != null)
				{
					foreach (IScreenSet screenSet in screenSets)
					{
						// An empty ScreenSet Guid takes the first screen set in the pool. Only one
						// name is ever added, and the loop stops there. If nothing matches, the
						// combo stays empty with no selection.
						if (screenSet.SetID == workflow.RipSettings.ScreenSet || workflow.RipSettings.ScreenSet == Guid.Empty)
						{
							mScreenSetComboBox.Items.Add(screenSet.ScreenSetName);
							mScreenSetComboBox.SelectedIndex = 0;
							break;
						}
					}
				}

				// Runs even when no screen set name matched; rows follow RipSettings.RipChannels,
				// not the combo.
				UpdateScreenSetParameterListView(workflow);

				// In PrintSettingsOnly mode the per-channel screening section is hidden.
				if (workflow.RipSettings.RipOutputMode == RipOutputMode.PrintSettingsOnly)
				{
					mScreenSetParametersLabel.Visible = false;
					mScreenSetParameterListView.Visible = false;
					mAddScreenSetParameterButton.Visible = false;
					mRemoveScreenSetParameterButton.Visible = false;
				}
				else
				{
					mScreenSetParametersLabel.Visible = true;
					mScreenSetParameterListView.Visible = true;
					mAddScreenSetParameterButton.Visible = true;
					mRemoveScreenSetParameterButton.Visible = true;
				}
			}

			// Runs even when workflow is null, so the panel is always read-only.
			DisableControls();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Each Highlight method sets only a back colour; values and enabled state are left as they
		/// are.
		/// </summary>
		public void HighlightRipOutputCombo(Color color)
		{
			mRipOutputComboBox.BackColor = color;
		}

		public void HighlightScreenSetCombo(Color color)
		{
			mScreenSetComboBox.BackColor = color;
		}

		public void HighlightIgnorePostscriptScreeningFromFileCheckBox(Color color)
		{
			mIgnorePostscriptScreeningFromFileCheckBox.BackColor = color;
		}

		public void HighlightScreenChannelList(Color color)
		{
			// Rows are recoloured in place through the returned list; nothing is passed back to
			// the list view.
			List<ScreenSetParameterItem> screenSetParameterItem = mScreenSetParameterListView.GetScreenParameterItems();
			if (screenSetParameterItem != null && screenSetParameterItem.Count > 0)
			{
				for (int i = 0; i < screenSetParameterItem.Count; i++)
				{
					// Recolours every row. A null or empty list leaves it unchanged.
					screenSetParameterItem[i].NormalBackColor = color;
				}
			}
		}

		#endregion

		#region Support Methods

		/// <summary>
		/// Disables the combos, list and both buttons and makes the list's format field read-only;
		/// the PostScript screening check box is hidden as well as disabled, and no code in this
		/// class shows it again.
		/// </summary>
		private void DisableControls()
		{
			mScreenSetComboBox.Enabled = false;
			mScreenSetParameterListView.FormatReadOnly = true;
			mIgnorePostscriptScreeningFromFileCheckBox.Visible = false;
			mIgnorePostscriptScreeningFromFileCheckBox.Enabled = false;
			mRipOutputComboBox.Enabled = false;
			mScreenSetComboBox.Enabled = false;
			mScreenSetParameterListView.Enabled = false;
			mRemoveScreenSetParameterButton.Enabled = false;
			mAddScreenSetParameterButton.Enabled = false;
		}

		/// <summary>
		/// Keeps exactly one row per RIP channel, reusing existing rows so only the difference in
		/// count is added or removed.
		/// </summary>
		private void UpdateScreenSetParameterListView(IWorkflow iWorkflow)
		{
			// -1 means no row was selected before the refresh.
			int ExistingItemIndex = -1;
			//See what item is seltected if any
			ScreenSetListViewItem currentItem = mScreenSetParameterListView.CurrentScreenParameterItem;
			// The selection is kept as an index, because rows may be added or removed below.
			if (currentItem != null)
				ExistingItemIndex = mScreenSetParameterListView.GetScreenParameterItemIndex(currentItem.Id);

			//Remove unused items
			int numberOfitemsToModify = mScreenSetParameterListView.Count - iWorkflow.RipSettings.RipChannels.Count;
			if (numberOfitemsToModify > 0)
			{
				while (mScreenSetParameterListView.Count > iWorkflow.RipSettings.RipChannels.Count)
				{
					ScreenSetListViewItem toRemove = mScreenSetParameterListView.GetScreenParameterItem(mScreenSetParameterListView.Count - 1);
					if (toRemove != null)
						mScreenSetParameterListView.RemoveScreenParameterItem(toRemove.Id);
				}
			}
			else if (numberOfitemsToModify < 0)
			{
				//Add nem ScreenSetListViewItems		
				for (int index = 0; index != numberOfitemsToModify; index--)
				{
					// Index counts down to the negative difference; for example, 4 rows and 7
					// channels give -3, so three new rows are added.
					ScreenSetListViewItem toAdd = new ScreenSetListViewItem();
					// The Id is what RemoveScreenParameterItem and GetScreenParameterItemIndex
					// look rows up by.
					toAdd.Id = Guid.NewGuid();
					mScreenSetParameterListView.AddScreenParameterItem(toAdd);
				}
			}

			// If the workflow's ScreenSet Guid is not found in the pool, every row gets an empty
			// angle list.
			ArrayList angleValues = GetAngleValues(iWorkflow.RipSettings.ScreenSet);
			//Update list view items from job
			for (int index = 0; index < iWorkflow.RipSettings.RipChannels.Count; index++)
			{
				// Rows are matched to channels by position.
				ScreenSetListViewItem currentItemToUpdated = mScreenSetParameterListView.GetScreenParameterItem(index);
				if (currentItemToUpdated != null)
				{
					// A null channel leaves the row's previous values in place, but the row is
					// still pushed back to the list view.
					if (iWorkflow.RipSettings.RipChannels[index] != null)
					{
						UpdateScreenSetListViewItem(angleValues, iWorkflow.RipSettings.RipChannels[index], currentItemToUpdated);
					}

					mScreenSetParameterListView.UpdateScreenParameterItem(currentItemToUpdated);
				}
			}


			// Restores the earlier selection by index. The index is clamped to the last row when
			// the list has shrunk.
			if (ExistingItemIndex != -1 && mScreenSetParameterListView.Count > 0)
			{
				if (ExistingItemIndex < mScreenSetParameterListView.Count)
				{
					mScreenSetParameterListView.SetSelectedItem(ExistingItemIndex);
				}
				else
				{
					mScreenSetParameterListView.SetSelectedItem(mScreenSetParameterListView.Count - 1);
				}
			}
		}

		/// <summary>
		/// Copies one channel into its row and sets the frequency limits that fit the channel's
		/// unit.
		/// </summary>
		private void UpdateScreenSetListViewItem(ArrayList iAngleValues, IScreenSetChannel iScreenSetChannel, ScreenSetListViewItem iScreenSetListViewItem)
		{
			iScreenSetListViewItem.AngleValue = iScreenSetChannel.NominalScreenAngle;
			// Every row gets the same list of distinct nominal angles from the selected screen
			// set.
			iScreenSetListViewItem.AngleValues = (double[])iAngleValues.ToArray(typeof(double));

			iScreenSetListViewItem.ColourName = iScreenSetChannel.ChannelName;
			iScreenSetListViewItem.DotShape = iScreenSetChannel.DotForm;
			iScreenSetListViewItem.FormatUnit = iScreenSetChannel.Unit;

			if (iScreenSetListViewItem.FormatUnit == ScreenSizeUnit.lpcm)
			{
				iScreenSetListViewItem.MinFormatValue = MIN_FORMAT_VALUE;
				iScreenSetListViewItem.MaxFormatValue = MAX_FORMAT_VALUE;
			}
			else
			{
				// Limits are given in lines per cm and are scaled for other units. For example, 5
				// × 2.54 = 12.7 and 120 × 2.54 = 304.8.
				iScreenSetListViewItem.MinFormatValue = MIN_FORMAT_VALUE == 0 ? MIN_FORMAT_VALUE : (MIN_FORMAT_VALUE * CM_PER_INCH);
				iScreenSetListViewItem.MaxFormatValue = MAX_FORMAT_VALUE * CM_PER_INCH;
			}

			iScreenSetListViewItem.FormatValue = iScreenSetChannel.NominalScreenFrequency;
			iScreenSetListViewItem.ScreenColour = iScreenSetChannel.ShowColor;
			// True only when ShowColor matches cyan, magenta, yellow or black by ARGB; a channel
			// shown in Color.Orange, for example, gives false.
			iScreenSetListViewItem.ScreenColourVisible = IsCmykColor(iScreenSetListViewItem.ScreenColour);
		}

		/// <summary>
		/// Returns the screen set's distinct nominal angles in channel order; for example, channels
		/// at 15, 75, 0, 45 and 15 give [15, 75, 0, 45], and the map gets four entries.
		/// </summary>
		private ArrayList GetAngleValues(Guid iScreenId)
		{
			ArrayList angleValues = new ArrayList();
			IScreenSet screenSet = _cpSystem.SystemPools.ScreenSetPool.GetScreenSet(iScreenId);
			if (screenSet != null)
			{
				// The map is cleared only when the screen set is found. If it is not found, the
				// previous entries stay and the returned list is empty.
				_nominalToScreenAngleMap.Clear();

				foreach (IScreenSetChannel screenSetChannel in screenSet.ScreenChannelList)
				{
					// add becomes true when this angle is already in the list, so !add below means
					// a new angle.
					bool add = false;
					// Nominal angles are de-duplicated by exact double equality. This keeps the
					// map's Add from throwing on a repeated key. The first channel with a given
					// nominal angle decides its ScreenAngle.
					foreach (double angles in angleValues)
					{
						if (angles == screenSetChannel.NominalScreenAngle)
							add = true;
					}

					if (!add)
					{
						angleValues.Add(screenSetChannel.NominalScreenAngle);
						_nominalToScreenAngleMap.Add(screenSetChannel.NominalScreenAngle, screenSetChannel.ScreenAngle);
					}
				}
			}

			return angleValues;
		}

		private bool IsCmykColor(Color iColor)
		{
			// ToArgb includes alpha, so a colour with the same RGB as opaque black but a different
			// alpha does not match.
			bool retVal = false;
			// Compares ARGB values so that named colours and RGB-equal colours match. Color
			// equality would also compare how the colour was created.
			if (iColor.ToArgb() == Color.Cyan.ToArgb() || iColor.ToArgb() == Color.Magenta.ToArgb()
			    || iColor.ToArgb() == Color.Yellow.ToArgb() || iColor.ToArgb() == Color.Black.ToArgb())
				retVal = true;

			return retVal;
		}

		#endregion

		#region OverRided Methods

		/// <summary>
		/// F1 reaches this override when a focused child passes the key up to its parent, so help
		/// can open with focus anywhere in the panel; other keys go to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Returning true stops F1 from being processed further after help is shown.
			if (keyData == Keys.F1)
			{
				QuarorioRipHelp.Instance.ShowContextHelp(null, this);
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Layout and text come from ApplyResources; the list's overall screen size range is left
		/// unbounded here, and each row's limits are set in UpdateScreenSetListViewItem.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WFOutputRipSettingsControl));
			this.mRipOutputLabel = new Label();
			this.mRipOutputComboBox = new QuarorioSeparatorComboBox();
			this.mScreenSetLabel = new Label();
			this.mScreenSetComboBox = new QuarorioSeparatorComboBox();
			this.mScreenSetParametersLabel = new Label();
			this.mAddScreenSetParameterButton = new ButtonXP();
			this.mRemoveScreenSetParameterButton = new ButtonXP();
			this.mScreenSetParameterListView = new QuarorioScreenSetListView();
			this.mIgnorePostscriptScreeningFromFileCheckBox = new CheckBox();
			this.SuspendLayout();
			// 
			// mRipOutputLabel
			// 
			resources.ApplyResources(this.mRipOutputLabel, "mRipOutputLabel");
			this.mRipOutputLabel.ForeColor = Color.FromArgb(0, 70, 185);
			this.mRipOutputLabel.Name = "mRipOutputLabel";
			// 
			// mRipOutputComboBox
			// 
			resources.ApplyResources(this.mRipOutputComboBox, "mRipOutputComboBox");
			this.mRipOutputComboBox.AutoAdjustItemHeight = false;
			this.mRipOutputComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			this.mRipOutputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.mRipOutputComboBox.FormattingEnabled = true;
			this.mRipOutputComboBox.Name = "mRipOutputComboBox";
			this.mRipOutputComboBox.SeparatorColor = SystemColors.ControlDark;
			this.mRipOutputComboBox.SeparatorHeight = 1;
			this.mRipOutputComboBox.SeparatorMargin = new Padding(1, 0, 1, 0);
			this.mRipOutputComboBox.SeparatorStyle = DashStyle.Solid;
			// 
			// mScreenSetLabel
			// 
			resources.ApplyResources(this.mScreenSetLabel, "mScreenSetLabel");
			this.mScreenSetLabel.ForeColor = Color.FromArgb(0, 70, 185);
			this.mScreenSetLabel.Name = "mScreenSetLabel";
			// 
			// mScreenSetComboBox
			// 
			resources.ApplyResources(this.mScreenSetComboBox, "mScreenSetComboBox");
			this.mScreenSetComboBox.AutoAdjustItemHeight = false;
			this.mScreenSetComboBox.DrawMode = DrawMode.OwnerDrawVariable;
			this.mScreenSetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.mScreenSetComboBox.FormattingEnabled = true;
			this.mScreenSetComboBox.Name = "mScreenSetComboBox";
			this.mScreenSetComboBox.SeparatorColor = SystemColors.ControlDark;
			this.mScreenSetComboBox.SeparatorHeight = 1;
			this.mScreenSetComboBox.SeparatorMargin = new Padding(1, 0, 1, 0);
			this.mScreenSetComboBox.SeparatorStyle = DashStyle.Solid;
			// 
			// mScreenSetParametersLabel
			// 
			resources.ApplyResources(this.mScreenSetParametersLabel, "mScreenSetParametersLabel");
			this.mScreenSetParametersLabel.ForeColor = Color.FromArgb(0, 70, 185);
			this.mScreenSetParametersLabel.Name = "mScreenSetParametersLabel";
			// 
			// mAddScreenSetParameterButton
			// 
			resources.ApplyResources(this.mAddScreenSetParameterButton, "mAddScreenSetParameterButton");
			this.mAddScreenSetParameterButton.BackColor = Color.FromArgb(0, 236, 233, 216);
			this.mAddScreenSetParameterButton.ControlText = "";
			this.mAddScreenSetParameterButton.DefaultScheme = true;
			this.mAddScreenSetParameterButton.DialogResult = DialogResult.None;
			this.mAddScreenSetParameterButton.DrawDisabledImage = true;
			this.mAddScreenSetParameterButton.Hint = "Add Screen Set Parameter";
			this.mAddScreenSetParameterButton.Image = Resources._0320_070612_add;
			this.mAddScreenSetParameterButton.InfoSize = new Point(0, 0);
			this.mAddScreenSetParameterButton.InfoText = "";
			this.mAddScreenSetParameterButton.Name = "mAddScreenSetParameterButton";
			this.mAddScreenSetParameterButton.RoundButtonForm = false;
			this.mAddScreenSetParameterButton.Scheme = WinXPScheme.Default;
			this.mAddScreenSetParameterButton.TextCentered = false;
			// 
			// mRemoveScreenSetParameterButton
			// 
			resources.ApplyResources(this.mRemoveScreenSetParameterButton, "mRemoveScreenSetParameterButton");
			this.mRemoveScreenSetParameterButton.BackColor = Color.FromArgb(0, 236, 233, 216);
			this.mRemoveScreenSetParameterButton.ControlText = "";
			this.mRemoveScreenSetParameterButton.DefaultScheme = true;
			this.mRemoveScreenSetParameterButton.DialogResult = DialogResult.None;
			this.mRemoveScreenSetParameterButton.DrawDisabledImage = true;
			this.mRemoveScreenSetParameterButton.Hint = "Remove Screen Set Parameter";
			this.mRemoveScreenSetParameterButton.Image = Resources._0320_070612_delete;
			this.mRemoveScreenSetParameterButton.ImageDisabled = Resources.RemoveDisabled;
			this.mRemoveScreenSetParameterButton.InfoSize = new Point(0, 0);
			this.mRemoveScreenSetParameterButton.InfoText = "";
			this.mRemoveScreenSetParameterButton.Name = "mRemoveScreenSetParameterButton";
			this.mRemoveScreenSetParameterButton.RoundButtonForm = false;
			this.mRemoveScreenSetParameterButton.Scheme = WinXPScheme.Default;
			this.mRemoveScreenSetParameterButton.TextCentered = false;
			// 
			// mScreenSetParameterListView
			// 
			this.mScreenSetParameterListView.AlternateItemBackColor = Color.FromArgb(239, 239, 239);
			resources.ApplyResources(this.mScreenSetParameterListView, "mScreenSetParameterListView");
			this.mScreenSetParameterListView.AngleReadOnly = false;
			this.mScreenSetParameterListView.DividerColor = Color.FromArgb(243, 246, 251);
			this.mScreenSetParameterListView.DividerWidth = 1;
			this.mScreenSetParameterListView.FormatReadOnly = false;
			this.mScreenSetParameterListView.HeaderColor = Color.FromArgb(181, 203, 224);
			this.mScreenSetParameterListView.HeaderHeight = 25;
			this.mScreenSetParameterListView.HeaderTextColor = Color.Black;
			this.mScreenSetParameterListView.ItemBackColor = Color.FromArgb(255, 255, 255);
			this.mScreenSetParameterListView.MaxScreenSize = double.MaxValue;
			this.mScreenSetParameterListView.MinScreenSize = double.Epsilon;
			this.mScreenSetParameterListView.Name = "mScreenSetParameterListView";
			this.mScreenSetParameterListView.TabStop = false;
			// 
			// mIgnorePostscriptScreeningFromFileCheckBox
			// 
			resources.ApplyResources(this.mIgnorePostscriptScreeningFromFileCheckBox, "mIgnorePostscriptScreeningFromFileCheckBox");
			this.mIgnorePostscriptScreeningFromFileCheckBox.ForeColor = Color.FromArgb(0, 70, 185);
			this.mIgnorePostscriptScreeningFromFileCheckBox.Name = "mIgnorePostscriptScreeningFromFileCheckBox";
			this.mIgnorePostscriptScreeningFromFileCheckBox.UseVisualStyleBackColor = true;
			// 
			// WFOutputRipSettingsControl
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.Controls.Add(this.mIgnorePostscriptScreeningFromFileCheckBox);
			this.Controls.Add(this.mScreenSetParameterListView);
			this.Controls.Add(this.mRemoveScreenSetParameterButton);
			this.Controls.Add(this.mAddScreenSetParameterButton);
			this.Controls.Add(this.mScreenSetParametersLabel);
			this.Controls.Add(this.mScreenSetComboBox);
			this.Controls.Add(this.mScreenSetLabel);
			this.Controls.Add(this.mRipOutputComboBox);
			this.Controls.Add(this.mRipOutputLabel);
			resources.ApplyResources(this, "$this");
			this.Name = "OutputRipPrinterSettingsWFCtrl";
			this.ResumeLayout(false);
		}

		#endregion
	}
}
