using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
	/// <summary>
	/// A ListView Item sub-class used to display job screen set information.
	/// </summary>
	public class JobScreenSetParameterItem : ImageScreenSetParameterItem
	{
		#region IComponents

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Check box cell added in front of the inherited colour, format, angle, screened and
		/// status cells; it sits at x=1 and pushes the colour cell to x=25.
		/// </summary>
		private JobScreenSetCheckSubItem mCheckSubItem;

		#endregion

		#region Properties

		/// <summary>
		/// Maps straight onto the check cell, so setting it raises CheckChanged and listeners hear
		/// about it.
		/// </summary>
		public CheckState ItemCheckState
		{
			set
			{
				mCheckSubItem.Checked = value;
			}
			get
			{
				return mCheckSubItem.Checked;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Basic constructor that adds the subitems in the correct order.
		/// </summary>
		public JobScreenSetParameterItem()
        {
        	InitializeComponent();    
        }

		/// <summary>
		/// Construct using data from a JobScreenSetListViewItem object.
		/// </summary>
		public JobScreenSetParameterItem(JobScreenSetListViewItem iItem) : base(iItem)
		{
			// Runs after the base constructor has copied iItem, so the check cell starts Unchecked
			// here and the item's check state is carried across below.
			InitializeComponent();

			if (iItem != null)
			{
				ItemCheckState = iItem.ItemCheckState;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Set item data from an JobScreenSetListViewItem object.
		/// </summary>
		/// <param name="iItem"></param>
		public void SetData(JobScreenSetListViewItem iItem)
		{
			// set base items
			base.SetData(iItem);

			// set item specific items
			if (iItem != null && iItem is JobScreenSetListViewItem)
			{
				ItemCheckState = iItem.ItemCheckState;
			}
		}

		/// <summary>
		/// Get item data as an JobScreenSetListViewItem object.
		/// </summary>
		/// <returns></returns>
		public new JobScreenSetListViewItem GetData()
		{ 
			// Builds from the base data first, then adds the check state, since the base result
			// has no check field.
			JobScreenSetListViewItem mItem = new JobScreenSetListViewItem(base.GetData());

			// set item specific items
			if (mItem != null)
			{
				mItem.ItemCheckState = ItemCheckState;
			}

			return mItem;
		}

		/// <summary>
		/// Event called to notify handler that the state has changed.
		/// </summary>
		public event ScreenSetParameterHandler CheckChangedEvent;
        
		#endregion

		#region Private Methods

		/// <summary>
		/// Event Handler for when a user clicks a sub-item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void SubItemMouseClicked(object sender, MouseEventArgs e)
		{
			// Notify handlers that the item has been selected.
			SendItemClickedEvent(e);
			
			// User did a right mouse click, display the context menu.
			if (e.Button == MouseButtons.Right)
			{
				DisplayContextMenu(e);
			}
		}

		/// <summary>
		/// Raised only when someone is subscribed; the args carry this row's Id and its colour
		/// name, which the colour cell must have set by then.
		/// </summary>
		private void CheckSubItemCheckChanged(object sender, EventArgs e)
		{
			if (CheckChangedEvent != null)
			{
				ScreenSetParameterEventArgs esSetParameterArgs = new ScreenSetParameterEventArgs(this.Id, mColorSubItem.ColourName);
				CheckChangedEvent(this, esSetParameterArgs);
			}
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Each SetChildIndex call to 0 puts that cell at the front, so the status cell ends up
		/// topmost and the check cell furthest back.
		/// </summary>
		private void InitializeComponent()
		{
			this.mCheckSubItem = new JobScreenSetCheckSubItem();
			this.SuspendLayout();
			// 
			// mColorSubItem
			// 
			this.mColorSubItem.Location = new Point(25, 1);
			this.mColorSubItem.Size = new Size(118, 23);
			this.mColorSubItem.TabIndex = 1;
			// 
			// mFormatSubItem
			// 
			this.mFormatSubItem.TabIndex = 2;
			// 
			// mAngleSubItem
			// 
			this.mAngleSubItem.TabIndex = 3;
			// 
			// mScreenedSubItem
			// 
			this.mScreenedSubItem.TabIndex = 4;
			// 
			// mStatusSubItem
			// 
			this.mStatusSubItem.TabIndex = 5;
			// 
			// mCheckSubItem
			// 
			this.mCheckSubItem.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
			this.mCheckSubItem.Checked = CheckState.Unchecked;
			this.mCheckSubItem.Location = new Point(1, 1);
			this.mCheckSubItem.Margin = new Padding(1, 1, 0, 1);
			this.mCheckSubItem.Name = "mCheckSubItem";
			this.mCheckSubItem.ShowCheck = true;
			this.mCheckSubItem.ShowToolTips = true;
			this.mCheckSubItem.Size = new Size(24, 21);
			this.mCheckSubItem.TabIndex = 0;
			this.mCheckSubItem.CheckChanged += new EventHandler(this.CheckSubItemCheckChanged);
			this.mCheckSubItem.SubItemMouseClickedEvent += new MouseEventHandler(this.SubItemMouseClicked);
			// 
			// JobScreenSetParameterItem
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = SystemColors.Window;
			this.Controls.Add(this.mCheckSubItem);
			this.Name = "JobScreenSetParameterItem";
			this.Controls.SetChildIndex(this.mCheckSubItem, 0);
			this.Controls.SetChildIndex(this.mColorSubItem, 0);
			this.Controls.SetChildIndex(this.mFormatSubItem, 0);
			this.Controls.SetChildIndex(this.mAngleSubItem, 0);
			this.Controls.SetChildIndex(this.mScreenedSubItem, 0);
			this.Controls.SetChildIndex(this.mStatusSubItem, 0);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
