/*
 * Stacks toolbar child controls down the left edge of the bar and shows the content of the last
 * pressed navigation button to their right. Toolbars are tracked in a list as they are added to or
 * removed from the bar's children. Each layout pass moves and sizes them, hooks their buttons'
 * MouseDown, and re-subscribes to their size, location and child changes, so any such change runs
 * layout again. Pressing a button marks it and its toolbar active, clears all others, and swaps
 * the hosted content control.
 */
#region

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;


#endregion

namespace QUARORIO.Controls
{
	[Designer(typeof(QuarorioNavigationBarControlDesigner))]
	public class QuarorioNavigationBarControl : QuarorioBaseControl, INavigationBarControl
	{
		/// <summary>
		/// Vertical offset of the first toolbar from the top edge.
		/// </summary>
		private int _distanceTop;
		/// <summary>
		/// Gap added below each toolbar before the next one.
		/// </summary>
		private int _distanceMiddle;
		/// <summary>
		/// Width given to every toolbar, and also the x position where the content control starts.
		/// </summary>
		private int _toolbarWidth;
		private Collection<QuarorioNavigationToolbarControl> _navigationToolbarList;
		/// <summary>
		/// Content control currently hosted as a child of the bar, or null when none is shown.
		/// </summary>
		private UserControl _currentButtonContent;
		private IContainer components;

		public int DistanceTop
		{
			get { return _distanceTop; }
			set
			{
				// Each layout setter re-stacks the toolbars and re-places the current content, so
				// a new width also moves the content's left edge.
				_distanceTop = value;
				SetToolbars();
				SetActiveContent(_currentButtonContent);
				this.Invalidate();
			}
		}

		public int DistanceMiddle
		{
			get { return _distanceMiddle; }
			set
			{
				_distanceMiddle = value;
				SetToolbars();
				SetActiveContent(_currentButtonContent);
				this.Invalidate();
			}
		}

		public int ToolbarWidth
		{
			get { return _toolbarWidth; }
			set
			{
				_toolbarWidth = value;
				SetToolbars();
				SetActiveContent(_currentButtonContent);
				this.Invalidate();
			}
		}

		#region constructor
		private void InitData()
		{
			_navigationToolbarList = new Collection<QuarorioNavigationToolbarControl>();
			_toolbarWidth = 100;
			// The toolbar list is filled only through these handlers, so toolbars must become
			// children of this control to be laid out.
			this.ControlAdded += (QuarorioNavigationBarControl_ControlAdded);
			this.ControlRemoved += (QuarorioNavigationBarControl_ControlRemoved);

		}

		public QuarorioNavigationBarControl()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			InitializeComponent();
			InitData();
		}
		#endregion

		#region public methods

		public void SetToolbars()
		{

			// From a non-UI thread the layout is queued with BeginInvoke and runs later, after
			// this call has returned.
			if (this.InvokeRequired)
			{

				BeginInvoke(new SetToolbarsDelegate(SetToolbarsCall));
			}
			else
			{
				SetToolbarsCall();
			}
		}
		#endregion

		#region private methods
		private delegate void SetToolbarsDelegate();

		private void SetToolbarsCall()
		{
			// Nothing moves when the first toolbar would start at or below the bottom edge, when
			// the toolbar width leaves no room, or when there are no toolbars; e.g. Height 567
			// with DistanceTop 600 skips layout.
			if (this.Height - _distanceTop > 0 && this.Width - _toolbarWidth > 0 && _navigationToolbarList.Count > 0)
			{
				Point newLocation = new Point(0, _distanceTop);
				for (int i = 0; i < _navigationToolbarList.Count; i++)
				{
					// seteaza toolbarul
					if (newLocation.Y < this.Height)
					{
						// The handlers are detached before Location and Width are set so these
						// changes do not re-enter SetToolbars, then attached again below; removing
						// before adding leaves one subscription each.
						_navigationToolbarList[i].SizeChanged -= QuarorioNavigationBarControl_SizeChanged;
						_navigationToolbarList[i].LocationChanged -= QuarorioNavigationBarControl_LocationChanged;
						_navigationToolbarList[i].Location = new Point(0, newLocation.Y);
						_navigationToolbarList[i].Width = _toolbarWidth;
						_navigationToolbarList[i].Font = this.Font;
						SetToolbarButtonsEvent(_navigationToolbarList[i]);
						_navigationToolbarList[i].ControlAdded -= QuarorioNavigationBarControlChild_ControlChanged;
						_navigationToolbarList[i].ControlRemoved -= QuarorioNavigationBarControlChild_ControlChanged;
						_navigationToolbarList[i].ControlAdded += QuarorioNavigationBarControlChild_ControlChanged;
						_navigationToolbarList[i].ControlRemoved += QuarorioNavigationBarControlChild_ControlChanged;
						_navigationToolbarList[i].SizeChanged += QuarorioNavigationBarControl_SizeChanged;
						_navigationToolbarList[i].LocationChanged += QuarorioNavigationBarControl_LocationChanged;
					}
					// Y advances for every toolbar, even ones past the bottom; with top 10,
					// heights 40 and gap 5 the toolbars sit at 10, 55, 100.
					newLocation = new Point(0, newLocation.Y + _navigationToolbarList[i].Height + _distanceMiddle);

				}
			}
		}
		private void SetToolbarButtonsEvent(QuarorioNavigationToolbarControl toolbar)
		{
			for (int j = 0; j < toolbar.Controls.Count; j++)
			{
				QuarorioNavigationButtonControl curButton = toolbar.Controls[j] as QuarorioNavigationButtonControl;
				if (curButton != null)
				{
					// Removing before adding keeps a single handler on each button across repeated
					// layout passes.
					curButton.MouseDown -= QuarorioNavigationButtonControl_MouseDown;
					curButton.MouseDown += QuarorioNavigationButtonControl_MouseDown;
				}
			}
		}
		private void SetActiveState(QuarorioNavigationButtonControl activeButton)
		{
			for (int i = 0; i < _navigationToolbarList.Count; i++)
			{
				QuarorioNavigationToolbarControl curToolbar = _navigationToolbarList[i];
				bool temp = false;
				for (int j = 0; j < curToolbar.Controls.Count; j++)
				{
					QuarorioNavigationButtonControl curButton = curToolbar.Controls[j] as QuarorioNavigationButtonControl;
					if (curButton != null)
					{
						// A toolbar becomes active when any of its buttons is the pressed one, and
						// every other button is set inactive.
						temp = temp || curButton.Equals(activeButton);
						curButton.IsActive = curButton.Equals(activeButton);
					}
				}
				curToolbar.IsActive = temp;
			}
		}

