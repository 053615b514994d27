/*
 * Shows a TreeView as the drop-down of a ComboBox. The combo's own list box is hidden whenever it
 * asks for its colors, and a separate TreeView is placed under the combo and shown or hidden
 * through DroppedDownTreeView. Clicking the combo or pressing Alt+Up/Down toggles the tree.
 * Picking a node makes that node, wrapped in TreeNodeEx, the combo's only item, so its text
 * appears in the edit box. Node icons come from the image list and are swapped on expand and
 * collapse. Adding separators turns on owner drawing, which draws a line under chosen root nodes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using BasicTools.Logging;


namespace CPTools.Controls
{
	public class ComboBoxTreeView : ComboBox
	{
		#region Fields

		private const int ImageMargin = 3;
		private const int ImageWidth = 16;

		/// <summary>
		/// Positions of root nodes that get a separator line along their bottom edge;
		/// _treeView_DrawNode matches them against each root node's index.
		/// </summary>
		List<int> _separators = new List<int>();
		/// <summary>
		/// The tree is not a child of the combo. OnParentChanged gives it the combo's parent, or
		/// the grandparent when the parent is a TableLayoutPanel, so it can extend below the
		/// combo's bounds.
		/// </summary>
		private TreeView _treeView = new TreeView();

		private ComboBoxTreeViewMode _selectedItemDrawMode;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		#endregion

		#region O of Ñ


		public ComboBoxTreeView()
		{
			this.Resize += new EventHandler(ComboBoxTree_ComboBox_Resize);
			InitializeComponent();
			InitializeTreeView();
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComboBoxTreeView));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Collapsed.png");
			this.imageList.Images.SetKeyName(1, "Expanded.png");
			this.ResumeLayout(false);

		}
		#endregion

		#region P of Ñ

		/// <summary>
		/// Each mode sets color, font style and enabled state together. The two disabled modes also
		/// switch on the background painting done in WndProc. Assigning the current mode returns
		/// early, so no new Font is built.
		/// </summary>
		public ComboBoxTreeViewMode SelectedItemDrawMode
		{
			get { return _selectedItemDrawMode; }
			set
			{
				if (_selectedItemDrawMode == value)
					return;

				_selectedItemDrawMode = value;

				switch (value)
				{
					case (ComboBoxTreeViewMode.Default):
						_useBackColorForDisabledState = false;
						this.ForeColor = Color.Black;
						this.Enabled = true;
						this.Font = new Font(this.Font, FontStyle.Regular);
						break;
					case (ComboBoxTreeViewMode.RedText):
						_useBackColorForDisabledState = false;
						this.ForeColor = Color.Red;
						this.Enabled = true;
						this.Font = new Font(this.Font, FontStyle.Regular);
						break;
					case (ComboBoxTreeViewMode.DisabledText):
						_useBackColorForDisabledState = true;
						this.ForeColor = Color.Black;
						this.Enabled = false;
						this.Font = new Font(this.Font, FontStyle.Regular);
						break;
					case (ComboBoxTreeViewMode.DisabledTextItalic):
						_useBackColorForDisabledState = true;
						this.ForeColor = Color.Black;
						this.BackColor = Color.FromArgb(240, 240, 240);
						this.Enabled = false;
						this.Font = new Font(this.Font, FontStyle.Italic);
						break;
				}
			}
		}
		
		public TreeView TreeView
		{
			get { return _treeView; }
		}

		/// <summary>
		/// The getter unwraps the TreeNodeEx item and returns null when nothing is selected.
		/// </summary>
		public new TreeNode SelectedItem
		{
			get
			{
				TreeNodeEx TreeNode = (TreeNodeEx)base.SelectedItem;

				if (TreeNode == null)
					return null;

				return TreeNode.TreeNode;
			}

			set
			{
				if (value == null)
				{ //value is null
					this.Items.Clear();
					this._treeView.SelectedNode = null;
				}
				else
				{ // value is not null

					// In the disabled modes only the edit text is written; the item list and the
					// tree selection keep their old values.
					if (_selectedItemDrawMode == ComboBoxTreeViewMode.DisabledText || _selectedItemDrawMode == ComboBoxTreeViewMode.DisabledTextItalic)
					{ // Hack with inherit from standard combobox
						this.Text = value.Text;
						this.SelectionLength = 0;    // no selection
						return;
					}
					

					
					// After a selection the combo holds exactly one item, the chosen node, at
					// index 0.
					this.Items.Clear();
					this.Items.Add(new TreeNodeEx(value));
					this.SelectedIndex = 0;
					this._treeView.SelectedNode = value;
				}
			}
		}
		

		/// <summary>Is the drop-down open or closed?</summary>
		public bool DroppedDownTreeView
		{
			get
			{
				return _treeView.Visible;
			}
			set
			{
				// Show, Focus and Hide raise events of their own. The flag turns any nested call
				// made during them into a no-op.
				if (_isDroppingDown)
				{
					return;
				}

				_isDroppingDown = true;
				
				if (value)
				{							
					if (!_treeView.Visible)
					{
						_treeView.BringToFront();
						_treeView.Show();
						_treeView.Focus();
					}
				}
				else
				{						
					if (_treeView.Visible)
					{
						_treeView.Hide();
					}
				}

				_isDroppingDown = false;
			}
		}

		public List<int> Separators { get { return _separators; } }

		/// <summary>
		/// Write-only: true widens the tree to the combo's width, and false does nothing.
		/// </summary>
		public bool TreeViewFilled
		{
			set
			{
				if (value)
				{
					_treeView.Width = this.Width;
				}
			}
		}
		#endregion

		#region M of Ñ
		/// <summary>
		/// Any separator switches the tree to OwnerDrawText so _treeView_DrawNode runs. Duplicate
		/// indexes are accepted and draw one line.
		/// </summary>
		public void AddSeparator(int index)
		{
			if (_separators == null)
				_separators = new List<int>();

			_separators.Add(index);
			_treeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
		}
		
		public void ClearSeparators()
		{
			_separators.Clear();
			if (_treeView != null)
			{
				_treeView.DrawMode = TreeViewDrawMode.Normal;
			}
		}

		/// <summary>
		/// SetImage is rerun over every root so icons match the current children; a node that gains
		/// its first child gets the collapsed icon.
		/// </summary>
		public void AddNodeToTreeViewRoot(TreeNode child)
		{	
			this.SuspendLayout();	

			_treeView.Nodes.Add(child);
			foreach (TreeNode nod in _treeView.Nodes)
			{
				SetImage(nod);
			}			
			
			this.ResumeLayout();	
		}

		public void AddNodesToTreeViewRoot(ICollection<TreeNode> childs)
		{	
			this.SuspendLayout();

			foreach (TreeNode child in childs)
			{
				_treeView.Nodes.Add(child);
				foreach (TreeNode nod in _treeView.Nodes)
				{
					SetImage(nod);
				}
			}

			this.ResumeLayout();
		}
		
		/// <summary>
		/// parentNode must not be null. Refreshing the whole tree turns the parent's leaf icon into
		/// the collapsed icon.
		/// </summary>
		public void AddNodeToTreeView(TreeNode parentNode, TreeNode child)
		{	
			this.SuspendLayout();	

			parentNode.Nodes.Add(child);
			foreach (TreeNode nod in _treeView.Nodes)
			{
				SetImage(nod);
			}			
			
			this.ResumeLayout();	
		}

		public void ClearAllItems()
		{
			Items.Clear();
			_treeView.Nodes.Clear();
		}  
		#endregion

		#region Helper methods for TreeViewColor
		[DllImport("gdi32.dll")]
		internal static extern IntPtr CreateSolidBrush(int color);

		[DllImport("gdi32.dll")]
		internal static extern int SetBkColor(IntPtr hdc, int color);

		[DllImport("gdi32.dll")]
		internal static extern bool DeleteObject(IntPtr hObject);

		[DllImport("user32", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
		private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
		private const int SW_HIDE = 0;
		private const int WM_CTLCOLORLISTBOX = 0x0134;
		private const int WM_SIZE = 0x0005;
		#endregion

		#region W of Ñ
		protected override void WndProc(ref Message m)
		{
			try
			{
				// Hide the listbox of the combobox
				if (m.Msg == WM_CTLCOLORLISTBOX)
				{
					// For WM_CTLCOLORLISTBOX the LParam is the combo's list box handle, so the
					// native list is hidden each time it would be painted.
					ShowWindow(m.LParam, SW_HIDE);
				}
				// On WM_SIZE an editable combo has its text selection cleared, so resizing leaves
				// the text unhighlighted.
				if (this.DropDownStyle == ComboBoxStyle.DropDown &&
					m.Msg == WM_SIZE)
				{
					//select nothing
					this.Select(0, 0);
				}

				base.WndProc(ref m);

				// Runs after base.WndProc so the DC background color and the returned brush
				// replace what the default handler chose. This makes the disabled edit area use
				// BackColor.
				if (_useBackColorForDisabledState && m.Msg == 0x0138 /* WM_CTLCOLORSTATIC */)
				{
					int brushColor = ColorTranslator.ToWin32(this.BackColor);
					SetBkColor(m.WParam, brushColor);
					// The brush is cached and recreated only when BackColor changes; the old
					// handle is deleted first.
					if (_disabledBrush == IntPtr.Zero || _disabledBrushColor != brushColor)
					{
						if (_disabledBrush != IntPtr.Zero)
							DeleteObject(_disabledBrush);
						_disabledBrush = CreateSolidBrush(brushColor);
						_disabledBrushColor = brushColor;
					}
					m.Result = _disabledBrush;
				}
			}
			catch (Exception exception)
			{
				// Exceptions are logged and not rethrown. If one occurs before base.WndProc, the
				// message never reaches the default handler.
				Logging.LogException(exception);
			}
		}
		#endregion

		#region D of Ñ
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			// The GDI brush is unmanaged, so it is freed whether or not disposing is true.
			if (_disabledBrush != IntPtr.Zero)
			{
				DeleteObject(_disabledBrush);
				_disabledBrush = IntPtr.Zero;
			}
			base.Dispose(disposing);
		}
		#endregion

		#region E
		/// <summary>
		/// Places the tree just under the combo in the tree's parent coordinates. Example: a panel
		/// at (10,50) and a combo at (5,4) with height 21 give a tree at (15,75).
		/// </summary>
		private void ComboBoxTree_ComboBox_Resize(object sender, EventArgs e)
		{
			_treeView.Left = this.Left + _offsetX;
			_treeView.Top = this.Top + this.Height + _offsetY;
			_treeView.Width = this.Width;
		}
		#endregion

		#region P

		#region P of Ñ
		int _offsetX = 0;
		int _offsetY = 0;
		#endregion

		/// <summary>
		/// The -= before each += keeps one handler per event when the same parent is assigned
		/// again.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			if (this.Parent is TableLayoutPanel)
			{
				_offsetX = this.Parent.Location.X;
				_offsetY = this.Parent.Location.Y;
				_treeView.Parent = this.Parent.Parent;

				this.Parent.LocationChanged -= new System.EventHandler(Parent_LocationChanged);
				this.Parent.LocationChanged += new System.EventHandler(Parent_LocationChanged);

				this.Parent.ParentChanged -= new System.EventHandler(Parent_ParentChanged);
				this.Parent.ParentChanged += new System.EventHandler(Parent_ParentChanged);
			}
			else
			{
				_treeView.Parent = this.Parent;
			}

			if (this.Parent != null)
			{
				this.Parent.Click -= new EventHandler(Parent_Click);
				this.Parent.Click += new EventHandler(Parent_Click);
			}
		}

		private void Parent_LocationChanged(object sender, System.EventArgs e)
		{
			_offsetX = this.Parent.Location.X;
			_offsetY = this.Parent.Location.Y;
		}

		private void Parent_ParentChanged(object sender, System.EventArgs e)
		{
			_treeView.Parent = this.Parent.Parent;
		}

		/// <summary>
		/// A click on the parent's empty area closes both the tree and the native drop-down.
		/// </summary>
		private void Parent_Click(object sender, System.EventArgs e)
		{
			if (DroppedDownTreeView)
			{
				DroppedDownTreeView = false;
				DroppedDown = false;
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				if (e.Modifiers == Keys.Alt)
				{
					e.Handled = true;
					DroppedDownTreeView = true;
				}
			}
		}

		/// <summary>
		/// Toggles the tree. On close, DroppedDown is also cleared so the native list stays shut.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);

			if (DroppedDownTreeView)
			{
				DroppedDownTreeView = false;
				DroppedDown = false;
			}
			else
			{
				DroppedDownTreeView = true;
			}
		}


		/// <summary>
		/// Enter and Escape close the tree without changing the selection.
		/// </summary>
		private void TreeView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == Convert.ToChar(Keys.Enter) || e.KeyChar == Convert.ToChar(Keys.Escape))
			{
				e.Handled = true;
				this.DroppedDownTreeView = false;
			}
		}

		private void TreeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				if (e.Modifiers == Keys.Alt)
				{
					e.Handled = true;
					DroppedDownTreeView = false;
				}
			}

			// Space expands or collapses the selected node, standing in for the hidden plus/minus
			// glyphs.
			if (e.KeyCode == Keys.Space && _treeView.SelectedNode != null)
			{
				if (_treeView.SelectedNode.IsExpanded)
				{
					_treeView.SelectedNode.Collapse();
				}
				else
				{
					_treeView.SelectedNode.Expand();
				}
			}
		}

		private void TreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			//Get level of the node
			int level = 0;
			TreeNode node = e.Node.Parent;
			bool isNodeText = false;
			while (node != null)
			{
				level++;
				node = node.Parent;
			}
			// Each level's indent plus an icon, then a margin. A root gives 1*(16+3)+3 = 22 and
			// its child 2*19+3 = 41; a click at or right of this x counts as a click on the text.
			int offSet = (level + 1) * (ImageWidth + ImageMargin) + ImageMargin;
			//Check if the mose is above the image or the text
			if (e.X >= offSet)
				isNodeText = true;

			// Every click toggles expansion, even one that also selects the node.
			if (e.Node.IsExpanded)
				e.Node.Collapse();
			else
				e.Node.Expand();

			//Select the node only if the user clic on an item without children or clicks the text
			if ((e.Node.Nodes.Count == 0) | isNodeText)
			{
				// While the tree is open, a parent whose Tag is Guid.Empty only expands or
				// collapses and is never selected.
				if (DroppedDownTreeView && e.Node.Tag is Guid && (Guid)e.Node.Tag == Guid.Empty && e.Node.Nodes.Count > 0)
					return;
				SelectedItem = e.Node;
				DroppedDownTreeView = false;
			}
		}

		/// <summary>
		/// Indexes 0 and 1 are the collapsed and expanded icons; nodes without children keep their
		/// icon.
		/// </summary>
		private void TreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Nodes.Count > 0)
			{
				e.Node.ImageIndex = 0;
				e.Node.SelectedImageIndex = 0;
			}
		}

		private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			if (e.Node.Nodes.Count > 0)
			{
				e.Node.ImageIndex = 1;
				e.Node.SelectedImageIndex = 1;
			}
		}
		#endregion

		#region M

		/// <summary>
		/// Children are handled first. Nodes with children get the collapsed icon and leaves get
		/// index 2.
		/// </summary>
		private void SetImage(TreeNode node)
		{
			foreach (TreeNode child in node.Nodes)
			{
				SetImage(child);
			}

			if (node.Nodes.Count > 0)
			{
				node.ImageIndex = 0;
				node.SelectedImageIndex = 0;
			}
			else
			{
				node.ImageIndex = 2;
				node.SelectedImageIndex = 2;
			}
		}

		private bool _useBackColorForDisabledState;
		private bool _isDroppingDown;
		private IntPtr _disabledBrush = IntPtr.Zero;
		private int _disabledBrushColor;

		private void InitializeTreeView()
		{
			_treeView.Visible = false;
			_treeView.Height = 190;
			_treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_treeView.TabIndex = this.TabIndex;
			_treeView.TabStop = false;
			_treeView.HideSelection = false;
			// Plus/minus glyphs and lines are off because the icons show the expanded state
			// instead.
			_treeView.ShowPlusMinus = false;
			_treeView.ShowLines = false;
			_treeView.ImageList = imageList;

			_treeView.DrawNode += new DrawTreeNodeEventHandler(_treeView_DrawNode);
			_treeView.KeyPress += new KeyPressEventHandler(TreeView_KeyPress);
			_treeView.KeyDown += new KeyEventHandler(TreeView_KeyDown);

			_treeView.BeforeExpand += new TreeViewCancelEventHandler(TreeView_BeforeExpand);
			_treeView.BeforeCollapse += new TreeViewCancelEventHandler(TreeView_BeforeCollapse);
			_treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(TreeView_NodeMouseClick);
		}

		private void _treeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
		{
			// Child nodes whose bounds start at y 0 are skipped.
			if (e.Node.Parent != null)
			{
				if (e.Bounds.Y == 0)
				{
					return;
				}
			}
			e.Graphics.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			Int32 rootNodeIndex = 0;
			_treeView.SelectedNode = null;

			// Finds e.Node's position among root nodes. For a child node no root matches, and the
			// index ends at the root count.
			foreach (TreeNode node in this._treeView.Nodes)
			{
				if (node == e.Node)
				{
					break;
				}
				else
				{
					rootNodeIndex++;
				}
			}
			Boolean drawSeparator = false;

			if (_separators != null && _separators.Count > 0)
			{
				if (_separators.Contains(rootNodeIndex))
					drawSeparator = true;
			}

			// Text is drawn at a fixed x of 22 (16 + 2*3) for every level.
			e.Graphics.DrawString(e.Node.Text, _treeView.Font, new SolidBrush(Color.Black), (float)(ImageWidth + 2 * ImageMargin), (float)e.Bounds.Y);

			if (drawSeparator)
			{
				// The separator is a gray line on the bottom pixel row of the node, across the
				// full tree width.
				e.Graphics.DrawLine(new Pen(new SolidBrush(Color.FromArgb(100, 100, 100)), 1), new Point(0, e.Bounds.Y + e.Bounds.Height - 1), new Point(_treeView.Width, e.Bounds.Y + e.Bounds.Height - 1));
			}
		}
		#endregion

		#region Nested Types

		/// <summary>
		/// Wraps a TreeNode so the ComboBox shows the node's text through ToString.
		/// </summary>
		private class TreeNodeEx
		{
			public TreeNode TreeNode;

			public TreeNodeEx(TreeNode Node)
			{
				TreeNode = Node;
			}

			public override string ToString()
			{
				return TreeNode.Text;
			}
		}

		#endregion
	}
}
