/*
 * Shows one check box per measurement device from the pool, skipping printer-internal devices, and
 * saves the checked device IDs to the user setting Default_UsedMeasurementDevices. The constructor
 * copies the saved list into _usedDevs, then builds the table, checking every box whose Guid
 * string is in that copy. Toggling a box adds or removes its ID in _usedDevs. Only OK writes the
 * copy back and saves, so Cancel leaves the stored setting untouched.
 */
namespace QUARORIO.CP.SystemSettings
{
	#region Using Directives

	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections.Specialized;

	using QUARORIO.CP.Properties;
	using QUARORIO.CPTypes;
	using QUARORIO.CPTypes.System;
	using QUARORIO.Tools.ControlUtilties;
    #endregion

	/// <summary>
	/// Control to define what measurement devices are used by this PC
	/// </summary>
	public class UsedMeasDevDialog : System.Windows.Forms.Form
	{
		#region Attributes

		private readonly IMeasurementDevicePool _measDevPool;
		private System.ComponentModel.IContainer components;
		private StringCollection _usedDevs;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanelMeasDevs;
		private System.Windows.Forms.Label _labelUserInfoMessage;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.Button _buttonOK;

		#endregion


		#region Construction

		/// <summary>
		/// ctor.
		/// </summary>
		/// <param name="measDevPool"></param>
		/// <param name="productIcon"></param>
		public UsedMeasDevDialog(IMeasurementDevicePool measDevPool, Icon productIcon)
		{
			_measDevPool = measDevPool;
			InitializeComponent();
			// A separate collection, so toggling boxes does not change the settings object before
			// OK.
			_usedDevs = new StringCollection();
			if (Settings.Default.Default_UsedMeasurementDevices != null)
			{
				string[] items = new string[Settings.Default.Default_UsedMeasurementDevices.Count];
				Settings.Default.Default_UsedMeasurementDevices.CopyTo(items, 0);
				_usedDevs.AddRange(items);
			}
			// Must run after _usedDevs is filled, since each box's initial check state is read
			// from it.
			InitDeviceTable();
			Icon = productIcon;
			QATools.Namer.ApplyTo(this);
			_buttonOK.Select();
		}

		#endregion


		#region Functions

		/// <summary>
		/// Init device table with available devices
		/// </summary>
		private void InitDeviceTable()
		{
			var devs = _measDevPool.GetAllMeasurementDevices();
			int usedSlot = 0;
			// Starts at 2 so nextid % 2 gives column 0 for the first shown device and alternates
			// 0, 1 after that.
			int nextid = 2;
			var encountered = new System.Collections.Generic.Dictionary<Guid, bool>(devs.Count);

			foreach (var t in devs.Values)
			{
				// Skipped devices advance neither counter, so the grid has no gaps.
				if (t.IsPrinterInternal)
				{
					continue;
				}
				// The tag holds the device Guid, which cb_CheckedChanged casts back to find the ID
				// to add or remove.
				var cb = new CheckBox {AutoSize = true, Tag = t.ID};
				if (_usedDevs != null)
				{
					cb.Checked = _usedDevs.Contains(t.ID.ToString());
				}
				else
				{
					cb.Checked = false;
				}
				// Subscribed after Checked is set, so the initial state does not run the handler
				// and add an ID a second time.
				cb.CheckedChanged += cb_CheckedChanged;
				cb.Text = t.FullName;
                var column = nextid % 2;
				// Two boxes per row: the third shown device has usedSlot 2 and nextid 4, so it
				// lands in row 1, column 0.
				var row = usedSlot / 2;
				_tableLayoutPanelMeasDevs.Controls.Add(cb);
				_tableLayoutPanelMeasDevs.SetRow(cb, row);
				_tableLayoutPanelMeasDevs.SetColumn(cb, column);
				usedSlot++;
				nextid++;
			}
		}

		/// <summary>
		/// Mark device as used
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cb_CheckedChanged(object sender, EventArgs e)
		{
			var cb = (CheckBox) sender;
			var devID = (Guid) cb.Tag;
			if (cb.Checked)
			{
				_usedDevs.Add(devID.ToString());
			}
			else
			{
				_usedDevs.Remove(devID.ToString());
			}
			// After a toggle, OK can be clicked only if one or more devices remain checked.
			if (_usedDevs.Count == 0)
			{
				_buttonOK.Enabled = false;
			}
			else
			{
				_buttonOK.Enabled = true;
			}
		}

		/// <summary>
		/// Handle OK button clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _buttonOK_Click(object sender, EventArgs e)
		{
			// Replaces the saved list entirely with the checked devices and persists it (assigned:
			// Mono saves a setting only when it is set, not when its collection changes).
			var prArray = new string[_usedDevs.Count];
			_usedDevs.CopyTo(prArray, 0);
			var usedDevices = new StringCollection();
			usedDevices.AddRange(prArray);
			Settings.Default.Default_UsedMeasurementDevices = usedDevices;
			Settings.Default.Save();
			Close();
		}

		/// <summary>
		/// Handle Cancel clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _buttonCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		#endregion

		#region Form designer Functions

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(UsedMeasDevDialog));
			this._tableLayoutPanelMeasDevs = new System.Windows.Forms.TableLayoutPanel();
			this._labelUserInfoMessage = new System.Windows.Forms.Label();
			this._buttonCancel = new System.Windows.Forms.Button();
			this._buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _tableLayoutPanelMeasDevs
			// 
			resources.ApplyResources(this._tableLayoutPanelMeasDevs, "_tableLayoutPanelMeasDevs");
			this._tableLayoutPanelMeasDevs.Name = "_tableLayoutPanelMeasDevs";
			// 
			// _labelUserInfoMessage
			// 
			resources.ApplyResources(this._labelUserInfoMessage, "_labelUserInfoMessage");
			this._labelUserInfoMessage.Name = "_labelUserInfoMessage";
			// 
			// _buttonCancel
			// 
			resources.ApplyResources(this._buttonCancel, "_buttonCancel");
			this._buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._buttonCancel.Image = global::QUARORIO.CP.Properties.Resources.False_Enabled;
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.UseVisualStyleBackColor = true;
			this._buttonCancel.Click += new EventHandler(_buttonCancel_Click);
			// 
			// _buttonOK
			// 
			resources.ApplyResources(this._buttonOK, "_buttonOK");
			this._buttonOK.Image = global::QUARORIO.CP.Properties.Resources.Right_Enabled;
			this._buttonOK.Name = "_buttonOK";
			this._buttonOK.UseVisualStyleBackColor = true;
			this._buttonOK.Click += new EventHandler(_buttonOK_Click);
			// 
			// UsedMeasDevDialog
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this._buttonCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._buttonOK);
			this.Controls.Add(this._buttonCancel);
			this.Controls.Add(this._labelUserInfoMessage);
			this.Controls.Add(this._tableLayoutPanelMeasDevs);
			this.Name = "UsedMeasDevDialog";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
