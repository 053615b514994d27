/*
 * Provides a WinForms panel for resizing the images inside the selected frames, either by absolute
 * size or by percent scale, and for choosing their interpolation method. The GUI updater calls
 * UpdateData, which leads to RefreshControls. RefreshControls collects the images, fills the edits
 * from the first image and enables only the fields on which all images agree. Edits pass through
 * ScaleImages into ScaleMetric or ScalePercent, which queue values with SetScaleTimer. After 300
 * ms without further input, timerScale_Tick writes the queued values to every collected image
 * inside one bundler transaction. The m_inRefresh flag stops the refresh's own value changes from
 * being written back to the images.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Properties;
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Dialog;
using QUARORIO.Tools.Attributes;
using QUARORIO.Tools.InvokeCheck;
using static QUARORIO.CP.Revulytics.EventGroup;
using static QUARORIO.CP.Revulytics.EventName;

namespace QUARORIO.CP.JobImageDlg.ImageTools
{
	/// <summary>
	/// The context help attribute is paired with the F1 handling in ProcessCmdKey, which shows help
	/// for this control.
	/// </summary>
	[QUARORIOContextHelp("18")]
	public class ScaleControl : UserControl, IControlExtender, IDialogControlInit<IJobElement>
	{
		#region Members

		/// <summary>
		/// Set in Init; Activate, DeActivate, GetSelection and the write paths all go through it,
		/// so Init must run before any of them.
		/// </summary>
		private IDialogController<IJobElement> m_dialogController;

		/// <summary>
		/// Holds only Display_ScaleControl, added in the constructor; the setter below throws, so
		/// the list can change only through the getter's reference.
		/// </summary>
		List<UpdateGroup> m_groupIDList = new List<UpdateGroup>();

		/// <summary>
		/// Fixed identity returned by ControlID for the updater that calls UpdateData.
		/// </summary>
		Guid m_controlID = new Guid("{8C4C0956-F568-4219-942A-A77307652287}");

		/// <summary>
		/// Part of private members.
		/// </summary>
		private bool m_inRefresh;
		/// <summary>
		/// True means width and height are linked. It starts linked, the connect button toggles it,
		/// and every edit handler reads it to pick Both as the other direction.
		/// </summary>
		private bool m_connect = true;

		/// <summary>
		/// Owns the list of scale options bound to the combo box and raises
		/// SelectedScaleOptionChanged; Init binds it and CleanUp disposes it.
		/// </summary>
		InterpolationMethodComboController m_interpolComboController = new InterpolationMethodComboController();
		/// <summary>
		/// Records the edit the user last changed. RefreshControls uses it to skip restoring focus
		/// and selection to that same edit.
		/// </summary>
		Controls.StringEdit m_lastFocusedStringEdit;
		/// <summary>
		/// Images taken from the selected frames. Code that clears, fills, copies or writes through
		/// this list takes a lock on it, but some of the count checks and reads in RefreshControls
		/// and ScaleImages are done without the lock.
		/// </summary>
		readonly List<IJobElement> m_selectedImages = new List<IJobElement>();

		private ICPSystem _cpSystem;

		/// <summary>
		/// CP System interface.
		/// </summary>
		public ICPSystem CPSystem
		{
			get
			{
				return _cpSystem;
			}
			set
			{
				_cpSystem = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// The control starts disabled; only a refresh that finds at least one image enables it.
		/// </summary>
		public ScaleControl(ICPSystem cpSystem)
		{
			_cpSystem = cpSystem;

			InitializeComponent();
			this.Enabled = false;
			m_groupIDList.Add(UpdateGroup.Display_ScaleControl);

			m_interpolComboController.Init();

		}

		private void CleanUp()
		{
			m_comboBoxInterpolationMethod.DataSource = null;
			m_interpolComboController.Dispose();
		}
		#endregion

		#region IDataUpdate

		/// <summary>
		/// Gets the unique control/updater id.
		/// </summary>
		public Guid ControlID
		{
			get { return m_controlID; }
		}

		/// <summary>
		/// Gets or sets the update goups this updater is listeing to. 
		/// </summary>
		public List<UpdateGroup> GroupIDList
		{
			get { return m_groupIDList; }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		public Boolean UICheckerEnable
		{
			get { return true; }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		public void UpdateData(List<Guid> filter)
		{
			RefreshControls(this, new EventArgs());
		}

		#endregion

		#region IDialogControlInit<IJobElement> Members

		public void Init(IDialogController<IJobElement> controller)
		{
			m_dialogController = controller;

			m_stringEditHeightMetric.DisplayString = m_dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();
			m_stringEditWidthMetric.DisplayString = m_dialogController.CPSystem.SystemDefaults.DefaultUnit.ToString();

			// The designer sets a minimum of 0.01, and this step converts it from points into the
			// default unit, so the minimum stays the same physical length whatever unit is shown.
			m_stringEditHeightMetric.MinVal = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(m_stringEditHeightMetric.MinVal, LengthUnit.Point, m_dialogController.CPSystem.SystemDefaults.DefaultUnit);
			m_stringEditWidthMetric.MinVal = QUARORIO.CPTypes.StaticFct.UnitConverter.Convert(m_stringEditWidthMetric.MinVal, LengthUnit.Point, m_dialogController.CPSystem.SystemDefaults.DefaultUnit);

			m_comboBoxInterpolationMethod.DataSource = m_interpolComboController.TheScaleOption;
			m_comboBoxInterpolationMethod.DisplayMember = InterpolationMethodComboController.ScaleOptionDisplayMember;
			m_comboBoxInterpolationMethod.ValueMember = InterpolationMethodComboController.ScaleOptionValueMember;

			// Reset to saved default settings.
			if (_cpSystem != null
                && _cpSystem.SystemDefaults != null)
				m_comboBoxInterpolationMethod.SelectedValue = m_interpolComboController.SelectedScaleOption = _cpSystem.SystemDefaults.ScaleType;
			else
				m_comboBoxInterpolationMethod.SelectedValue = m_interpolComboController.SelectedScaleOption = ScaleOption.ConvertWithFilter;
				
			// Auto apply current interpolation method for all currently selected jobs
			m_comboBoxInterpolationMethod.SelectedValueChanged += m_comboBoxInterpolationMethod_SelectedValueChanged;
			// Selection flows from the combo handler into the controller, and the controller's
			// change event then writes the option to the images. The designer also routes
			// SelectedIndexChanged to the same combo handler.
			m_interpolComboController.SelectedScaleOptionChanged += m_interpolComboController_SelectedScaleOptionChanged;

			// Both percent handlers are detached here, so a percent edit changes no images until
			// it has been entered once; the Enter handlers below attach them again.
			this.m_stringEditWidthPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
			this.m_stringEditHeightPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
			this.m_stringEditWidthPercent.Enter += new System.EventHandler(this.m_stringEditWidthPercent_Enter);
			this.m_stringEditHeightPercent.Enter += new System.EventHandler(this.m_stringEditHeightPercent_Enter);
		}

		/// <summary>
		/// Runs whenever the height percent edit gets focus. Each branch removes both handlers
		/// first so that neither one is ever subscribed twice. When unlinked, both are attached
		/// again. When linked, only the height handler is attached, so the mirrored width value it
		/// writes does not trigger a second scale from the width handler.
		/// </summary>
		private void m_stringEditHeightPercent_Enter(object sender, EventArgs e)
		{
			if (!m_connect)
			{
				this.m_stringEditWidthPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
				this.m_stringEditWidthPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
			}
			else
			{
				this.m_stringEditWidthPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
			}


		}

		/// <summary>
		/// Mirrors the height version: when linked, only the width handler stays attached, so
		/// copying its value into the height edit does not start the height handler.
		/// </summary>
		private void m_stringEditWidthPercent_Enter(object sender, EventArgs e)
		{
			if (!m_connect)
			{
				this.m_stringEditWidthPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
				this.m_stringEditWidthPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);

			}
			else
			{
				this.m_stringEditWidthPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
				this.m_stringEditHeightPercent.DoubleChanged -= new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
				this.m_stringEditWidthPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
			}


		}

		#endregion

		#region IControlExtender Members

		/// <summary>
		/// Logging in with the GUI updater makes it call UpdateData, and DeActivate logs out again.
		/// A usage event is also tracked each time the scale tab is activated.
		/// </summary>
		public void Activate()
		{
			m_dialogController.GUIUpdater.LogIn(this);
            m_dialogController.CPSystem.Revulytics.TrackEvent(global::QUARORIO.CP.Revulytics.EventGroup.DlgImage, global::QUARORIO.CP.Revulytics.EventName.ScaleTab);
        }

		public void DeActivate()
		{
			m_dialogController.GUIUpdater.LogOut(this);
		}

		#endregion

		#region Event handlers

		private void m_buttonReset_Click(object sender, EventArgs e)
		{
			DoReset();
		}

		/// <summary>
		/// Queues a linked 100 percent scale through ScalePercent. Because the other direction is
		/// Both, nothing is queued when both scales already equal 100. Any exception is swallowed.
		/// </summary>
		public void DoReset()
		{
			// No update message needed here as the DCs are updating the data themselves.
			try
			{
				double result1 = 0, result2 = 0;
				ScaleImages(ScaleUnit.Percent, ScaleDirection.Both, 100, ScaleDirection.Both, ref result1, ref result2);
			}
			catch
			{ }
		}

		/// <summary>
		/// Only flips the linked state and the chain icon. The handler wiring changes the next time
		/// a percent edit is entered.
		/// </summary>
		private void m_buttonConnect_Click(object sender, EventArgs e)
		{
			m_connect = !m_connect;

			if (m_connect)
				SetButtonConnectImage(Resources.horicontalChainClosed);
			else
				SetButtonConnectImage(Resources.horicontalChainOpenIndesignGray);
		}

		/// <summary>
		/// Picks one of four icons from the enabled state and the linked state, so a disabled
		/// button shows the greyish version of the current chain.
		/// </summary>
		private void m_buttonConnect_EnabledChanged(object sender, EventArgs e)
		{
			if (m_buttonConnect.Enabled)
			{
				if (m_connect)
					SetButtonConnectImage(Resources.horicontalChainClosed);
				else
					SetButtonConnectImage(Resources.horicontalChainOpenIndesignGray);
			}
			else
			{
				if (m_connect)
					SetButtonConnectImage(Resources.horicontalChainClosedGrayish);
				else
					SetButtonConnectImage(Resources.horicontalChainOpenIndesignGrayGrayish);
			}
		}

		/// <summary>
		/// Disposes the previous image when a different instance replaces it. An identical instance
		/// is left as it is.
		/// </summary>
		private void SetButtonConnectImage(System.Drawing.Image img)
		{
			System.Drawing.Image oldImg = m_buttonConnect.Image;

			if (oldImg != img)
			{
				m_buttonConnect.Image = img;
				if (oldImg != null)
					oldImg.Dispose();
			}
		}

		private enum ScaleDirection
		{
			Width,
			Height,
			Both
		}

		private enum ScaleUnit
		{
			Metric,
			Percent
		}

		#endregion

		#region Event handlers

		/// <summary>
		/// All four edit handlers follow one pattern: return while a refresh is filling the values,
		/// record the edit, then pass Both as the other direction when linked.
		/// </summary>
		private void m_stringEditWidthMetric_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
		{
			if (m_inRefresh)
				return;

			m_lastFocusedStringEdit = m_stringEditWidthMetric;

			ScaleDirection orthoDir = ScaleDirection.Width;
			if (m_connect)
				orthoDir = ScaleDirection.Both;

            double result1 = 0, result2 = 0;

			ScaleImages(ScaleUnit.Metric, ScaleDirection.Width, m_stringEditWidthMetric.Value, orthoDir, ref result1, ref result2);
		}

		private void m_stringEditHeightMetric_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
		{
			if (m_inRefresh)
				return;

			m_lastFocusedStringEdit = m_stringEditHeightMetric;

			ScaleDirection orthoDir = ScaleDirection.Height;
			if (m_connect)
				orthoDir = ScaleDirection.Both;

			double result1 = 0, result2 = 0;

            ScaleImages(ScaleUnit.Metric, ScaleDirection.Height, m_stringEditHeightMetric.Value, orthoDir, ref result1, ref result2);
			
		}

		/// <summary>
		/// When linked, the height percent edit is set to the same value first. Both edits then
		/// show the same number, which matches the ScaleXY(val, val) that ScalePercent queues.
		/// </summary>
		private void m_stringEditWidthPercent_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
		{
			if (m_inRefresh)
				return;

			m_lastFocusedStringEdit = m_stringEditWidthPercent;

			ScaleDirection orthoDir = ScaleDirection.Width;
			if (m_connect)
			{
				orthoDir = ScaleDirection.Both;

				m_stringEditHeightPercent.Value = m_stringEditWidthPercent.Value;
			}

			double result1 = 0, result2 = 0;

            ScaleImages(ScaleUnit.Percent, ScaleDirection.Width, m_stringEditWidthPercent.Value, orthoDir, ref result1, ref result2);
			
		}

		private void m_stringEditHeightPercent_DoubleChanged(object sender, QUARORIO.Controls.EventArgsDoubleValue e)
		{
			if (m_inRefresh)
				return;

			m_lastFocusedStringEdit = m_stringEditHeightPercent;

			ScaleDirection orthoDir = ScaleDirection.Height;
			if (m_connect)
			{
				orthoDir = ScaleDirection.Both;

				m_stringEditWidthPercent.Value = m_stringEditHeightPercent.Value;
			}

			double result1 = 0, result2 = 0;
            ScaleImages(ScaleUnit.Percent, ScaleDirection.Height, m_stringEditHeightPercent.Value, orthoDir, ref result1, ref result2);
			
		}

		/// <summary>
		/// A null value is ignored, and only a ScaleOption value is passed on to the controller.
		/// </summary>
		private void m_comboBoxInterpolationMethod_SelectedValueChanged(object sender, EventArgs e)
		{
			if (m_comboBoxInterpolationMethod.SelectedValue == null)
				return; // Datasource might refer to dispsed data.

			if (m_comboBoxInterpolationMethod.SelectedValue is ScaleOption)
				m_interpolComboController.SelectedScaleOption = (ScaleOption)m_comboBoxInterpolationMethod.SelectedValue;
		}

		/// <summary>
		/// Keeps the combo box in step with the controller. Outside a refresh, it also writes the
		/// new option to every collected image in one transaction named after this class; errors
		/// are swallowed. During a refresh only the combo box changes, so loading values does not
		/// rewrite the images.
		/// </summary>
		private void m_interpolComboController_SelectedScaleOptionChanged(object sender, EventArgs e)
		{
			
			ScaleOption newScaleOption = m_interpolComboController.SelectedScaleOption;

			
				m_comboBoxInterpolationMethod.SelectedValue = newScaleOption;

				if (!m_inRefresh)
				{
					try
					{
						lock (m_selectedImages)
						{
							var cnt = m_selectedImages.Count;
							using ((m_dialogController.Bundler as IBundlerTransaction).CreateTransaction(nameof(ScaleControl)))
							{
								for (int l = 0; l < cnt; l++)
								{
									m_selectedImages[l].Layout.ScaleType = newScaleOption;
								}
							}
						}
					}
					catch { }
				}
		
		}

		/// <summary>
		/// Rebuilds the panel from the current selection on the UI thread. If the invoke check
		/// gives no value, the refresh waits for HandleCreated. If a call from another thread is
		/// needed, the method re-posts itself with BeginInvoke. Any exception leads to the catch,
		/// which only clears m_inRefresh.
		/// </summary>
		private void RefreshControls(object sender, EventArgs e)
		{
			bool? invReq = InvokeCheck.InvokeRequiredShort(this);
			if (!invReq.HasValue)
			{
				HandleCreated += OnHandleCreated;
				return;
			}

			if (invReq == true)
			{
				BeginInvoke(new EventHandler(RefreshControls), sender, e);
				return;
			}

			try
			{
				// Set for the whole refresh so that the edit handlers ignore the values written
				// below.
				m_inRefresh = true;

				lock (m_selectedImages)
				{
					m_selectedImages.Clear();
				}

				Controls.StringEdit stringEdit = null;
				Control focusedControl = null;
				// Searches only the direct children for a focused string edit. If it is the one
				// the user last changed, stringEdit becomes null and focus is not restored at the
				// end. The innermost focused control is still found by recursion.
				foreach (Control control in this.Controls)
				{
					if (control.ContainsFocus)
					{
						if (control is QUARORIO.Controls.StringEdit)
						{
							stringEdit = control as QUARORIO.Controls.StringEdit;

							if (m_lastFocusedStringEdit == stringEdit)
								stringEdit = null;

							focusedControl = GetFocusedControl(control);
							break;
						}
					}
				}

				IList<IJobElement> selection = GetSelection();

				if (selection == null)
				{
					this.Enabled = false;
					m_inRefresh = false;
					return;
				}

				// Only frames count, and only through their first child when that child is an
				// image. Frames with other content are skipped.
				foreach (IJobElement elem in selection)
				{
					if (elem is IFrame)
					{
						IChilds ch = (IChilds)elem;
						if (ch.ReadOnlyChildsList[0] is IImage)
						{
							lock (m_selectedImages)
							{
								m_selectedImages.Add(ch.ReadOnlyChildsList[0]);
							}
						}
					}
				}

				if (m_selectedImages.Count == 0)
				{
					this.Enabled = false;
					m_inRefresh = false;
					return;
				}

				// Each pass overwrites the combo value, so the last image's option is the one left
				// showing.
				for (int z = 0; z < m_selectedImages.Count; z++)
				{
					m_comboBoxInterpolationMethod.SelectedValue = m_selectedImages[z].Layout.ScaleType;
				}

				bool hasWithHeightDiff = false;
				bool hasScaleDiff = false;
				bool hasInterPolDiff = false;

				// Each comparison runs against the first image. For example, three images of equal
				// size whose scales differ set only hasScaleDiff.
				if (m_selectedImages.Count > 1)
				{
					IJobElement elemFirst = m_selectedImages[0];

					for (int k = 1; k < m_selectedImages.Count; k++)
					{
						if (m_selectedImages[k].Layout.Width != elemFirst.Layout.Width || m_selectedImages[k].Layout.Height != elemFirst.Layout.Height)
						{
							hasWithHeightDiff = true;
							break;
						}
					}

					for (int k = 1; k < m_selectedImages.Count; k++)
					{
						if (m_selectedImages[k].Layout.ScaleX != elemFirst.Layout.ScaleX || m_selectedImages[k].Layout.ScaleY != elemFirst.Layout.ScaleY)
						{
							hasScaleDiff = true;
							break;
						}
					}

					for (int k = 1; k < m_selectedImages.Count; k++)
					{
						if (m_selectedImages[k].Layout.ScaleType != elemFirst.Layout.ScaleType)
						{
							hasInterPolDiff = true;
							break;
						}
					} 

					// The panel is disabled only when size, scale and interpolation method all
					// differ; if any group still agrees, it stays usable.
					if (hasWithHeightDiff && hasScaleDiff && hasInterPolDiff)
					{
						this.Enabled = false;
						m_inRefresh = false;
						return;
					}
				}
				
				// Values always come from the first image. The inequality checks avoid assigning
				// values that are already shown.
				if (m_selectedImages.Count > 0)
				{
					if (m_interpolComboController.SelectedScaleOption != m_selectedImages[0].Layout.ScaleType)
						m_interpolComboController.SelectedScaleOption = m_selectedImages[0].Layout.ScaleType;

					if (m_stringEditHeightMetric.Value != m_selectedImages[0].Layout.Height)
						m_stringEditHeightMetric.Value = m_selectedImages[0].Layout.Height;
					if (m_stringEditHeightPercent.Value != m_selectedImages[0].Layout.ScaleY)
						m_stringEditHeightPercent.Value = m_selectedImages[0].Layout.ScaleY;

					if (m_stringEditWidthMetric.Value != m_selectedImages[0].Layout.Width)
						m_stringEditWidthMetric.Value = m_selectedImages[0].Layout.Width;
					if (m_stringEditWidthPercent.Value != m_selectedImages[0].Layout.ScaleX)
						m_stringEditWidthPercent.Value = m_selectedImages[0].Layout.ScaleX;

					// The unit label follows the first image's layout unit, which replaces the
					// default unit set in Init.
					if (m_stringEditHeightMetric.DisplayString != m_selectedImages[0].Layout.GetLayoutUnit(m_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString())
						m_stringEditHeightMetric.DisplayString = m_selectedImages[0].Layout.GetLayoutUnit(m_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString();
					if (m_stringEditWidthMetric.DisplayString != m_selectedImages[0].Layout.GetLayoutUnit(m_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString())
						m_stringEditWidthMetric.DisplayString = m_selectedImages[0].Layout.GetLayoutUnit(m_dialogController.CPSystem.SystemPools.Units.GetPoolDic()).ToString();
				}

				if (m_selectedImages.Count == 1)
					this.Enabled = true;

				// With several images, each group is enabled only when the images agree on it. The
				// connect button stays enabled while either sizes or scales agree.
				if (m_selectedImages.Count > 1)
				{
					this.Enabled = true;

					if (!hasWithHeightDiff)
					{
						m_stringEditHeightMetric.Enabled = true;
						m_stringEditWidthMetric.Enabled = true;
					}
					else
					{
						m_stringEditHeightMetric.Enabled = false;
						m_stringEditWidthMetric.Enabled = false;
					}

					if (!hasScaleDiff)
					{
						m_stringEditHeightPercent.Enabled = true;
						m_stringEditWidthPercent.Enabled = true;
					}
					else
					{
						m_stringEditHeightPercent.Enabled = false;
						m_stringEditWidthPercent.Enabled = false;
					}

					if (!hasInterPolDiff)
					{
						m_comboBoxInterpolationMethod.Enabled = true;
						m_labelScalingMethod.Enabled = true;
					}
					else
					{
						m_comboBoxInterpolationMethod.Enabled = false;
						m_labelScalingMethod.Enabled = false;
					}

					if (!hasWithHeightDiff || !hasScaleDiff)
						m_buttonConnect.Enabled = true;
					else
						m_buttonConnect.Enabled = false;
				}
				else if (m_selectedImages.Count == 1)
				{
					m_stringEditHeightMetric.Enabled = true;
					m_stringEditWidthMetric.Enabled = true;

					m_stringEditHeightPercent.Enabled = true;
					m_stringEditWidthPercent.Enabled = true;

					m_comboBoxInterpolationMethod.Enabled = true;
					m_labelScalingMethod.Enabled = true;

					m_buttonConnect.Enabled = true;
				}

				// Focus and selection are restored only for a focused edit that was not the last
				// one changed.
				if (stringEdit != null)
				{
					stringEdit.SelectAll();

					if (focusedControl != null)
					{
						focusedControl.Select();
						focusedControl.Focus();

						if (focusedControl is NumericUpDown)
							((NumericUpDown)focusedControl).Select(); // Causes Focus and Select call.
					}
				}

				m_inRefresh = false;
			}
			catch
			{
				m_inRefresh = false;
			}
		}

		/// <summary>
		/// Depth-first search that returns the first focused control at or below c, or null if none
		/// is focused.
		/// </summary>
		Control GetFocusedControl(Control c)
		{
			if (c.Focused)
				return c;

			foreach (Control child in c.Controls)
			{
				if (child.Focused)
					return child;
				else
				{
					Control res = GetFocusedControl(child);
					if (res != null)
						return res;
				}
			}

			return null;
		}

		/// <summary>
		/// Unsubscribes itself before refreshing, so a later handle creation does not start a
		/// second refresh from this subscription.
		/// </summary>
		private void OnHandleCreated(object sender, EventArgs e)
		{
			HandleCreated -= OnHandleCreated;
			RefreshControls(sender, e);
		}

		#endregion


		#region Scale helper methodes

		/// <summary>
		/// Returns null both when the selection call fails and when it returns nothing, so callers
		/// handle the two cases the same way.
		/// </summary>
		IList<IJobElement> GetSelection()
		{
			if (m_dialogController == null)
				return null;

			IList<IJobElement> selection = new List<IJobElement>();
			var result = m_dialogController.SelectionProvider.GetSelection(ref selection);

			if (result.Succeeded && selection.Count > 0)
				return selection;
			else
				return null;
		}

		/// <summary>
		/// Scale the images of the current selection.
		/// </summary>
		/// <param name="unit">Defines the unit of value.</param>
		/// <param name="valDirection">Direction slider value has changed.</param>
		/// <param name="val">New scale val.</param>
		/// <param name="orthogonalDirection">Other direction as this one is constrained to.</param>
		void ScaleImages(ScaleUnit unit, ScaleDirection valDirection, double val, ScaleDirection orthogonalDirection
			, ref double setSizeArg1, ref double setSizeArg2)
		{
			// Starts by clearing the per-image linked sizes. Every image then calls SetScaleTimer,
			// which overwrites the four shared values, so those values hold the last image's
			// numbers; only linked metric sizes are stored for each image.
			if (m_selectedImages.Count > 0)
			{
				_linkedSizeIntern.Clear();
				foreach (var elem in m_selectedImages)
				{
					switch (unit)
					{
						case ScaleUnit.Metric:
							ScaleMetric(elem, valDirection, val, orthogonalDirection, ref setSizeArg1, ref setSizeArg2);
							break;
						case ScaleUnit.Percent:
							ScalePercent(elem, valDirection, val, orthogonalDirection, ref setSizeArg1, ref setSizeArg2);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Looks up a child of job by ID and returns that child's first child. It throws when no
		/// child matches or when the result is not an image.
		/// </summary>
		IJobElement GetImage(IJobElement job, Guid imageID)
		{
			IJobElement retVal = null;

			foreach (IJobElement chElem in ((IChilds)job).ReadOnlyChildsList)
			{
				if (chElem.ID == imageID)
				{
					retVal = ((IChilds)chElem).ReadOnlyChildsList[0];
					break;
				}
			}

			if (retVal == null || !(retVal is IImage))
				throw new Exception("ScaleControl: Unable to get valid image from job!");

			return retVal;
		}

		/// <summary>
		/// Unlinked, it queues only one axis, and the out arguments report the new value together
		/// with this image's other scale. Linked, it queues ScaleXY(val, val) only if either scale
		/// differs from val; otherwise both arguments stay at -1.
		/// </summary>
		void ScalePercent(IJobElement elem, ScaleDirection direction, double val, ScaleDirection orthogonalDirection
			, ref double setSizeArg1, ref double setSizeArg2)
		{
			setSizeArg1 = setSizeArg2 = -1;

			if (orthogonalDirection != ScaleDirection.Both)
			{
				switch (direction)
				{
					case ScaleDirection.Width:
						SetScaleTimer(val, null, null, null);
						setSizeArg1 = val;
						setSizeArg2 = elem.Layout.ScaleY;
						break;
					case ScaleDirection.Height:
						SetScaleTimer(null, val, null, null);
						setSizeArg1 = elem.Layout.ScaleX;
						setSizeArg2 = val;
						break;
				}
			}
			else
			{
				if (val != elem.Layout.ScaleX || val != elem.Layout.ScaleY)
				{
					SetScaleTimer(val, val, null, null);
					setSizeArg1 = val;
					setSizeArg2 = val;
				}
			}
		}

		/// <summary>
		/// Pending values for the next tick. A null value means that field is not applied. Every
		/// SetScaleTimer call replaces all four.
		/// </summary>
		double? _scaleXIntern;
		double? _scaleYIntern;
		double? _widthIntern;
		double? _heightIntern;
		// Linked metric sizes per image, so each keeps its own aspect ratio.
		readonly Dictionary<IJobElement, double[]> _linkedSizeIntern = new Dictionary<IJobElement, double[]>();

		/// <summary>
		/// Debounces edits: restarting the timer on each call means values are written only once
		/// 300 ms pass with no new call.
		/// </summary>
		void SetScaleTimer(double? scaleX, double? scaleY, double? w, double? h)
		{
			_scaleXIntern = scaleX;
			_scaleYIntern = scaleY;
			_widthIntern = w;
			_heightIntern = h;

			timerScale.Stop();
			timerScale.Start();
		}

		bool _timerIsRunning;
		/// <summary>
		/// The guard flag stops the tick from running again while a tick is in progress. The
		/// selection is copied under the lock first so the writes work on a fixed set.
		/// </summary>
		private void timerScale_Tick(object sender, EventArgs e)
		{
			if (_timerIsRunning)
				return;

			timerScale.Stop();

			try
			{
				_timerIsRunning = true;

                IJobElement[] selectedImages;
                lock (m_selectedImages)
                {
                    selectedImages = m_selectedImages.ToArray();
                }
                    
                using ((m_dialogController.Bundler as IBundlerTransaction).CreateTransaction(nameof(ScaleControl)))
				{
					// Only one branch runs, in this order: both scales, both sizes, then single
					// scale or single size. For example, a linked width edit queues a width and a
					// height, so SetSize runs and the single-width branch does not.
					if (_scaleXIntern.HasValue && _scaleYIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    elem.Layout.ScaleXY(_scaleXIntern.Value, _scaleYIntern.Value);
					    }
					}
					else if (_widthIntern.HasValue && _heightIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    // With no per-image sizes, every image gets the same pair. Otherwise
						    // only images that have an entry are resized, each to its own pair.
						    if (_linkedSizeIntern.Count == 0)
						        elem.Layout.SetSize(_widthIntern.Value, _heightIntern.Value);
						    else if (_linkedSizeIntern.ContainsKey(elem))
						        elem.Layout.SetSize(_linkedSizeIntern[elem][0], _linkedSizeIntern[elem][1]);
					    }
					}
					else if (_scaleXIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    elem.Layout.ScaleX = _scaleXIntern.Value;
					    }
					}
					else if (_scaleYIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    elem.Layout.ScaleY = _scaleYIntern.Value;
					    }
					}
					else if (_widthIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    elem.Layout.Width = _widthIntern.Value;
					    }
					}
					else if (_heightIntern.HasValue)
					{
                        foreach (var elem in selectedImages)
					    {
						    elem.Layout.Height = _heightIntern.Value;
					    }
					}

					try
					{
						_cpSystem.Revulytics.TrackEvent(global::QUARORIO.CP.Revulytics.EventGroup.DlgImage, global::QUARORIO.CP.Revulytics.EventName.Scale);
					}
					catch (Exception ex)
					{
						global::BasicTools.Logging.Logging.LogException(ex);
						// Do not care.
					}
				}

				// Pending values are cleared only after a tick that did not throw.
				_scaleXIntern = _scaleYIntern = _widthIntern = _heightIntern = null;
				_linkedSizeIntern.Clear();

				timerScale.Stop();
			}
			finally
			{
				_timerIsRunning = false;
			}
		}

		
		/// <summary>
		/// Maps a direction to a fixed property-path string; any other direction returns an empty
		/// string.
		/// </summary>
		string GetScalePercentTag(ScaleDirection direction)
		{
			string tag = string.Empty;

			switch (direction)
			{
				case ScaleDirection.Width:
					tag = "IJobElement.Layout.ScaleX";
					break;
				case ScaleDirection.Height:
					tag = "IJobElement.Layout.ScaleY";
					break;
				case ScaleDirection.Both:
					tag = "IJobElement.Layout.ScaleXY";
					break;
			}

			return tag;
		}

		/// <summary>
		/// Unlinked, it queues only the single width or height and leaves the out arguments at -1.
		/// Linked, the other side is derived from the original proportions, with the ratio inverted
		/// for 90 and 270 degree rotation. Example: original 200 by 100, width set to 50, gives
		/// height 100/200*50 = 25; rotated by 90, it gives 200/100*50 = 100.
		/// </summary>
		void ScaleMetric(IJobElement elem, ScaleDirection direction, double val, ScaleDirection orthogonalDirection
			, ref double setSizeArg1, ref double setSizeArg2)
		{
			setSizeArg1 = setSizeArg2 = -1;

			if (orthogonalDirection != ScaleDirection.Both)
			{
				switch (direction)
				{
					case ScaleDirection.Width:
						SetScaleTimer(null, null, val, null);
						break;
					case ScaleDirection.Height:
						SetScaleTimer(null, null, null, val);
						break;
				}
			}
			else
			{
				bool orgProportion = true;
				if (elem.Layout.Rotate == RotationOption.rot90 || elem.Layout.Rotate == RotationOption.rot270)
					orgProportion = false;

				switch (direction)
				{
					case ScaleDirection.Width:
						if (orgProportion)
						{
							double linkedHeight = elem.Layout.OrgHeight / elem.Layout.OrgWidth * val;
							// The image is skipped when its width already equals the new value or
							// its height already equals the derived one. The Height case below
							// applies the same rule with its two tests negated.
							if (elem.Layout.Width == val || elem.Layout.Height == linkedHeight)
								break;

							SetLinkedSize(elem, val, linkedHeight, ref setSizeArg1, ref setSizeArg2);
						}
						else
						{
							double linkedHeight = elem.Layout.OrgWidth / elem.Layout.OrgHeight * val;
							if (elem.Layout.Width == val || elem.Layout.Height == linkedHeight)
								break;

							SetLinkedSize(elem, val, linkedHeight, ref setSizeArg1, ref setSizeArg2);
						}
						break;
					case ScaleDirection.Height:
						if (orgProportion)
						{
							double linkedWidth = elem.Layout.OrgWidth / elem.Layout.OrgHeight * val;
							if (elem.Layout.Height != val && elem.Layout.Width != linkedWidth)
							{
								SetLinkedSize(elem, linkedWidth, val, ref setSizeArg1, ref setSizeArg2);
							}
						}
						else
						{
							double linkedWidth = elem.Layout.OrgHeight / elem.Layout.OrgWidth * val;
							if (elem.Layout.Height != val && elem.Layout.Width != linkedWidth)
							{
								SetLinkedSize(elem, linkedWidth, val, ref setSizeArg1, ref setSizeArg2);
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Queues a linked width and height: the timer and the caller's arguments get the pair, and
		/// the image keeps its own pair so each image keeps its aspect ratio on the tick.
		/// </summary>
		void SetLinkedSize(IJobElement elem, double width, double height, ref double setSizeArg1, ref double setSizeArg2)
		{
			SetScaleTimer(null, null, width, height);
			setSizeArg1 = width;
			setSizeArg2 = height;
			_linkedSizeIntern[elem] = new[] { width, height };
		}

		/// <summary>
		/// Metric version of GetScalePercentTag: it maps a direction to a layout member path
		/// string.
		/// </summary>
		string GetScaleMetricTag(ScaleDirection direction)
		{
			string tag = string.Empty;

			switch (direction)
			{
				case ScaleDirection.Width:
					tag = "IJobElement.Layout.Width";
					break;
				case ScaleDirection.Height:
					tag = "IJobElement.Layout.Height";
					break;
				case ScaleDirection.Both:
					tag = "IJobElement.Layout.SetSize";
					break;
			}

			return tag;
		}

		#endregion

		#region Overrides

		/// <summary>
		/// F1 opens context help for this control and marks the key as handled; all other keys go
		/// to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(this, this);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// CleanUp unbinds the combo box before it disposes the controller, so the combo
				// box is not left holding the controller's disposed list.
				CleanUp();

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private QUARORIO.Controls.QuarorioSeparatorComboBox m_comboBoxInterpolationMethod;
		private System.Windows.Forms.Label m_labelScalingMethod;
		private QUARORIO.Controls.StringEdit m_stringEditHeightMetric;
		private QUARORIO.Controls.StringEdit m_stringEditWidthMetric;
		private System.Windows.Forms.Label m_labelScaling;
		private System.Windows.Forms.Label m_labelWidth;
		private System.Windows.Forms.Label m_labelHeight;
		private QUARORIO.Controls.StringEdit m_stringEditWidthPercent;
		private QUARORIO.Controls.StringEdit m_stringEditHeightPercent;
		private System.Windows.Forms.Button m_buttonConnect;
		private System.Windows.Forms.ToolTip mQuarorioTooltip;
		/// <summary>
		/// Set to 300 ms in InitializeComponent; SetScaleTimer restarts it on each edit.
		/// </summary>
		private System.Windows.Forms.Timer timerScale;
		private System.Windows.Forms.Button m_buttonReset;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ScaleControl));
			this.m_comboBoxInterpolationMethod = new QUARORIO.Controls.QuarorioSeparatorComboBox();
			this.m_labelScalingMethod = new System.Windows.Forms.Label();
			this.m_stringEditHeightMetric = new QUARORIO.Controls.StringEdit();
			this.m_stringEditWidthMetric = new QUARORIO.Controls.StringEdit();
			this.m_labelScaling = new System.Windows.Forms.Label();
			this.m_labelWidth = new System.Windows.Forms.Label();
			this.m_labelHeight = new System.Windows.Forms.Label();
			this.m_stringEditWidthPercent = new QUARORIO.Controls.StringEdit();
			this.m_stringEditHeightPercent = new QUARORIO.Controls.StringEdit();
			this.m_buttonConnect = new System.Windows.Forms.Button();
			this.mQuarorioTooltip = new System.Windows.Forms.ToolTip(this.components);
			this.timerScale = new System.Windows.Forms.Timer(this.components);
			this.m_buttonReset = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_comboBoxInterpolationMethod
			// 
			this.m_comboBoxInterpolationMethod.AutoAdjustItemHeight = false;
			this.m_comboBoxInterpolationMethod.AutoSizeDropDownWidth = true;
			this.m_comboBoxInterpolationMethod.BackColor = System.Drawing.Color.White;
			this.m_comboBoxInterpolationMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.m_comboBoxInterpolationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_comboBoxInterpolationMethod.ForeColor = System.Drawing.Color.Black;
			this.m_comboBoxInterpolationMethod.FormattingEnabled = true;
			resources.ApplyResources(this.m_comboBoxInterpolationMethod, "m_comboBoxInterpolationMethod");
			this.m_comboBoxInterpolationMethod.Name = "m_comboBoxInterpolationMethod";
			this.m_comboBoxInterpolationMethod.ParentDatagridViewRowIndex = 0;
			this.m_comboBoxInterpolationMethod.SeparatorColor = System.Drawing.SystemColors.ControlDark;
			this.m_comboBoxInterpolationMethod.SeparatorHeight = 1;
			this.m_comboBoxInterpolationMethod.SeparatorMargin = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.m_comboBoxInterpolationMethod.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.m_comboBoxInterpolationMethod.ShowToolTip = true;
			this.m_comboBoxInterpolationMethod.UseBackColorForDisabledState = false;
			this.m_comboBoxInterpolationMethod.SelectedIndexChanged += new System.EventHandler(this.m_comboBoxInterpolationMethod_SelectedValueChanged);
			// 
			// m_labelScalingMethod
			// 
			resources.ApplyResources(this.m_labelScalingMethod, "m_labelScalingMethod");
			this.m_labelScalingMethod.ForeColor = System.Drawing.Color.Black;
			this.m_labelScalingMethod.Name = "m_labelScalingMethod";
			// 
			// m_stringEditHeightMetric
			// 
			this.m_stringEditHeightMetric.BackColor = System.Drawing.Color.White;
			this.m_stringEditHeightMetric.DisplayString = "mm";
			this.m_stringEditHeightMetric.ForeColor = System.Drawing.Color.Black;
			this.m_stringEditHeightMetric.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.m_stringEditHeightMetric, "m_stringEditHeightMetric");
			this.m_stringEditHeightMetric.MinVal = 0.01D;
			this.m_stringEditHeightMetric.Name = "m_stringEditHeightMetric";
			this.m_stringEditHeightMetric.ReadOnly = false;
			this.m_stringEditHeightMetric.Value = 100D;
			this.m_stringEditHeightMetric.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightMetric_DoubleChanged);
			// 
			// m_stringEditWidthMetric
			// 
			this.m_stringEditWidthMetric.BackColor = System.Drawing.Color.White;
			this.m_stringEditWidthMetric.DisplayString = "mm";
			this.m_stringEditWidthMetric.ForeColor = System.Drawing.Color.Black;
			this.m_stringEditWidthMetric.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.m_stringEditWidthMetric, "m_stringEditWidthMetric");
			this.m_stringEditWidthMetric.MinVal = 0.01D;
			this.m_stringEditWidthMetric.Name = "m_stringEditWidthMetric";
			this.m_stringEditWidthMetric.ReadOnly = false;
			this.m_stringEditWidthMetric.Value = 100D;
			this.m_stringEditWidthMetric.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthMetric_DoubleChanged);
			// 
			// m_labelScaling
			// 
			resources.ApplyResources(this.m_labelScaling, "m_labelScaling");
			this.m_labelScaling.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(185)))));
			this.m_labelScaling.Name = "m_labelScaling";
			// 
			// m_labelWidth
			// 
			this.m_labelWidth.AutoEllipsis = true;
			this.m_labelWidth.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.m_labelWidth, "m_labelWidth");
			this.m_labelWidth.Name = "m_labelWidth";
			this.m_labelWidth.UseCompatibleTextRendering = true;
			// 
			// m_labelHeight
			// 
			this.m_labelHeight.AutoEllipsis = true;
			this.m_labelHeight.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.m_labelHeight, "m_labelHeight");
			this.m_labelHeight.Name = "m_labelHeight";
			this.m_labelHeight.UseCompatibleTextRendering = true;
			// 
			// m_stringEditWidthPercent
			// 
			this.m_stringEditWidthPercent.BackColor = System.Drawing.Color.White;
			this.m_stringEditWidthPercent.ForeColor = System.Drawing.Color.Black;
			this.m_stringEditWidthPercent.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.m_stringEditWidthPercent, "m_stringEditWidthPercent");
			this.m_stringEditWidthPercent.MinVal = 0.01D;
			this.m_stringEditWidthPercent.Name = "m_stringEditWidthPercent";
			this.m_stringEditWidthPercent.ReadOnly = false;
			this.m_stringEditWidthPercent.Value = 100D;
			this.m_stringEditWidthPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditWidthPercent_DoubleChanged);
			// 
			// m_stringEditHeightPercent
			// 
			this.m_stringEditHeightPercent.BackColor = System.Drawing.Color.White;
			this.m_stringEditHeightPercent.ForeColor = System.Drawing.Color.Black;
			this.m_stringEditHeightPercent.InnerBackColor = System.Drawing.Color.White;
			resources.ApplyResources(this.m_stringEditHeightPercent, "m_stringEditHeightPercent");
			this.m_stringEditHeightPercent.MinVal = 0.01D;
			this.m_stringEditHeightPercent.Name = "m_stringEditHeightPercent";
			this.m_stringEditHeightPercent.ReadOnly = false;
			this.m_stringEditHeightPercent.Value = 100D;
			this.m_stringEditHeightPercent.DoubleChanged += new QUARORIO.Controls.DoubleEdit.ValueChanged(this.m_stringEditHeightPercent_DoubleChanged);
			// 
			// m_buttonConnect
			// 
			resources.ApplyResources(this.m_buttonConnect, "m_buttonConnect");
			this.m_buttonConnect.Name = "m_buttonConnect";
			this.m_buttonConnect.UseVisualStyleBackColor = true;
			this.m_buttonConnect.EnabledChanged += new System.EventHandler(this.m_buttonConnect_EnabledChanged);
			this.m_buttonConnect.Click += new System.EventHandler(this.m_buttonConnect_Click);
			// 
			// mQuarorioTooltip
			// 
			this.mQuarorioTooltip.AutoPopDelay = 0;
			this.mQuarorioTooltip.InitialDelay = 500;
			this.mQuarorioTooltip.ReshowDelay = 0;
			this.mQuarorioTooltip.ShowAlways = true;
			// 
			// timerScale
			// 
			this.timerScale.Interval = 300;
			this.timerScale.Tick += new System.EventHandler(this.timerScale_Tick);
			// 
			// m_buttonReset
			// 
			resources.ApplyResources(this.m_buttonReset, "m_buttonReset");
			this.m_buttonReset.Name = "m_buttonReset";
			this.m_buttonReset.UseVisualStyleBackColor = true;
			this.m_buttonReset.Click += new System.EventHandler(this.m_buttonReset_Click);
			// 
			// ScaleControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.m_buttonReset);
			this.Controls.Add(this.m_buttonConnect);
			this.Controls.Add(this.m_stringEditHeightPercent);
			this.Controls.Add(this.m_stringEditWidthPercent);
			this.Controls.Add(this.m_labelHeight);
			this.Controls.Add(this.m_labelWidth);
			this.Controls.Add(this.m_labelScaling);
			this.Controls.Add(this.m_stringEditWidthMetric);
			this.Controls.Add(this.m_stringEditHeightMetric);
			this.Controls.Add(this.m_labelScalingMethod);
			this.Controls.Add(this.m_comboBoxInterpolationMethod);
			resources.ApplyResources(this, "$this");
			this.Name = "ScaleControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
