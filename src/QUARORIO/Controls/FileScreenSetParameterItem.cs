/*
 * A list view row that shows a separation file name label, a separation colour drop-down, a format
 * editor and an angle editor side by side. The constructor builds these children, makes the angle
 * and format editors read-only, fills the drop-down with four default colours and wires the
 * events. A change of colour, angle or format raises SeparationColorValueChaneged with a snapshot
 * of the row id, file name, colour, angle and format. Selecting the row turns on the edit view of
 * the angle and format editors, and deselecting turns it off. Clicks on the row or any child are
 * forwarded through SendItemClickedEvent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using static QUARORIO.Controls.ScreenEdit;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.Controls
{
	/// <summary>
	/// Summary description for FileScreenSetParameterItem.
	/// </summary>
	public class FileScreenSetParameterItem : QuarorioListViewItem
	{
		#region fields

		/// <summary>
		/// Passed in every SeparationColorValueChaneged argument so subscribers can tell which row
		/// changed.
		/// </summary>
		private System.Guid _id = System.Guid.Empty;

		private ScreenSetParameterAngleSubItem mAngleSubItem;
		private System.Windows.Forms.ComboBox mSeparatinColorSubItem;
		private System.Windows.Forms.Label mSeparationFileNimeSubItem;
		private ScreenSetParameterFormatSubItem mFormatSubItem;

		private string[] _separationColorComboValues;

		#endregion

		public FileScreenSetParameterItem()
		{
			// Must run first, because every later line in the constructor uses the child controls
			// it creates.
			InitializeComponent();

			this.AngleReadOnly = true;
			this.FormatReadOnly = true;

			// The array must be assigned before InitializeSeparationColorsCombo, which reads it to
			// build the drop-down's data source.
			_separationColorComboValues = new string[] {"Cyan", "Magenta", "Yellow", "Black"};
			this.InitializeSeparationColorsCombo();

			// Attached after the first binding, so the initial fill does not reach this handler;
			// rebinding later through SeparationColorComboValues happens with it attached and can
			// raise the event.
			mSeparatinColorSubItem.SelectedIndexChanged +=new EventHandler(mSeparatinColorSubItem_SelectedIndexChanged);

			this.ItemSelectedEvent += new EventHandler(FileScreenSetParameterItem_ItemSelectedEvent);
			this.ItemDeselectedEvent += new EventHandler(FileScreenSetParameterItem_ItemDeselectedEvent);

			// Clicks on the row and on each child go to one handler, so a click anywhere on the
			// row is reported as an item click.
			this.MouseClick += new MouseEventHandler(SubItem_MouseClick);
			mSeparationFileNimeSubItem.MouseClick += new MouseEventHandler(SubItem_MouseClick);
			mAngleSubItem.SubItemMouseClickedEvent += new MouseEventHandler(SubItem_MouseClick);
			mFormatSubItem.SubItemMouseClickedEvent += new MouseEventHandler(SubItem_MouseClick);
			mSeparatinColorSubItem.MouseClick += new MouseEventHandler(SubItem_MouseClick);

			mAngleSubItem.AngleValueChanged +=new EventHandler(mAngleSubItem_AngleValueChanged);
			mFormatSubItem.FormatScreenSizeChangedEvent +=new ScreenEdit.ScreenSizeValueChanged(mFormatSubItem_FormatScreenSizeChangedEvent);
		}

		#region properties

		public System.Guid Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}

		#region format sub item

		public ScreenSizeUnit FormatUnit
		{
			get {return mFormatSubItem.FormatUnit;}
			set {mFormatSubItem.FormatUnit = value;}
		}

		public double FormatValue
		{
			get {return mFormatSubItem.FormatValue;}
			set {mFormatSubItem.FormatValue = value;}
		}

		public double MinFormatValue
		{
			get {return mFormatSubItem.MinFormatValue;}
			set {mFormatSubItem.MinFormatValue = value;}
		}

		public double MaxFormatValue
		{
			get {return mFormatSubItem.MaxFormatValue;}
			set {mFormatSubItem.MaxFormatValue = value;}
		}

		public bool FormatReadOnly
		{
			get {return mFormatSubItem.ReadOnly;}
			set {mFormatSubItem.ReadOnly = value;}
		}

		#endregion

		#region angle sub item

		public double[] AngleValues
		{
			get {return mAngleSubItem.AngleValues;}
			set {mAngleSubItem.AngleValues = value;}
		}

		public double AngleValue
		{
			get {return mAngleSubItem.AngleValue;}
			set {mAngleSubItem.AngleValue = value;}
		}

		public double MinAngleValue
		{
			get {return mAngleSubItem.MinAngleValue;}
			set {mAngleSubItem.MinAngleValue = value;}
		}

		public double MaxAngleValue
		{
			get {return mAngleSubItem.MaxAngleValue;}
			set
			{
				// The angle maximum is never set below 89.5: a value of 45 is stored as 89.5,
				// while 180 is stored as 180.
				if(value <= 89.5)
						mAngleSubItem.MaxAngleValue = 89.5;
				else
						mAngleSubItem.MaxAngleValue = value;
			}
		}

		public bool AngleReadOnly
		{
			get {return mAngleSubItem.ReadOnly;}
			set {mAngleSubItem.ReadOnly = value;}
		}

		public ScreenSetParameterAngleSubItem.AngleEditMode AngleEditModeStyle
		{
			get {return mAngleSubItem.EditModeStyle;}
			set {mAngleSubItem.EditModeStyle = value;}
		}



		#endregion

		#region separation

		/// <summary>
		/// separation file name
		/// </summary>
		public string InputSeparationFileName
		{
			get {return mSeparationFileNimeSubItem.Text;}
			set {mSeparationFileNimeSubItem.Text = value;}
		}

		/// <summary>
		/// separation color combo box values
		/// </summary>
		public string[] SeparationColorComboValues
		{
			get { return _separationColorComboValues; }
			// Only assigning a new array rebinds the drop-down; changing elements of the current
			// array in place does not, because the bound list is a copy.
			set {_separationColorComboValues = value; /* update combo box items*/ this.InitializeSeparationColorsCombo();}
		}

		#endregion

		#endregion

		#region events

		/// <summary>
		/// user change value for enything of cmed item
		/// </summary>
		public event EventHandler<FileScreenSetParameterEventArgs> SeparationColorValueChaneged;

		#endregion

		#region event handlers

		private void mFormatSubItem_FormatScreenSizeChangedEvent(object sender, EventArgsScreenSizeValue e)
		{
			if (this.SeparationColorValueChaneged != null)
			{
				// The arguments read the current state of all editors, not only the one that
				// changed.
				this.SeparationColorValueChaneged(this, 
					new FileScreenSetParameterEventArgs(_id, mSeparationFileNimeSubItem.Text, 
					mSeparatinColorSubItem.SelectedValue.ToString(), mAngleSubItem.AngleValue, 
					mFormatSubItem.FormatValue));
			}
		}

		private void mAngleSubItem_AngleValueChanged(object sender, EventArgs e)
		{
			if (this.SeparationColorValueChaneged != null)
			{
				this.SeparationColorValueChaneged(this, 
					new FileScreenSetParameterEventArgs(_id, mSeparationFileNimeSubItem.Text, 
					mSeparatinColorSubItem.SelectedValue.ToString(), mAngleSubItem.AngleValue, 
					mFormatSubItem.FormatValue));
			}
		}

		private void SubItem_MouseClick(object sender, MouseEventArgs e)
		{
			this.SendItemClickedEvent(e);
		}

		private void FileScreenSetParameterItem_ItemDeselectedEvent(object sender, EventArgs e)
		{
			// Leaving the row returns both editors to their display-only view.
			mAngleSubItem.EditView = false;
			mFormatSubItem.EditView = false;
		}

		private void FileScreenSetParameterItem_ItemSelectedEvent(object sender, EventArgs e)
		{
			mAngleSubItem.EditView = true;
			mFormatSubItem.EditView = true;
		}

		private void mSeparatinColorSubItem_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.SeparationColorValueChaneged != null)
			{
				// Convert.ToString accepts a null SelectedValue, so this handler still runs when
				// nothing is selected.
				this.SeparationColorValueChaneged(this, 
					new FileScreenSetParameterEventArgs(_id, mSeparationFileNimeSubItem.Text, 
					Convert.ToString(mSeparatinColorSubItem.SelectedValue), mAngleSubItem.AngleValue,
					mFormatSubItem.FormatValue));
			}
		}

		#endregion

		#region initialization

		/// <summary>
		/// Children are placed left to right at x 4 (file name), 176 (colour), 279 (format) and 385
		/// (angle); layout is suspended while they are configured and added.
		/// </summary>
		private void InitializeComponent()
		{
			this.mAngleSubItem = new ScreenSetParameterAngleSubItem();
			this.mSeparatinColorSubItem = new System.Windows.Forms.ComboBox();
			this.mSeparationFileNimeSubItem = new System.Windows.Forms.Label();
			this.mFormatSubItem = new ScreenSetParameterFormatSubItem();
			this.SuspendLayout();

			// screen set angle sub item
			this.mAngleSubItem.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right);
			this.mAngleSubItem.AngleValue = 0.0F;
			this.mAngleSubItem.AngleValues = null;
			this.mAngleSubItem.BackColor = System.Drawing.Color.Transparent;
			this.mAngleSubItem.EditModeStyle = ScreenSetParameterAngleSubItem.AngleEditMode.Combo;
			this.mAngleSubItem.EditView = false;
			this.mAngleSubItem.Location = new System.Drawing.Point(385, 2);
			this.mAngleSubItem.Margin = new System.Windows.Forms.Padding(0);
			this.mAngleSubItem.MaxAngleValue = 10000.0F;
			this.mAngleSubItem.MinAngleValue = 0.0F;
			this.mAngleSubItem.Name = "mAngleSubItem";
			this.mAngleSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.mAngleSubItem.ReadOnly = false;
			this.mAngleSubItem.ShowToolTips = true;
			this.mAngleSubItem.Size = new System.Drawing.Size(90, 23);
			this.mAngleSubItem.TabIndex = 4;

			// separation colors combo box
			this.mSeparatinColorSubItem.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right); 
			this.mSeparatinColorSubItem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mSeparatinColorSubItem.FormattingEnabled = true;
			this.mSeparatinColorSubItem.Location = new System.Drawing.Point(176, 3);
			this.mSeparatinColorSubItem.Name = "mSeparatinColorSubItem";
			this.mSeparatinColorSubItem.Size = new System.Drawing.Size(93, 21);
			this.mSeparatinColorSubItem.TabIndex = 5;

			// separation file name
			this.mSeparationFileNimeSubItem.AutoSize = true;
			this.mSeparationFileNimeSubItem.Location = new System.Drawing.Point(4, 7);
			this.mSeparationFileNimeSubItem.Name = "mSeparationFileNimeSubItem";
			this.mSeparationFileNimeSubItem.Size = new System.Drawing.Size(35, 13);
			this.mSeparationFileNimeSubItem.TabIndex = 6;
			this.mSeparationFileNimeSubItem.Text = "label1";

			// mFormatSubItem
			this.mFormatSubItem.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
				| System.Windows.Forms.AnchorStyles.Right);
			this.mFormatSubItem.BackColor = System.Drawing.Color.Transparent;
			this.mFormatSubItem.EditView = false;
			this.mFormatSubItem.FormatUnit = default(ScreenSizeUnit);
			this.mFormatSubItem.FormatValue = 0;
			this.mFormatSubItem.Location = new System.Drawing.Point(279, 2);
			this.mFormatSubItem.Margin = new System.Windows.Forms.Padding(0);
			this.mFormatSubItem.MaxFormatValue = 10000;
			this.mFormatSubItem.MinFormatValue = 0;
			this.mFormatSubItem.Name = "mFormatSubItem";
			this.mFormatSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
			this.mFormatSubItem.ReadOnly = false;
			this.mFormatSubItem.ShowToolTips = true;
			this.mFormatSubItem.Size = new System.Drawing.Size(95, 23);
			this.mFormatSubItem.TabIndex = 7;

			// added sub items
			this.Controls.Add(this.mFormatSubItem);
			this.Controls.Add(this.mSeparationFileNimeSubItem);
			this.Controls.Add(this.mSeparatinColorSubItem);
			this.Controls.Add(this.mAngleSubItem);
			this.Name = "FileScreenSetParameterItem";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Copies the array into a new list and binds it as the data source; the array must not be
		/// null, or reading its Length throws.
		/// </summary>
		private void InitializeSeparationColorsCombo()
		{
			var lSeparationColorComboValues = new List<string>();

			for (int lIdx = 0; lIdx < _separationColorComboValues.Length; lIdx++)
			{
				lSeparationColorComboValues.Add(_separationColorComboValues[lIdx]);
			}

			this.mSeparatinColorSubItem.DataSource = lSeparationColorComboValues;
		}

		#endregion

		#region methods

		/// <summary>
		/// Setting SelectedIndex raises SelectedIndexChanged, so a changed selection reaches
		/// SeparationColorValueChaneged; -1 clears the selection and any other index outside the
		/// list throws ArgumentOutOfRangeException.
		/// </summary>
		public void SetSeparationComboSelectedValue(int index)
		{
			this.mSeparatinColorSubItem.SelectedIndex = index;
		}

		#endregion
	}
}