		private void SetActiveContent(UserControl activeContent)
		{
			// The old content is removed only if it is still a child, since it may already have
			// been taken out elsewhere.
			if ((_currentButtonContent != null) && this.Controls.Contains(_currentButtonContent))
			{
				this.Controls.Remove(_currentButtonContent);
			}
			_currentButtonContent = activeContent;
			if (_currentButtonContent != null)
			{
				// Only the location is set, not the size. Passing the current content again
				// re-adds it at the new x.
				_currentButtonContent.Location = new Point(_toolbarWidth, 0);
				this.Controls.Add(_currentButtonContent);
			}
		}
		#endregion

		#region events
		private void QuarorioNavigationBarControl_Resize(object sender, EventArgs e)
		{
			SetToolbars();
			SetActiveContent(_currentButtonContent);
			this.Invalidate();
		}

		private void QuarorioNavigationButtonControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Only navigation buttons get this handler, attached in SetToolbarButtonsEvent.
			QuarorioNavigationButtonControl navButton = sender as QuarorioNavigationButtonControl;
			SetActiveState(navButton);
			SetActiveContent(navButton.Content);
			this.Invalidate();
		}

		private void QuarorioNavigationBarControl_ControlAdded(object sender, ControlEventArgs e)
		{
			QuarorioNavigationToolbarControl navToolbar = e.Control as QuarorioNavigationToolbarControl;
			if (navToolbar != null)
			{
				_navigationToolbarList.Add(navToolbar);
				SetToolbars();
			}
		}
		private void QuarorioNavigationBarControl_ControlRemoved(object sender, ControlEventArgs e)
		{
			QuarorioNavigationToolbarControl navToolbar = e.Control as QuarorioNavigationToolbarControl;
			if (navToolbar != null && _navigationToolbarList.Contains(navToolbar))
			{
				_navigationToolbarList.Remove(navToolbar);
				SetToolbars();
			}
		}

		private void QuarorioNavigationBarControl_LocationChanged(object sender, EventArgs e)
		{
			SetToolbars();
		}

		private void QuarorioNavigationBarControl_SizeChanged(object sender, EventArgs e)
		{
			SetToolbars();
		}

		private void QuarorioNavigationBarControlChild_ControlChanged(object sender, ControlEventArgs e)
		{
			// Layout runs again only when a button is added to or removed from a toolbar, so new
			// buttons get their MouseDown hook.
			if (e.Control is QuarorioNavigationButtonControl)
			{
				SetToolbars();
			}
		}
		#endregion

		#region designer
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.Name = "QuarorioNavigationBarControl";
			this.Size = new Size(799, 567);
			this.Resize += QuarorioNavigationBarControl_Resize;
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The explicit interface members pass straight through to the control's own bounds.
		/// </summary>
		int INavigationBarControl.Width
		{
			get { return this.Width; }
			set { this.Width = value; }
		}

		int INavigationBarControl.Height
		{
			get { return this.Height; }
			set { this.Height = value; }
		}

		int INavigationBarControl.Left
		{
			get { return this.Left; }
			set { this.Left = value; }
		}

		int INavigationBarControl.Top
		{
			get { return this.Top; }
			set { this.Top = value; }
		}
	}
}
