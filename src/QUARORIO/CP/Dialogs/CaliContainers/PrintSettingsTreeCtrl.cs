/*
 * A WinForms user control that shows the bindings of a calibration container as a three-level tree
 * of printer type, paper type and binding, and edits the selected branch through a printer combo,
 * a medium combo and a hardware property editor. Init must run once before anything else, because
 * it stores the controller, the container and the pools and then builds the tree. Each edit
 * changes the shared CaliContainer first. The tree is then rebuilt from the container's Bindings,
 * changed nodes get a "* " prefix, duplicate bindings get their own image, and ParamsChanged is
 * raised. Combo and editor handlers are detached whenever the code sets their values itself, so
 * these refreshes do not start another edit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Controller;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;

using CommonStrings = QUARORIO.CPTools.Controls.Properties.Resources;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.Tools.XML;
using System.Linq;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
	public class PrintSettingsTreeCtrl : UserControl
	{
		private ICaliContainerDialog _controller;
		private CaliContainer _caliContainer;
		private ICPSystem _cpSystem;
		/// <summary>
		/// Maps printer type display names to type IDs. Entries are added in RefreshPrintersCombo
		/// and removed only by Clean, and every cbPrinter item name is added here first, so the
		/// handlers can look them up.
		/// </summary>
		private Dictionary<string, Guid> _printers;
		/// <summary>
		/// Maps paper display names to paper type IDs for every printer listed so far. If one name
		/// comes with two IDs, the first ID is kept.
		/// </summary>
		private Dictionary<string, Guid> _papers;
		private Font _oldFont;
		/// <summary>
		/// Point size used for both node fonts that Init creates.
		/// </summary>
		private float _size = 8f;
		/// <summary>
		/// IDs of bindings that CheckForDuplicateBindings found equal to another binding.
		/// IsMasterBindingSelected treats them as master.
		/// </summary>
		private List<Guid> _duplicateBindings;

		// image indexes for different node types.
		private const int DEFAULT_BINDING_IMAGE_INDEX = 0;
		/// <summary>
		/// Indexes 0 to 3 follow the order in which InitImages adds the images.
		/// </summary>
		private const int DUPLICATE_IMAGE_INDEX = 1;
		private const int INVALIDATE_IMAGE_INDEX = 2;
		private const int UNDEFINED_IMAGE_INDEX = 3;
		private const int NO_IMAGE_INDEX = 99;		// when an empty image is needed

		/// <summary>
		/// Prefix of node texts that mark changes which are not saved yet.
		/// </summary>
		private readonly string NewBindingMarkerStart = string.Format(NewBindingMarker, String.Empty);
		/// <summary>
		/// Format for the text of unsaved nodes: "Glossy" becomes "* Glossy".
		/// </summary>
		private const string NewBindingMarker = "* {0}";
		private Font _normalFont = null;
		private Font _boldFont = null;

		/// <summary>
		/// Preselection taken from the controller in Init. SetPreselectedPrinterTypeAndPaperType
		/// acts only when both this ID and _printerTypeID are non-empty.
		/// </summary>
		private Guid _paperTypeID = Guid.Empty;
		private Guid _printerTypeID = Guid.Empty;

		private IContainer components;
		private SplitContainer scMain;
		private TreeView tvPrintSettings;
		private TableLayoutPanel tlpPrintSettings;
		private Label lblPrinter;
		private Label lblMedium;
		private Label lblPrinterSettings;
		private ComboBox cbPrinter;
		private ComboBox cbMedium;
		private QUARORIO.Controls.PropertyControls.PropertyEditor peHardwareSettings;
		private ToolTip ttPrintSettingsTreeView;

		/// <summary>
		/// Raised after any edit to a binding's printer, paper or hardware settings, with the
		/// sender of the triggering control event.
		/// </summary>
		public event EventHandler ParamsChanged;
		public event EventHandler SelectedNodeChanged;

		public PrintSettingsTreeCtrl()
		{
			InitializeComponent();
			peHardwareSettings.DescriptionSplitterPosition = peHardwareSettings.Size.Height;
		}
		
		/// <summary>
		/// The order matters. The printer list and dictionaries are filled before the preselected
		/// binding is added. The tree is built after that binding is in the container, so the
		/// binding shows up. Fonts are set last, because SetFonts walks the nodes that SetTree
		/// created.
		/// </summary>
		public void Init(ICaliContainerDialog controller)
		{
			scMain.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ControlBack);
			scMain.ForeColor = scMain.BackColor;
			peHardwareSettings.AlternatingRowBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ControlMouseOver);
			peHardwareSettings.CategoryBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ControlBack);
			peHardwareSettings.PropertyDescriptionBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(CPTypes.ProductInfo.ProductColors.ControlMouseOver);
		
			_duplicateBindings = new List<Guid>();
			_controller = controller;
			_oldFont = tvPrintSettings.Font;
			_cpSystem = controller.CPSystem;
			_caliContainer = controller.Container;
			_printerTypeID = controller.PrinterTypeID;
			_paperTypeID = controller.PaperTypeID;

			_normalFont = new Font(_oldFont.FontFamily, _size, FontStyle.Regular, GraphicsUnit.Point);
			_boldFont = new Font(_oldFont.FontFamily, _size, FontStyle.Bold, GraphicsUnit.Point);
		
			// At client access level the combos and the property editor stay visible but are
			// disabled.
			bool clientUser = _controller.DialogAccessLvl == DialogAccessLevel.Client;
			peHardwareSettings.FixedDescriptionText = QUARORIO.Localized.Resources.Properties.Resources.PropertyEditor_DescriptionText;
			peHardwareSettings.ShowDescription = true;

			// All right-side controls start hidden. EnableDisableRightSide shows them by level
			// once AfterSelect fires.
			lblPrinter.Visible = false;
			cbPrinter.Visible = false;
			lblMedium.Visible = false;
			cbMedium.Visible = false;
			lblPrinterSettings.Visible = false;
			peHardwareSettings.Visible = false;

			cbPrinter.Enabled = !clientUser;
			cbMedium.Enabled = !clientUser;
			peHardwareSettings.Enabled = !clientUser;

			_printers = new Dictionary<string, Guid>();
			_papers = new Dictionary<string, Guid>();

			RefreshPrintersCombo();

			RefreshPropertyGrids(GetSelectedBinding());

			InitImages();
			SetPreselectedPrinterTypeAndPaperType();
			SetTree();
			SetFonts();

		}

		/// <summary>
		/// Images are added in the order that the index constants expect. The string keys are not
		/// read anywhere else.
		/// </summary>
		private void InitImages()
		{
			ImageList il = new ImageList();
			il.Images.Add("binding", Resources.tree_16x16px_ready_ok);
			il.Images.Add("duplicate", Resources.tree_16x16px_duplicate);
			il.Images.Add("invalidate", Resources.tree_16x16px_invalidated);
			il.Images.Add("undefined", Resources.tree_16x16px_undefined);

			tvPrintSettings.ImageList = il;
		}

		/// <summary>
		/// True only on binding-level nodes, because SetTree leaves the Tag of printer and paper
		/// nodes null.
		/// </summary>
		public bool IsBindingSelected
		{
			get
			{
				if (GetSelectedBinding() != null)
					return true;
				else
					return false;
			}
		}

		/// <summary>
		/// Requires a selected node. A node whose text is empty or Undefined, even with the "* "
		/// prefix, counts as master. So does a binding recorded in _duplicateBindings. Any other
		/// binding node reports its own IsMaster, and any other printer or paper node reports
		/// false.
		/// </summary>
		public bool IsMasterBindingSelected
		{
			get
			{
				if (IsNullOrEmptyOrUndefined(tvPrintSettings.SelectedNode.Text))
					return true;
				else
				{
					CaliContainer.Binding binding = GetSelectedBinding();
					if (binding != null)
					{
						if (_duplicateBindings.Contains(binding.ID))
							return true;
						else
							return binding.IsMaster;
					}
					else
						return false;
				}
			}
		}

		public bool IsNodeSelected
		{
			get
			{
				if (tvPrintSettings.SelectedNode == null)
					return false;
				else
					return true;
			}
		}

		/// <summary>
		/// Adds a new master binding for the preselected printer and paper, with empty hardware and
		/// settings. It then derives the settings from the printer's caliset binding with the
		/// preselected paper and generates the binding's name. Setting cbPrinter.SelectedItem here
		/// fires cbPrinter_SelectedIndexChanged, which returns early because the tree has no
		/// selected node yet.
		/// </summary>
		private void SetPreselectedPrinterTypeAndPaperType()
		{
			if (_printerTypeID != Guid.Empty && _paperTypeID != Guid.Empty)
			{
				CaliContainer.Binding binding = new CaliContainer.Binding(_printerTypeID, _paperTypeID, "", "", true);
				_caliContainer.AddBinding(binding);
				cbMedium.Visible = true;
				cbPrinter.Visible = true;

				PrinterCalisetBinding pcb = binding.GetPrinterCalisetBinding(_cpSystem.SystemPools.PrinterTypePool);
				pcb.Media.PaperType = _paperTypeID;
				PrinterUtil.ApplyPrinterCalisetBindingToBinding(pcb, ref binding);
				binding.Name = binding.GenerateCaliBindingName(_cpSystem.SystemPools.PrinterTypePool);

				string paperName = _cpSystem.SystemPools.PaperPool.GetPaperTypeName(_paperTypeID);
				string printerName = _cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(_printerTypeID);
				
				if(!string.IsNullOrEmpty(printerName))
				{
					if(this._printers.ContainsKey(printerName))
						this.cbPrinter.SelectedItem = printerName;
				}
				if (!string.IsNullOrEmpty(paperName))
				{
					if (this._papers.ContainsKey(paperName))
						this.cbMedium.SelectedItem = paperName;
				}
				
			}
		}

		/// <summary>
		/// Rebuilds the whole tree from _caliContainer.Bindings. It first remembers the selected
		/// binding and the level of the selected node, so the same item can be selected again after
		/// the rebuild. Printer nodes are grouped by display name, and paper nodes by display name
		/// within their printer. For example, two bindings for printer "P1" with papers "A" and "B"
		/// give one "P1" node with two paper children, each holding one binding node.
		/// </summary>
		private void SetTree()
		{
			CaliContainer.Binding selectedBinding = null;
			SelectedNodeType selectedNodeType = SelectedNodeType.None;
			if (tvPrintSettings.SelectedNode != null)
			{
				switch (tvPrintSettings.SelectedNode.Level)
				{
					case 0:
						selectedNodeType = SelectedNodeType.Printer;
						// A selected printer or paper node is remembered through its first binding
						// below it. This assumes every such node has children, which holds for the
						// nodes SetTree itself creates.
						selectedBinding = tvPrintSettings.SelectedNode.Nodes[0].Nodes[0].Tag as CaliContainer.Binding;
						break;
					case 1:
						selectedNodeType = SelectedNodeType.Paper;
						selectedBinding = tvPrintSettings.SelectedNode.Nodes[0].Tag as CaliContainer.Binding;
						break;
					case 2:
						selectedNodeType = SelectedNodeType.Binding;
						selectedBinding = tvPrintSettings.SelectedNode.Tag as CaliContainer.Binding;
						break;
				}
			}

			tvPrintSettings.Nodes.Clear();

			Dictionary<string, TreeNode> printerNodes = new Dictionary<string, TreeNode>();

			Guid[] printerTypeIDs = new Guid[0];
			Guid[] paperTypeIDs = new Guid[0];
			// With deactivated items shown, all printer types and all papers are allowed.
			// Otherwise only activated ones are allowed, and the imposition proofer printer type
			// is left out.
			if (_controller.IsShowDeactivated)
			{
				printerTypeIDs = _cpSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.NoFilter, false).Values.ToArray();

				paperTypeIDs = _cpSystem.SystemPools.PaperPool.GetPaperTypesArray()
					.Select(paper => paper.ID).ToArray();
			}
			else
			{
				printerTypeIDs = _cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.ExcludeImpositionProofer);

				paperTypeIDs = _cpSystem.SystemPools.PaperPool.GetAllActivatedPaperIDs()
					.ToArray();
			}

			TreeNode foundNode = null;
			for (int i = 0; i < _caliContainer.Bindings.Length; i++)
			{
				bool isCurrentBinding = false;

				if (selectedBinding != null && selectedBinding.ID == _caliContainer.Bindings[i].ID)
				{
					isCurrentBinding = true;
				}

				// A binding whose printer or paper type is not allowed gets no node, but it stays
				// in the container. A binding without a paper type is always shown when its
				// printer type is allowed.
				if (printerTypeIDs.Contains(_caliContainer.Bindings[i].PrinterType)
					&& (paperTypeIDs.Contains(_caliContainer.Bindings[i].PaperType) || _caliContainer.Bindings[i].PaperType.Equals(Guid.Empty)))
				{
					TreeNode printerNode;

					string printerName = GetPrinterTypeName(_caliContainer.Bindings[i].PrinterType);
					if (string.IsNullOrEmpty(printerName))
						printerName = QUARORIO.CPTools.Controls.Properties.Resources.Undefined;
					// Two type IDs with the same display name share one printer node.
					if (!printerNodes.TryGetValue(printerName, out printerNode))
					{
						printerNode = tvPrintSettings.Nodes.Add("printer", printerName, NO_IMAGE_INDEX, NO_IMAGE_INDEX);
						printerNodes.Add(printerName, printerNode);
					}
					if (isCurrentBinding && selectedNodeType == SelectedNodeType.Printer)
						foundNode = printerNode;
					printerNode.Tag = null;

					TreeNode paperNode = null;
					string paperName = GetPaperTypeName(_caliContainer.Bindings[i].PaperType);
					if (string.IsNullOrEmpty(paperName))
						paperName = QUARORIO.CPTools.Controls.Properties.Resources.Undefined;
					
					foreach (TreeNode node in printerNode.Nodes)
					{
						if (node.Text == paperName)
						{
							paperNode = node;
							break;
						}
					}
					if (paperNode == null)
						paperNode = printerNode.Nodes.Add("paper", paperName, NO_IMAGE_INDEX, NO_IMAGE_INDEX);
					if (isCurrentBinding && selectedNodeType == SelectedNodeType.Paper)
						foundNode = paperNode;
					paperNode.Tag = null;

					string bindingName = _caliContainer.Bindings[i].Name;
					if (string.IsNullOrEmpty(_caliContainer.Bindings[i].Name))
						bindingName = QUARORIO.CPTools.Controls.Properties.Resources.Undefined;
					if (bindingName.StartsWith(NewBindingMarkerStart))
						bindingName = string.Format(NewBindingMarker, _caliContainer.Bindings[i].Name);

					TreeNode bindingNode = paperNode.Nodes.Add("binding", bindingName, DEFAULT_BINDING_IMAGE_INDEX, DEFAULT_BINDING_IMAGE_INDEX);
					if (isCurrentBinding && selectedNodeType == SelectedNodeType.Binding)
						foundNode = bindingNode;
					// The Tag links each binding node to the container's Binding object. Every
					// lookup in this control goes from node to binding through this Tag.
					bindingNode.Tag = _caliContainer.Bindings[i];
					
					printerNode.ExpandAll();
					UpdateNodeImage(bindingNode, _caliContainer.Bindings[i]);
				}
			}

			// Sort orders the nodes at each level alphabetically by text. It runs before the
			// selection is restored, so the selected node is the one that appears after sorting.
			tvPrintSettings.Sort();
			// Setting SelectedNode fires tvPrintSettings_AfterSelect, which refreshes the
			// right-hand controls for the new selection.
			if (tvPrintSettings.Nodes.Count > 0)
			{
				if (foundNode != null)
					tvPrintSettings.SelectedNode = foundNode;
				else
					tvPrintSettings.SelectedNode = tvPrintSettings.Nodes[0];
			}
		}

		/// <summary>
		/// Sets the specific font for the tree nodes.
		/// Master binding gets different font shom non-master bindings.
		/// </summary>
		private void SetFonts()
		{
			// Shows the wait cursor while walking the tree and restores the previous cursor
			// afterwards.
			Cursor curr = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			foreach (TreeNode printerNode in tvPrintSettings.Nodes)
			{
				printerNode.NodeFont = _normalFont;

				foreach (TreeNode paperNode in printerNode.Nodes)
				{
					paperNode.NodeFont = _normalFont;

					foreach (TreeNode bindingNode in paperNode.Nodes)
					{
						// set font to normal by default
						bindingNode.NodeFont = _normalFont;

						CaliContainer.Binding binding = bindingNode.Tag as CaliContainer.Binding;
						// if the node is a master binging, set it to a bold font and append an empty string.
						// without this empty string, the tree view is not refreshing immediately.
						if (binding != null && binding.IsMaster && !bindingNode.Text.Contains(QUARORIO.CPTools.Controls.Properties.Resources.Undefined))
						{
							bindingNode.NodeFont = _boldFont;
							bindingNode.Text += String.Empty;
						}
					}
				}
			}
			Cursor.Current = curr;
		}

		private string GetPrinterTypeName(Guid printerTypeId)
		{
			return this._cpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(printerTypeId);
		}

		private string GetPaperTypeName(Guid paperTypeId)
		{
			return this._cpSystem.SystemPools.PaperPool.GetPaperTypeName(paperTypeId);
		}

		/// <summary>
		/// Based on the node level the controls on the right hand side
		/// are shown and hidden.
		/// </summary>
		private void EnableDisableRightSide(int level)
		{
			// Each level shows one more group of controls than the level above it, and -1 hides
			// all of them. Any other level leaves the visibility as it was.
			switch (level)
			{
				case 0:	// printer node
					this.lblPrinter.Visible = true;
					this.cbPrinter.Visible = true;
					this.lblMedium.Visible = false;
					this.cbMedium.Visible = false;
					this.lblPrinterSettings.Visible = false;
					this.peHardwareSettings.Visible = false;
					break;

				case 1:	// medium node
					this.lblPrinter.Visible = true;
					this.cbPrinter.Visible = true;
					this.lblMedium.Visible = true;
					this.cbMedium.Visible = true;
					this.lblPrinterSettings.Visible = false;
					this.peHardwareSettings.Visible = false;
					break;

				case 2:	// workflow node
					this.lblPrinter.Visible = true;
					this.cbPrinter.Visible = true;
					this.lblMedium.Visible = true;
					this.cbMedium.Visible = true;
					this.lblPrinterSettings.Visible = true;
					this.peHardwareSettings.Visible = true;
					break;
				case -1:	// no selection node
					this.lblPrinter.Visible = false;
					this.cbPrinter.Visible = false;
					this.lblMedium.Visible = false;
					this.cbMedium.Visible = false;
					this.lblPrinterSettings.Visible = false;
					this.peHardwareSettings.Visible = false;
					break;
			}
		}

		/// <summary>
		/// Reload the combobox items filling the Printer-pool with available printers.
		/// </summary>
		private void RefreshPrintersCombo()
		{
			// The handler is detached so that clearing and refilling the items cannot run the
			// printer-change logic on the bindings.
			this.cbPrinter.SelectedIndexChanged -= this.cbPrinter_SelectedIndexChanged;
			this.cbPrinter.Items.Clear();

			KeyValuePair<string, Guid>[] printerTypes = null;
			if (_controller.IsShowDeactivated)
			{
				printerTypes = this._cpSystem.SystemPools.PrinterTypePool.GetFilteredPrinterTypeIds(PrinterTypeFilter.NoFilter, false).ToArray();
			}
			else
				printerTypes = this._cpSystem.SystemPools.PrinterPool.GetAllActivatedPrinterTypes(PrinterTypeFilter.NoFilter);

			if (printerTypes != null)
			{
				// Each listed name is added to _printers before it becomes a combo item, which is
				// what cbPrinter_SelectedIndexChanged depends on when it looks names up.
				foreach (KeyValuePair<string, Guid> printerType in printerTypes)
				{
					//never show impositionProofer for selecting
					if (printerType.Value != QUARORIO.CPTypes.Interfaces.ImpositionProofer.ImpositionProoferConstants.ImpositionProoferTypeId)
					{
						if (!this._printers.ContainsKey(printerType.Key))
						{
							this._printers.Add(printerType.Key, printerType.Value);
						}
						this.cbPrinter.Items.Add(printerType.Key);
					}
				}

				// print settings
				RefreshPropertyGrids(GetSelectedBinding());

				// papers
				RefreshPapersCombo();
			}

			this.cbPrinter.SelectedIndexChanged += this.cbPrinter_SelectedIndexChanged;
		}


		/// <summary>
		/// Reload the medium combobox with the papers available for the selected printer,
		/// keeping the previously selected medium if it is still available.
		/// </summary>
		private void RefreshPapersCombo()
		{
			// Remembers the current medium by ID, refills the list for the selected printer, and
			// selects the same medium again if that ID is still in the list.
			this.cbMedium.SelectedIndexChanged -= this.cbMedium_SelectedIndexChanged;
			Guid mediumBeforeRefresh = Guid.Empty;
			if (this.cbMedium.SelectedItem != null)
			{
				// Every cbMedium item name was added to _papers before it became an item, so this
				// lookup finds it.
				mediumBeforeRefresh = this._papers[(string)cbMedium.SelectedItem];
			}

			this.cbMedium.SelectedItem = null;
			this.cbMedium.Items.Clear();

			string printerSelectedText = (string)this.cbPrinter.SelectedItem;
			// With no printer selected, or a name that is not in _printers, the medium list stays
			// empty.
			if (string.IsNullOrEmpty(printerSelectedText) || !this._printers.ContainsKey(printerSelectedText))
				return;

			QUARORIO.CPTypes.PaperSettings.PaperTypeClass[] papers = null;
			// Papers are filtered by the selected printer type. Whether deactivated papers are
			// included follows the controller's IsShowDeactivated, as in SetTree.
			if (_controller.IsShowDeactivated)
			{
				papers = this._cpSystem.SystemPools.PaperPool.GetAllPaperTypesArrayFilteredByPrinterType(this._printers[printerSelectedText]);
			}
			else
				papers = this._cpSystem.SystemPools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(this._printers[printerSelectedText]);
			if (papers != null)
			{
				foreach (QUARORIO.CPTypes.PaperSettings.PaperTypeClass paper in papers)
				{
					if (!this._papers.ContainsKey(paper.Name))
					{
						this._papers.Add(paper.Name, paper.ID);
					}
					this.cbMedium.Items.Add(paper.Name);

					if (mediumBeforeRefresh != Guid.Empty && mediumBeforeRefresh == paper.ID)
						this.cbMedium.SelectedItem = paper.Name;
				}
			}
			this.cbMedium.SelectedIndexChanged += this.cbMedium_SelectedIndexChanged;
		}

		/// <summary>
		/// Refresh all cali container pages and bindings.
		/// </summary>
		private void RefreshPropertyGrids(CaliContainer.Binding binding)
		{
			// Loads the binding's printer settings page into the property editor and stores the
			// page and its caliset binding in the editor's Tag for
			// HardwareSettingsPropertyValueChanged. It then copies the binding name into its tree
			// node and keeps the "* " prefix. The value-changed handler is detached during the
			// swap, so loading a page is not taken as a user edit.
			if (binding == null)
				return;

			peHardwareSettings.OnPropertyValueChanged -= HardwareSettingsPropertyValueChanged;

			PageBindingPair pageBindingPair;
			pageBindingPair = GetPage(binding);
			peHardwareSettings.Tag = pageBindingPair;
			// When the binding has no caliset binding, the editor is cleared and the node text is
			// left as it is.
			if (pageBindingPair != null)
				peHardwareSettings.PropertyObject = pageBindingPair.Page;
			else
			{
				peHardwareSettings.PropertyObject = null;
				peHardwareSettings.OnPropertyValueChanged += HardwareSettingsPropertyValueChanged;
				return;
			}
		      
			//change Node Name
			TreeNode node = GetNodeForBinding(binding);
			if (node != null)
			{
				string nodeText = string.Empty;
				if (node.Text.StartsWith(NewBindingMarkerStart))
					nodeText = string.Format(NewBindingMarker, binding.Name);
				else
					nodeText = binding.Name;
				// The node image is updated only when the text actually changed.
				if (node.Text != nodeText)
				{
					node.Text = nodeText;
					UpdateNodeImage(node, binding);
				}
			}

			peHardwareSettings.OnPropertyValueChanged += HardwareSettingsPropertyValueChanged;
		}

		private void UpdateNodeImage(TreeNode node, CaliContainer.Binding binding)
		{
			// A binding gets the normal image unless both the controller's current calibration
			// type and the binding's required type are known and they differ. In that case it gets
			// the invalidated image. If either value is null, the normal image is used.
			bool show0 = true;
			CaliType? type=null;
			if (binding != null)
			{
				type = binding.GetRequiredCalibrationType(_cpSystem.SystemPools.PrinterTypePool);
			}
			if(_controller.CurrentCaliType.HasValue && type.HasValue)
				show0 = _controller.CurrentCaliType.Value == type.Value;

			if (show0)
				SetImagesToNodes(node, DEFAULT_BINDING_IMAGE_INDEX);
			else
				SetImagesToNodes(node, INVALIDATE_IMAGE_INDEX);
		}

		private PageBindingPair GetPage(CaliContainer.Binding binding)
		{
			PrinterCalisetBinding pcBinding = binding.GetPrinterCalisetBinding(_controller.Pools.PrinterTypePool);
			if (pcBinding == null)
				return null;
			// At client access level the settings page is requested in its client form, matching
			// the disabled controls from Init.
			return new PageBindingPair(CPTypes.PropertyEditor.PrinterProperties.GetPrinterSettingsPage(pcBinding, _controller.DialogAccessLvl == DialogAccessLevel.Client), pcBinding);
		}

		private CaliContainer.Binding GetSelectedBinding()
		{
			// Only binding nodes carry a Binding in their Tag, so this returns null for printer
			// and paper nodes.
			if (tvPrintSettings.SelectedNode != null)
				return tvPrintSettings.SelectedNode.Tag as CaliContainer.Binding;
			return null;
		}

		//Refresh right hand side of dialog bound on the node which is marked
		private void RefreshRightSide(TreeNode currentNode)
		{
			TreeNode printerNode = null;
			TreeNode mediumNode = null;
			switch (currentNode.Level)
			{
				case 0:
					printerNode = currentNode;
					break;
				case 1:
					printerNode = currentNode.Parent;
					mediumNode = currentNode;
					break;
				case 2:
					printerNode = currentNode.Parent.Parent;
					mediumNode = currentNode.Parent;
					break;
			}
			if (!IsNullOrEmptyOrUndefined(printerNode.Text))
			{
				this.cbPrinter.SelectedIndexChanged -= this.cbPrinter_SelectedIndexChanged;
				cbPrinter.SelectedItem = RemoveStarAndHandleUndefined(printerNode.Text);
				this.cbPrinter.SelectedIndexChanged += this.cbPrinter_SelectedIndexChanged;

				RefreshPapersCombo();

				if (mediumNode != null)
				{
				this.cbMedium.SelectedIndexChanged -= this.cbMedium_SelectedIndexChanged;
					if (!IsNullOrEmptyOrUndefined(mediumNode.Text))
						cbMedium.SelectedItem = RemoveStarAndHandleUndefined(mediumNode.Text);
					else
					cbMedium.SelectedIndex = -1;
				this.cbMedium.SelectedIndexChanged += this.cbMedium_SelectedIndexChanged;
				}
			}
		}

		/// <summary>
		/// Strips the two-character "* " prefix before comparing. For example, both "Undefined" and
		/// "* Undefined" return true when Undefined is the resource text.
		/// </summary>
		private bool IsNullOrEmptyOrUndefined(string text)
		{
			if (string.IsNullOrEmpty(text))
				return true;

			if (text.StartsWith(NewBindingMarkerStart))
				text = text.Remove(0, 2); // remove not saved mark

			if (text.Equals(String.Format(QUARORIO.CPTools.Controls.Properties.Resources.Undefined)))
				return true;

			return false;
		}

		private string RemoveStarAndHandleUndefined(string text)
		{
			// "* Glossy" becomes "Glossy". The Undefined text becomes null, which leaves the combo
			// without a selected item.
			if (text.StartsWith(NewBindingMarkerStart))
				return text.Remove(0, 2).Trim(); // remove not saved mark
		
			if (text.Equals(QUARORIO.CPTools.Controls.Properties.Resources.Undefined))
				return null;

			return text;

		}

		/// <summary>
		/// Prefixes the node and every node below it with "* ", at most once per node. For example,
		/// "P1" with child "A" becomes "* P1" with child "* A".
		/// </summary>
		private void AddNotSavedSignForCurrentBinding(TreeNode rootNode)
		{
            if (!rootNode.Text.StartsWith(NewBindingMarkerStart))
            rootNode.Text = string.Format(NewBindingMarker, rootNode.Text);

			foreach (TreeNode node in rootNode.Nodes)
			{
				AddNotSavedSignForCurrentBinding(node);
			}
		}

		/// <summary>
		/// helper function - recursive
		/// </summary>
		private TreeNode CopyNode(TreeNode original)
		{
			TreeNode newNode = new TreeNode(original.Text);
			if (original.Tag is CaliContainer.Binding)
			{
				CaliContainer.Binding original2 = original.Tag as CaliContainer.Binding;

				CaliContainer.Binding newBinding = new CaliContainer.Binding(original2);
				newBinding.IsMaster = false;
				newBinding.ID = Guid.Empty;
				newBinding.Name = original2.Name;
				_caliContainer.AddBinding(newBinding);

				newNode.Tag = newBinding;
			}
			else
				newNode.Tag = original.Tag;

			newNode.ExpandAll();
			for (TreeNode tempNode = original.FirstNode; tempNode != null; tempNode = tempNode.NextNode)
				newNode.Nodes.Add(CopyNode(tempNode));

			return newNode;
		}

		/// <summary>
		/// Collects the Binding of the node and of all its descendants, depth first.
		/// </summary>
		private List<CaliContainer.Binding> GetAllBindingsFromNode(TreeNode node)
		{
			List<CaliContainer.Binding> bindingList = new List<CaliContainer.Binding>();
			CaliContainer.Binding binding = node.Tag as CaliContainer.Binding;
			
			if (binding != null)
				bindingList.Add(binding);

			foreach (TreeNode childNode in node.Nodes)
			{
				bindingList.AddRange(GetAllBindingsFromNode(childNode));
			}

			return bindingList;
		}

		/// <summary>
		/// Removes only from the container. The tree nodes are removed by the caller.
		/// </summary>
		private void RemoveBindingsFromCaliset(List<CaliContainer.Binding> bindingsToRemove)
		{
			for (int i = 0; i < bindingsToRemove.Count; i++)
			{
				this._caliContainer.RemoveBinding(bindingsToRemove[i]);
			}
		}

		private List<TreeNode> GetAllBindingNodesFromNode(TreeNode node)
		{
			List<TreeNode> nodeList = new List<TreeNode>();

			if (node.Tag is CaliContainer.Binding)
				nodeList.Add(node);

			foreach (TreeNode childNode in node.Nodes)
			{
				nodeList.AddRange(GetAllBindingNodesFromNode(childNode));
			}

			return nodeList;
		}

		private List<TreeNode> GetAllNodesFromNode(TreeNode node)
		{
			List<TreeNode> nodeList = new List<TreeNode>();
			// A null node gives an empty list, so SetImagesToNodes does nothing for a binding that
			// has no node.
			if (node == null)
				return nodeList;

			nodeList.Add(node);

			foreach (TreeNode childNode in node.Nodes)
			{
				nodeList.AddRange(GetAllNodesFromNode(childNode));
			}

			return nodeList;
		}

		/// <summary>
		/// Binding nodes get the given image. Printer and paper nodes in the subtree always get
		/// NO_IMAGE_INDEX.
		/// </summary>
		private void SetImagesToNodes(TreeNode node, int imageIndex)
		{
			List<TreeNode> nodeList = GetAllNodesFromNode(node);

			foreach (TreeNode currentNode in nodeList)
			{
				if (currentNode.Tag is CaliContainer.Binding)
				{
					currentNode.ImageIndex = imageIndex;
					currentNode.SelectedImageIndex = imageIndex;
				}
				else
				{
					currentNode.ImageIndex = NO_IMAGE_INDEX;
					currentNode.SelectedImageIndex = NO_IMAGE_INDEX;
				}
			}
		}

		/// <summary>
		/// Used once the container has no bindings left. It empties both name maps and combos and
		/// hides the right-hand controls.
		/// </summary>
		private void Clean()
		{
			this._papers.Clear();
			this._printers.Clear();
			this.cbMedium.Items.Clear();
			this.cbPrinter.Items.Clear();
			EnableDisableRightSide(-1);
		}

		/// <summary>
		/// Matches by binding ID and returns the first match. It returns null when SetTree gave the
		/// binding no node.
		/// </summary>
		private TreeNode GetNodeForBinding(CaliContainer.Binding binding)
		{
			foreach (TreeNode printerNode in tvPrintSettings.Nodes)
			{
				foreach (TreeNode paperNode in printerNode.Nodes)
				{
					foreach (TreeNode currentNode in paperNode.Nodes)
					{
						CaliContainer.Binding currentBinding = currentNode.Tag as CaliContainer.Binding;
						if (currentBinding != null)
						{
							// search for the id
							if (binding.ID == currentBinding.ID)
							{
								return currentNode;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches by IsBindingsEqual rather than by ID, so every node of a group of equal bindings
		/// is returned.
		/// </summary>
		private List<TreeNode> GetNodesForBinding(CaliContainer.Binding binding)
		{
			List<TreeNode> returnNodes = new List<TreeNode>();
			foreach (TreeNode printerNode in tvPrintSettings.Nodes)
			{
				foreach (TreeNode paperNode in printerNode.Nodes)
				{
					foreach (TreeNode currentNode in paperNode.Nodes)
					{
						CaliContainer.Binding currentBinding = currentNode.Tag as CaliContainer.Binding;
						if (currentBinding != null)
						{
							if (IsBindingsEqual(binding, currentBinding))
							{
								returnNodes.Add(currentNode);
							}
						}
					}
				}
			}
			return returnNodes;
		}

		/// <summary>
		/// Two bindings are equal when they have the same parent container, printer type, paper
		/// type and name. IDs and settings are ignored. A null on either side returns false.
		/// </summary>
		private bool IsBindingsEqual(CaliContainer.Binding binding1, CaliContainer.Binding binding2)
		{
			if (binding1 != null && binding2 != null)
			{
				if (binding1.ParentCaliContainer != binding2.ParentCaliContainer)
					return false;

				if (binding1.PrinterType != binding2.PrinterType)
					return false;

				if (binding1.PaperType != binding2.PaperType)
					return false;

				if (binding1.Name != binding2.Name)
					return false;

				return true;

			}
			else
				return false;
		}

		/// <summary>
		/// Moves every binding in the list to the given printer type by removing it from the
		/// container and adding a replacement. A binding keeps its paper only if the new printer
		/// type supports that paper; supported papers are cached in usedPaperTypeIDs. For example,
		/// papers A, A and C where only A is supported give two bindings on A, and the binding on C
		/// becomes a binding without paper.
		/// </summary>
		private void ResetBindings(List<TreeNode> bindingNodes, Guid printerType)
		{
			List<Guid> usedPaperTypeIDs = new List<Guid>();
			foreach (TreeNode bindingNode in bindingNodes)
			{
				bool isMaster = false;

				Guid paperType = Guid.Empty;
				string hardware = string.Empty;
				string settings = string.Empty;

				CaliContainer.Binding binding = bindingNode.Tag as CaliContainer.Binding;
				if (binding != null)
				{
					isMaster = binding.IsMaster;
					hardware = binding.Hardware;
					settings = binding.Settings;
					paperType = binding.PaperType;
					_caliContainer.RemoveBinding(binding);
				}

				if (paperType != Guid.Empty && !usedPaperTypeIDs.Contains(paperType))
				{
					foreach (Guid paperTypeId in this._cpSystem.SystemPools.PrinterPaperPool.GetAllPaperTypeIDsForPrinterType(printerType))
					{
						if (paperTypeId == binding.PaperType)
						{
							usedPaperTypeIDs.Add(binding.PaperType);
							break;
						}
					}
				}

				if (usedPaperTypeIDs.Contains(paperType))
				{
					CaliContainer.Binding newBinding = new CaliContainer.Binding();
					_caliContainer.AddBinding(newBinding);
					newBinding.IsMaster = isMaster;
					newBinding.PrinterType = printerType;
					newBinding.PaperType = paperType;
					newBinding.Hardware = hardware;

					//get printer type of selected node's binding
					string printerTypeName = this.GetPrinterTypeName(binding.PrinterType);
					PrinterBase oldPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerTypeName);

					//get printer type of newly selected printertype
					printerTypeName = this.GetPrinterTypeName(printerType);
					PrinterBase newPrinter = _cpSystem.SystemPools.PrinterPool.GetPrinter(printerTypeName);

					//if binding type (e.g. Fuji Machine specific class) is equal, do not set default binding
					if(oldPrinter.GetType().BaseType.FullName.Equals(newPrinter.GetType().BaseType.FullName))
					{						 
						 newBinding.Settings = settings;
					}
					else
					{
						//search some other binding containing an equal printertype and equal papertype
						CaliContainer.Binding[] bindings= _cpSystem.SystemPools.CaliContainers.GetCaliContainerMasterBindings(printerType, paperType);
						if(bindings!=null && bindings.Length>0)
						{
							newBinding.Settings = bindings[0].Settings;
						}
					}

					newBinding.Name = newBinding.GenerateCaliBindingName(_cpSystem.SystemPools.PrinterTypePool);
				}
					// if no papers exist for this printer create a binding without paper
				else
				{
					// The replacement without paper keeps no master flag, hardware, settings or
					// name from the old binding.
					CaliContainer.Binding newBinding = new CaliContainer.Binding();
					_caliContainer.AddBinding(newBinding);
					newBinding.PrinterType = printerType;
					newBinding.PaperType = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// Adds a printer, paper and binding branch with all three texts set to Undefined. Its new
		/// master binding is added to the container, and the printer node is selected. That
		/// selection shows the printer combo, and choosing a printer then runs
		/// cbPrinter_SelectedIndexChanged over this branch. The branch is not sorted.
		/// </summary>
		private void AddUndefinedNode()
		{
			TreeNode newPrinter = new TreeNode(QUARORIO.CPTools.Controls.Properties.Resources.Undefined);
			TreeNode newPaper = new TreeNode(QUARORIO.CPTools.Controls.Properties.Resources.Undefined);
			TreeNode newBinding = new TreeNode(QUARORIO.CPTools.Controls.Properties.Resources.Undefined);

			newPrinter.Nodes.Add(newPaper);
			newPaper.Nodes.Add(newBinding);

			CaliContainer.Binding binding = new CaliContainer.Binding();
			binding.IsMaster = true;
			newBinding.Tag = binding;

			this.tvPrintSettings.Nodes.Add(newPrinter);
			SetImagesToNodes(newPrinter, UNDEFINED_IMAGE_INDEX);

			this._caliContainer.AddBinding(binding);

			//expand the newly added node.
			newPrinter.ExpandAll();
			this.tvPrintSettings.SelectedNode = newPrinter;
			if (SelectedNodeChanged != null)
				SelectedNodeChanged(this, new EventArgs());
		}

		private void RefreshBindingNodeText(TreeNode node)
		{
			// For a binding node, the texts of it and its siblings are refreshed. On a printer
			// node the children are paper nodes with a null Tag, so nothing changes.
			if (node.Level == 2)
				node = node.Parent;

			foreach (TreeNode childNode in node.Nodes)
			{
				CaliContainer.Binding binding = childNode.Tag as CaliContainer.Binding;
				if (binding != null)
				{
					if (childNode.Text.StartsWith(NewBindingMarkerStart))
						childNode.Text = string.Format(NewBindingMarker, binding.Name);
					else
						childNode.Text = binding.Name;
				}
			}
		}

		/// <summary>
		/// Searches for identical bindings to show duplicate warning.
		/// </summary>
		private void CheckForDuplicateBindings()
		{
			for (int i = 0; i < _caliContainer.Bindings.Length; i++)
			{
				for (int j = 0; j < _caliContainer.Bindings.Length; j++)
				{
					if (i != j)
					{
						if (IsBindingsEqual(_caliContainer.Bindings[i], _caliContainer.Bindings[j]))
						{
							SetImagesToNodes(GetNodeForBinding(_caliContainer.Bindings[i]), DUPLICATE_IMAGE_INDEX);
							if (!_duplicateBindings.Contains(_caliContainer.Bindings[i].ID))
								_duplicateBindings.Add(_caliContainer.Bindings[i].ID);
							break;
						}
						else
						{
							TreeNode node = GetNodeForBinding(_caliContainer.Bindings[i]);

							UpdateNodeImage(node, _caliContainer.Bindings[i]);
							_duplicateBindings.Remove(_caliContainer.Bindings[i].ID);
						}
					}
				}
			}
		}

		private bool HasNodeSiblings(TreeNode node)
		{
			return node.PrevNode != null || node.NextNode != null;
		}

		/// <summary>
		/// Sets the text of every node of each binding to the binding's name and keeps the "* "
		/// prefix. A binding equal to the one before it is skipped, because GetNodesForBinding
		/// already covered its nodes. Bindings with an empty name leave their nodes unchanged.
		/// </summary>
		public void RefreshBindingNodes()
		{
			CaliContainer.Binding previousBinding = null;
			foreach (CaliContainer.Binding binding in _caliContainer.Bindings)
			{
				if (!IsBindingsEqual(previousBinding, binding))
				{
					List<TreeNode> nodes = GetNodesForBinding(binding);

					foreach (TreeNode node in nodes)
					{
						if (node != null && !string.IsNullOrEmpty(binding.Name))
						{
							string nodeText = binding.Name;
							if (node.Text.StartsWith(NewBindingMarkerStart))
								nodeText = string.Format(NewBindingMarker, binding.Name);

							if (nodeText != node.Text)
							{
								node.Text = nodeText;
							}
						}
					}
					previousBinding = binding;
				}
			}
		}

		/// <summary>
		/// True when any printer, paper or binding node has empty or Undefined text, with the "* "
		/// prefix ignored.
		/// </summary>
		public bool HaveUndefinedBindings()
		{
			foreach (TreeNode printerNode in tvPrintSettings.Nodes)
			{
				if (IsNullOrEmptyOrUndefined(printerNode.Text))
					return true;

				foreach (TreeNode paperNode in printerNode.Nodes)
				{
					if (IsNullOrEmptyOrUndefined(paperNode.Text))
						return true;

					foreach (TreeNode bindingNode in paperNode.Nodes)
					{
						if (IsNullOrEmptyOrUndefined(bindingNode.Text))
							return true;
					}
				}
			}

			return false;
		}

		#region Event Handlers

		#region ParamsChanged
		private void OnParamsChanged(object sender)
		{
			if (ParamsChanged != null)
				ParamsChanged(sender, new EventArgs());
		}
		#endregion

		#region tvPrintSettings
		/// <summary>
		/// Runs in this order: control visibility, combo selections, then the property editor
		/// (binding nodes only), then the SelectedNodeChanged event.
		/// </summary>
		private void tvPrintSettings_AfterSelect(object sender, TreeViewEventArgs e)
		{
			CaliContainer.Binding ele = e.Node.Tag as CaliContainer.Binding;

			EnableDisableRightSide(e.Node.Level);
			RefreshRightSide(e.Node);

			if (ele != null)
				RefreshPropertyGrids(ele);

			if (SelectedNodeChanged != null)
			{
				SelectedNodeChanged(sender, new EventArgs());
			}
		}
		#endregion

		#region cbPrinter
		/// <summary>
		/// Applies the chosen printer type to every binding under the selected node's printer node,
		/// whatever the node's level. The name is looked up before the selected-node check, so it
		/// also runs during Init. SetTree rebuilds node texts from binding names and drops the "* "
		/// markers, so the new printer branch is marked unsaved afterwards, found again by its
		/// display name.
		/// </summary>
		private void cbPrinter_SelectedIndexChanged(object sender, EventArgs e)
		{
			string selectedText = (string)cbPrinter.SelectedItem;
			Guid printerType = this._printers[selectedText];
			TreeNode selectedNode = this.tvPrintSettings.SelectedNode;
			if (selectedNode == null)
				return;

			TreeNode parentNode = null;
			List<TreeNode> bindingNodes = null;
			switch (selectedNode.Level)
			{
				case 1:		// paper node
					parentNode = selectedNode.Parent;
					bindingNodes = GetAllBindingNodesFromNode(parentNode);
					break;
				case 2:		// binding node
					parentNode = selectedNode.Parent.Parent;
					bindingNodes = GetAllBindingNodesFromNode(parentNode);
					break;
				default:	// printer node
					bindingNodes = GetAllBindingNodesFromNode(selectedNode);
					break;
			}
			if (bindingNodes == null || bindingNodes.Count == 0)
				return;

			ResetBindings(bindingNodes, printerType);

			_controller.SetDefaultMasterBindings();
			SetTree();
			TreeNode printerNode = null;
			string currentPrinterNodeText = GetPrinterTypeName(printerType);
			foreach (TreeNode node in this.tvPrintSettings.Nodes)
			{
				if (node.Text == currentPrinterNodeText)
				{
					printerNode = node;
					break;
				}
			}
			if (printerNode != null)
			{
				AddNotSavedSignForCurrentBinding(printerNode);
				this.tvPrintSettings.SelectedNode = printerNode;
			}
			RefreshPapersCombo();
			RefreshBindingNodes();
			CheckForDuplicateBindings();
			SetFonts();
			OnParamsChanged(sender);
		}
		#endregion

		#region cbMedium
		/// <summary>
		/// A null selection, as left by Items.Clear or SelectedIndex -1, is ignored. Requires a
		/// selected node. Only paper and binding levels act, and every binding under that paper
		/// node gets the new paper type.
		/// </summary>
		private void cbMedium_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbMedium.SelectedItem == null)
				return;

			string selectedPaperName = (string)cbMedium.SelectedItem;
			Guid PaperTypeID = _papers[selectedPaperName];

			TreeNode selectedNode = this.tvPrintSettings.SelectedNode;
			TreeNode paperNode = null;
			
			switch (selectedNode.Level)
			{
				case 1:		// paper node
					paperNode = selectedNode;
					break;
				
				case 2:		// binding node
					paperNode = selectedNode.Parent;
					break;
				
				default:	// printer node
					break;
			}

			if (paperNode == null)
				return;

			foreach (TreeNode node in paperNode.Nodes)
			{
				CaliContainer.Binding binding = node.Tag as CaliContainer.Binding;
				if (binding != null)
				{
					PrinterCalisetBinding printerCalisetBinding;
					// A binding without paper starts from a fresh caliset binding for its printer
					// type, because there are no stored settings to read.
					if (binding.PaperType == Guid.Empty)
					{
						printerCalisetBinding = this._cpSystem.SystemPools.PrinterTypePool.CreatePrinterCalisetBindingFromType(binding.PrinterType);
					}
					else
					{
						printerCalisetBinding = binding.GetPrinterCalisetBinding(this._cpSystem.SystemPools.PrinterTypePool);
					}
					printerCalisetBinding.Media.PaperType = PaperTypeID;

					//save changes applied by this event into constainer
					binding.PaperType = printerCalisetBinding.Media.PaperType;
					PrinterUtil.ApplyPrinterCalisetBindingToBinding(printerCalisetBinding, ref binding);
					binding.Name = binding.GenerateCaliBindingName(_cpSystem.SystemPools.PrinterTypePool);
				}
			}
			_controller.SetDefaultMasterBindings();
      // SetDefaultMasterBindings runs before this pass, so the editor and the node texts reflect
      // the master flags it chose.
      foreach (TreeNode node in paperNode.Nodes)
			{
				CaliContainer.Binding binding = node.Tag as CaliContainer.Binding;
				if (binding != null)
				{
					RefreshPropertyGrids(binding);
					AddNotSavedSignForCurrentBinding(selectedNode);
				}
			}
			paperNode.Text = selectedPaperName;
			RefreshBindingNodeText(selectedNode);
			AddNotSavedSignForCurrentBinding(paperNode);
			UpdateNodeImage(selectedNode, GetSelectedBinding());
            RefreshBindingNodes();
			CheckForDuplicateBindings();

			SetTree();
			SetFonts();

			OnParamsChanged(sender);
		}
		#endregion

		#region others
		/// <summary>
		/// Reads the GUID text of the PrintMode element below the first child of the settings root.
		/// Any failure, such as invalid XML, a missing element or text that is not a GUID, returns
		/// Guid.Empty.
		/// </summary>
		private Guid GetPrintMode(string settings)
		{
			try
			{
				System.Xml.XmlDocument xSettings = new System.Xml.XmlDocument();
				// With no XmlResolver, LoadXml does not fetch external resources named in the
				// settings text.
				xSettings.XmlResolver = null;
				xSettings.LoadXml(settings);
				System.Xml.XmlNode xActiveMode = xSettings.DocumentElement.FirstChild;
				if (xActiveMode != null)
				{
					System.Xml.XmlNode xPM = XmlTool.SelectSingleNode(xActiveMode, "PrintMode");
					if (xPM != null)
					{
						return new Guid(xPM.InnerText);
					}
				}
			}
			catch (Exception)
			{
			}
			return Guid.Empty;
		}

		/// <summary>
		/// When the edit changed the print mode away from the one in the binding's stored settings,
		/// it looks for another binding for the same printer and paper, in any container, whose
		/// settings use the new mode. If one is found, its hardware and settings are loaded into
		/// the edited object. For example, switching from mode M1 to M2 picks up the first matching
		/// M2 binding's values. The result is then written back into the binding and its name is
		/// regenerated.
		/// </summary>
		private void HardwareSettingsPropertyValueChanged(object sender, EventArgs e)
		{
			PageBindingPair pageBindingPair = (PageBindingPair)peHardwareSettings.Tag;
			CaliContainer.Binding binding = GetSelectedBinding();
			Guid origPrintGuid = GetPrintMode(binding.Settings);
			if (origPrintGuid != Guid.Empty && origPrintGuid != pageBindingPair.BindingObject.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid)
			{
				List<CaliContainer.Binding> relatedBindings = new List<CaliContainer.Binding>(_cpSystem.SystemPools.CaliContainers.GetCaliContainerBindings(binding.PrinterType, binding.PaperType, String.Empty, String.Empty));
				foreach (CaliContainer.Binding bnd in relatedBindings)
				{
					if (GetPrintMode(bnd.Settings) == pageBindingPair.BindingObject.CurrentPrintmodeConfigurationForCaliset.PrintModeGuid)
					{
						pageBindingPair.BindingObject.SetXml(bnd.Hardware, bnd.Settings);
						break;
					}
				}
			}
			PrinterUtil.ApplyPrinterCalisetBindingToBinding(pageBindingPair.BindingObject, ref binding);
			binding.Name = binding.GenerateCaliBindingName(_controller.Pools.PrinterTypePool);
			RefreshPropertyGrids(binding);
			AddNotSavedSignForCurrentBinding(tvPrintSettings.SelectedNode);
			RefreshBindingNodes();
			CheckForDuplicateBindings();
			SetTree();
			SetFonts();
			OnParamsChanged(sender);
		}
		
		#region Add & delete
		/// <summary>
		/// The printer list is refreshed first, so the new Undefined branch can be assigned any
		/// printer type currently available.
		/// </summary>
		public void AddNode()
		{
			RefreshPrintersCombo();
			AddUndefinedNode();
			SetFonts();
		}

		/// <summary>
		/// Requires a selected node. The deep copy is added beside the original, either as a root
		/// node or under the same parent, marked unsaved and given the duplicate image.
		/// CheckForDuplicateBindings then sets the images again based on the actual equality of
		/// bindings.
		/// </summary>
		public void DuplicateNode()
		{
			TreeNode selectedNode = tvPrintSettings.SelectedNode;
			TreeNode newNode = CopyNode(selectedNode);

			//endet noch nicht gespeichert markierung
			AddNotSavedSignForCurrentBinding(newNode);

			switch (selectedNode.Level)
			{
				case 0:
					tvPrintSettings.Nodes.Add(newNode);
					break;
				case 1:
					selectedNode.Parent.Nodes.Add(newNode);
					break;
				case 2:
					selectedNode.Parent.Nodes.Add(newNode);
					break;
			}
			SetImagesToNodes(newNode, DUPLICATE_IMAGE_INDEX);
			SetFonts();
			CheckForDuplicateBindings();
			tvPrintSettings.SelectedNode = newNode;
		}

		public void DeleteNodeSecure()
		{
			// Asks a Yes/No question and deletes only on Yes.
			if (MessageBox.Show(Localized.Resources.Properties.Resources.MenuActionHandler_DelHFWF, _cpSystem.ProductInfo.ProductCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
			{
				DeleteNode();
			}
		}

		public void DeleteNode()
		{
			TreeNode selectedNode = tvPrintSettings.SelectedNode;

			if (selectedNode == null)
				return;

			//delete overlapping nodes
			// A node without siblings takes its parent with it, up to the printer node. So a paper
			// node without siblings takes its printer node with it, and a binding node without
			// siblings takes its paper node with it, and the printer node too if that paper has no
			// siblings, so no printer is left empty. The siblings are checked before anything is
			// removed.
			TreeNode nodeToRemove = selectedNode;
			while (nodeToRemove.Level > 0 && !HasNodeSiblings(nodeToRemove))
				nodeToRemove = nodeToRemove.Parent;

			RemoveBindingsFromCaliset(GetAllBindingsFromNode(nodeToRemove));
			this.tvPrintSettings.Nodes.Remove(nodeToRemove);

			// After removal the tree view may have moved the selection, so the combos are synced
			// to whatever is now selected.
			if (tvPrintSettings.SelectedNode != null)
				RefreshRightSide(tvPrintSettings.SelectedNode);

			if (_caliContainer.Bindings.Length == 0)
				this.Clean();

			// if there is only one binding left, it must be the master.
			if (_caliContainer.Bindings.Length == 1)
			{
				_caliContainer.Bindings[0].IsMaster = true;
				SetFonts();
			}

			if (SelectedNodeChanged != null)
				SelectedNodeChanged(this, new EventArgs());

			CheckForDuplicateBindings();
		}
		#endregion

		/// <summary>
		/// Requires a selected node. It does nothing for an Undefined node or a non-binding node.
		/// Otherwise the current master for the same printer and paper loses its flag and the
		/// selected binding becomes master. Only the first match is changed.
		/// </summary>
		public void SetAsReference()
		{
			if (IsNullOrEmptyOrUndefined(tvPrintSettings.SelectedNode.Text))
				return;

			CaliContainer.Binding binding = GetSelectedBinding();
			if (binding==null)
				return;

			foreach (CaliContainer.Binding b in _caliContainer.Bindings)
			{
				if (b.PrinterType == binding.PrinterType && b.PaperType == binding.PaperType && b.Equals(binding))
				{
					CaliContainer.Binding oldMasterBinding = _caliContainer.GetMasterBinding(b.PrinterType, b.PaperType);
					if (oldMasterBinding != null)
						oldMasterBinding.IsMaster = false;

					b.IsMaster = true;
					break;
				}
			}
			SetFonts();
		}

		/// <summary>
		/// Requires a selected node. Deletion is allowed when there is more than one printer node,
		/// or when the node or, for a binding, its paper node has siblings. For example, a tree of
		/// one printer with one paper and one binding returns false, so the last binding cannot be
		/// deleted.
		/// </summary>
		public bool IsPossibleToDeleteSelectedNode()
		{
			bool canDelete = tvPrintSettings.Nodes.Count > 1;

			TreeNode currentNode = tvPrintSettings.SelectedNode;
			int level = currentNode.Level;

			if (level > 0)
			{
				canDelete = canDelete || HasNodeSiblings(currentNode);
			}

			if (level > 1)
			{
				canDelete = canDelete || HasNodeSiblings(currentNode.Parent);
			}

			return canDelete;
		}

		#endregion

		/// <summary>
		/// Pairs the property page shown in the editor with the caliset binding that the page
		/// edits. The pair is stored in peHardwareSettings.Tag.
		/// </summary>
		private class PageBindingPair
		{
			private QUARORIOPropertyPage _page;
			private PrinterCalisetBinding _object;
			public PageBindingPair(QUARORIOPropertyPage page, PrinterCalisetBinding obj)
			{
				_object = obj;
				_page = page;
			}

			public QUARORIOPropertyPage Page
			{
				get { return _page; }
			}

			public PrinterCalisetBinding BindingObject
			{
				get { return _object; }
			}
		}

		#endregion

		private void tvPrintSettings_MouseMove(object sender, MouseEventArgs e)
		{
			// Sets one tooltip on the whole tree view, chosen by the level of the node under the
			// mouse. Over empty space the tooltip text is cleared.
			TreeNode node = tvPrintSettings.GetNodeAt(e.X, e.Y);
			if (node != null)
			{
				// check required because of flickering tooltip
				switch (node.Level)
				{
					case 0:
						if (!String.Equals(CommonStrings.PrinterTypeNodeToolTipText, ttPrintSettingsTreeView.GetToolTip(tvPrintSettings)))
							ttPrintSettingsTreeView.SetToolTip(tvPrintSettings, CommonStrings.PrinterTypeNodeToolTipText);
                        break;
                    case 1:
                        if (!String.Equals(CommonStrings.PaperTypeNodeToolTipText, ttPrintSettingsTreeView.GetToolTip(tvPrintSettings)))
                            ttPrintSettingsTreeView.SetToolTip(tvPrintSettings, CommonStrings.PaperTypeNodeToolTipText);
                        break;
                    case 2:
                        if (!String.Equals(CommonStrings.BindingNodeToolTipText, ttPrintSettingsTreeView.GetToolTip(tvPrintSettings)))
                            ttPrintSettingsTreeView.SetToolTip(tvPrintSettings, CommonStrings.BindingNodeToolTipText);
                        break;
				}
			}
			else
				ttPrintSettingsTreeView.SetToolTip(tvPrintSettings, "");
		}

		/// <summary>
		/// Remembers the level of the selected node across the rebuild in SetTree.
		/// </summary>
		private enum SelectedNodeType
		{
			None = 0,
			Printer = 1,
			Paper = 2,
			Binding = 3,
		}

		#region Component Designer generated code

		/// <summary>
		/// Disposes the components container, which owns the tooltip.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Both combos are drop-down lists, so only listed names can be selected. The handlers rely
		/// on that when they look names up in _printers and _papers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintSettingsTreeCtrl));
			this.scMain = new System.Windows.Forms.SplitContainer();
			this.tvPrintSettings = new System.Windows.Forms.TreeView();
			this.tlpPrintSettings = new System.Windows.Forms.TableLayoutPanel();
			this.lblPrinter = new System.Windows.Forms.Label();
			this.lblMedium = new System.Windows.Forms.Label();
			this.lblPrinterSettings = new System.Windows.Forms.Label();
			this.cbPrinter = new System.Windows.Forms.ComboBox();
			this.cbMedium = new System.Windows.Forms.ComboBox();
			this.peHardwareSettings = new QUARORIO.Controls.PropertyControls.PropertyEditor();
			this.ttPrintSettingsTreeView = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.scMain)).BeginInit();
			this.scMain.Panel1.SuspendLayout();
			this.scMain.Panel2.SuspendLayout();
			this.scMain.SuspendLayout();
			this.tlpPrintSettings.SuspendLayout();
			this.SuspendLayout();
			// 
			// scMain
			// 
			this.scMain.BackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			resources.ApplyResources(this.scMain, "scMain");
			this.scMain.ForeColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.scMain.Name = "scMain";
			// 
			// scMain.Panel1
			// 
			this.scMain.Panel1.BackColor = System.Drawing.Color.White;
			this.scMain.Panel1.Controls.Add(this.tvPrintSettings);
			this.scMain.Panel1.ForeColor = System.Drawing.Color.Black;
			// 
			// scMain.Panel2
			// 
			this.scMain.Panel2.BackColor = System.Drawing.Color.White;
			this.scMain.Panel2.Controls.Add(this.tlpPrintSettings);
			this.scMain.Panel2.ForeColor = System.Drawing.Color.Black;
			// 
			// tvPrintSettings
			// 
			this.tvPrintSettings.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.tvPrintSettings, "tvPrintSettings");
			this.tvPrintSettings.FullRowSelect = true;
			this.tvPrintSettings.HideSelection = false;
			this.tvPrintSettings.ItemHeight = 19;
			this.tvPrintSettings.Name = "tvPrintSettings";
			this.tvPrintSettings.ShowLines = false;
			this.tvPrintSettings.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvPrintSettings_AfterSelect);
			this.tvPrintSettings.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvPrintSettings_MouseMove);
			// 
			// tlpPrintSettings
			// 
			resources.ApplyResources(this.tlpPrintSettings, "tlpPrintSettings");
			this.tlpPrintSettings.Controls.Add(this.lblPrinter, 0, 0);
			this.tlpPrintSettings.Controls.Add(this.lblMedium, 0, 2);
			this.tlpPrintSettings.Controls.Add(this.lblPrinterSettings, 0, 4);
			this.tlpPrintSettings.Controls.Add(this.cbPrinter, 0, 1);
			this.tlpPrintSettings.Controls.Add(this.cbMedium, 0, 3);
			this.tlpPrintSettings.Controls.Add(this.peHardwareSettings, 0, 5);
			this.tlpPrintSettings.Name = "tlpPrintSettings";
			// 
			// lblPrinter
			// 
			resources.ApplyResources(this.lblPrinter, "lblPrinter");
			this.lblPrinter.Name = "lblPrinter";
			// 
			// lblMedium
			// 
			resources.ApplyResources(this.lblMedium, "lblMedium");
			this.lblMedium.Name = "lblMedium";
			// 
			// lblPrinterSettings
			// 
			resources.ApplyResources(this.lblPrinterSettings, "lblPrinterSettings");
			this.lblPrinterSettings.Name = "lblPrinterSettings";
			// 
			// cbPrinter
			// 
			resources.ApplyResources(this.cbPrinter, "cbPrinter");
			this.cbPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPrinter.FormattingEnabled = true;
			this.cbPrinter.Name = "cbPrinter";
			this.cbPrinter.SelectedIndexChanged += new System.EventHandler(this.cbPrinter_SelectedIndexChanged);
			// 
			// cbMedium
			// 
			resources.ApplyResources(this.cbMedium, "cbMedium");
			this.cbMedium.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMedium.FormattingEnabled = true;
			this.cbMedium.Name = "cbMedium";
			this.cbMedium.SelectedIndexChanged += new System.EventHandler(this.cbMedium_SelectedIndexChanged);
			// 
			// peHardwareSettings
			// 
			this.peHardwareSettings.AlternatingRowBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
			resources.ApplyResources(this.peHardwareSettings, "peHardwareSettings");
			this.peHardwareSettings.BackColor = System.Drawing.Color.White;
			this.peHardwareSettings.BrowseFileFilter = null;
			this.peHardwareSettings.BrowseIcon = null;
			this.peHardwareSettings.CategoryBackColor = System.Drawing.Color.FromArgb(181, 203, 224);
			this.peHardwareSettings.CheckBoxOnLeft = false;
			this.peHardwareSettings.ComboBoxIcon = null;
			this.peHardwareSettings.CPSystem = null;
			this.peHardwareSettings.DescriptionBackColor = System.Drawing.Color.White;
			this.peHardwareSettings.DescriptionPanelMinSize = 20;
			this.peHardwareSettings.DescriptionSplitterPosition = 258;
			this.peHardwareSettings.DontBoldValueText = true;
			this.peHardwareSettings.DoubleRowColor = false;
			this.peHardwareSettings.EditableLists = false;
			this.peHardwareSettings.FileFolderEditable = false;
			this.peHardwareSettings.FilterNumberTypes = false;
			this.peHardwareSettings.FixedDescriptionText = "";
			this.peHardwareSettings.ForeColor = System.Drawing.SystemColors.ControlText;
			this.peHardwareSettings.FrameBackColor = System.Drawing.Color.White;
			this.peHardwareSettings.Grouped = true;
			this.peHardwareSettings.GroupRowHeight = 0;
			this.peHardwareSettings.Name = "peHardwareSettings";
			this.peHardwareSettings.PropertyDefaultGroupValue = false;
			this.peHardwareSettings.PropertyDefaultValue = false;
			this.peHardwareSettings.PropertyDescriptionBackColor = System.Drawing.Color.FromArgb(239, 239, 239);
			this.peHardwareSettings.PropertyDescriptionFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.peHardwareSettings.PropertyDescriptionTitleColor = System.Drawing.Color.FromArgb(0, 70, 185);
			this.peHardwareSettings.PropertyDescriptionTitleFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
			this.peHardwareSettings.PropertyNameFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.peHardwareSettings.PropertyObject = null;
			this.peHardwareSettings.PropertyRowsReadOnly = false;
			this.peHardwareSettings.PropertyValueFont = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.peHardwareSettings.QuestionType = QUARORIO.Controls.PropertyControls.PropertyEditorConstants.BoolDisplayType.YesNo;
			this.peHardwareSettings.ResetButton = null;
			this.peHardwareSettings.RowHeight = 0;
			this.peHardwareSettings.RowsBackColor = System.Drawing.Color.White;
			this.peHardwareSettings.ShowAlterEditControl = false;
			this.peHardwareSettings.ShowDescription = true;
			this.peHardwareSettings.ShowDescriptionBorder = true;
			this.peHardwareSettings.ShowEditBorder = true;
			this.peHardwareSettings.ShowEditorSign = false;
			this.peHardwareSettings.ShowFixedDescription = false;
			this.peHardwareSettings.ShowPropertyEditorGroup = false;
			this.peHardwareSettings.ShowPropertyGridBorder = true;
			this.peHardwareSettings.SortByPriority = false;
			this.peHardwareSettings.ValidateFileFolderPath = false;
			// 
			// PrintSettingsTreeCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.scMain);
			resources.ApplyResources(this, "$this");
			this.Name = "PrintSettingsTreeCtrl";
			this.scMain.Panel1.ResumeLayout(false);
			this.scMain.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.scMain)).EndInit();
			this.scMain.ResumeLayout(false);
			this.tlpPrintSettings.ResumeLayout(false);
			this.tlpPrintSettings.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
