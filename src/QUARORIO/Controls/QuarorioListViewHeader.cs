/*
 * Builds a list view's column header from labels nested in a right-leaning chain of
 * SplitContainers. The first AddColumn puts one Label directly in the control. Each later call
 * finds the Label that sits alone in the deepest Panel2 and replaces it with a new SplitContainer
 * that holds that label in Panel1 and the new one in Panel2. Dragging any splitter raises
 * ColumnWidthsChanged, and ColumnWidths walks the same chain to report one width per column.
 * Enabling or disabling the header swaps its back color and pushes it to every label and panel,
 * while split containers keep the divider color they were created with.
 */
namespace QUARORIO.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class QuarorioListViewHeader : UserControl
    {
        #region // Member Variables //
        private const int TOP_LEVEL_CONTROL_VERTICAL_MARGIN = 3;
        private const int LABEL_LEFT_MARGIN = 7;
        private const int NO_MARGIN = 0;
        private const int DEFAULT_DIVIDER_WIDTH = 1;
        /// <summary>
        /// Split container names join both column titles, so columns "A" and "B" give
        /// "ABSplitContainer".
        /// </summary>
        private const string SPLIT_CONTAINER_NAME_FORMAT = "{0}{1}SplitContainer";
        private const string LABEL_NAME_FORMAT = "{0}Label";
        /// <summary>
        /// Width in pixels of every splitter bar made by CreateSplitContainer.
        /// </summary>
        private const int SPLITER_WIDTH = 4;

        /// <summary>
        /// Back color given to each new SplitContainer. The paint handler covers it except for a
        /// DividerWidth strip, which shows as the divider line.
        /// </summary>
        private Color _dividerColor = Color.FromArgb(243, 246, 251);
        private Color _enabledBackColor = Color.FromArgb(181, 203, 224);
        private Color _disabledBackColor = Color.FromArgb(239, 239, 239);

        /// <summary>
        /// Captured in the constructor right after InitializeComponent, so it holds the Verdana
        /// font set there; ShouldSerializeFont and ResetFont compare against it and restore it.
        /// </summary>
        private readonly Font _defaultFont;

        private System.ComponentModel.IContainer components;
        private ToolTip _ToolTip;
        private int _dividerWidth = DEFAULT_DIVIDER_WIDTH;
        #endregion

        #region // Properties //
        public bool ShowToolTips
        {
            get
            {
                return _ToolTip.Active;
            }
            set
            {
                _ToolTip.Active = value;
            }
        }

        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <summary>
        /// Always stored, but applied at once only while the header is disabled; otherwise
        /// OnEnabledChanged applies it on the next switch to disabled.
        /// </summary>
        public Color DisabledBackColor
        {
            get
            {
                return _disabledBackColor;
            }
            set
            {
                _disabledBackColor = value;

                if (!Enabled)
                {
                    base.BackColor = _disabledBackColor;
                }
            }
        }

        /// <summary>
        /// Always stored, but applied at once only while the header is enabled; its default matches
        /// the back color set in InitializeComponent.
        /// </summary>
        public Color EnabledBackColor
        {
            get
            {
                return _enabledBackColor;
            }
            set
            {
                _enabledBackColor = value;

                if (Enabled)
                {
                    base.BackColor = _enabledBackColor;
                }
            }
        }

        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <summary>
        /// Read only when a SplitContainer is created, so a change does not recolor containers that
        /// already exist.
        /// </summary>
        public Color DividerColor
        {
            get
            {
                return _dividerColor;
            }
            set
            {
                _dividerColor = value;
            }
        }

        /// <summary>
        /// Read on every repaint of a split container, so a change shows on the next repaint
        /// without rebuilding the columns.
        /// </summary>
        public int DividerWidth
        {
            get
            {
                return _dividerWidth;
            }
            set
            {
                _dividerWidth = value;
            }
        }

        /// <summary>
        /// Rebuilds the list on each get by walking the chain. With one column it holds that
        /// label's width; otherwise it holds each container's SplitterDistance followed by the
        /// width of the last label. Three columns give [A.SplitterDistance, B.SplitterDistance,
        /// last label width], where B sits in A.Panel2. A header with no columns gives an empty
        /// list.
        /// </summary>
        public List<int> ColumnWidths
        {
            get
            {
                List<int> columnWidths = new List<int>();

                if (Controls.Count > 0)
                {
                    if (Controls[0] is Label)
                    {
                        Label lHeaderLabel = (Label)Controls[0];
                        columnWidths.Add(lHeaderLabel.Width);
                    }

                    else
                    {
                        SplitContainer lSplitContainer = null;

                        if (Controls[0] is SplitContainer)
                        {
                            lSplitContainer = (SplitContainer)Controls[0];
                        }

                        while (lSplitContainer != null)
                        {
                            columnWidths.Add(lSplitContainer.SplitterDistance);

                            // The deepest Panel2 holds the last column's label, which ends the
                            // walk.
                            if (lSplitContainer.Panel2.Controls[0] is Label)
                            {
                                Label lHeaderLabel = (Label)lSplitContainer.Panel2.Controls[0];
                                columnWidths.Add(lHeaderLabel.Width);
                                lSplitContainer = null;
                            }
                            else if (lSplitContainer.Panel2.Controls[0] is SplitContainer)
                            {
                                lSplitContainer = (SplitContainer)lSplitContainer.Panel2.Controls[0];
                            }
                            else
                            {
                                lSplitContainer = null;
                            }
                        }
                    }
                }
                return columnWidths;
            }
        }
        #endregion

        #region // Constructor/Destructor //
        public QuarorioListViewHeader()
        {
            InitializeComponent();
            // Must follow InitializeComponent so the captured default is the font set there.
            _defaultFont = Font;
            this.DoubleBuffered = true;
        }
        #endregion

        #region // Event Declarations //
        public event EventHandler ColumnWidthsChanged;
        #endregion

        #region // Public Methods //
        // keep this - used in designer serialization
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        /// <summary>
        /// First call: one label fills the header, inset by the left padding. Second call: that
        /// label moves into a new SplitContainer, which is then undocked and given a vertical
        /// margin. Later calls walk the Panel2 links to the innermost label and split its panel. If
        /// the first child is neither a Label nor a SplitContainer, the call does nothing.
        /// </summary>
        public void AddColumn(string iTitle, int iWidth)
        {
            if (Controls.Count == 0)
            {
                Padding = new Padding(LABEL_LEFT_MARGIN, NO_MARGIN, NO_MARGIN, NO_MARGIN);
                Label lHeaderLabel = CreateLabel(iTitle, iWidth);
                lHeaderLabel.Dock = DockStyle.None;
                lHeaderLabel.Dock = DockStyle.Fill;
                Controls.Add(lHeaderLabel);
            }
            else if (Controls[0] is Label)
            {
                AddChildControl(iTitle, iWidth, this);

                // AddChildControl cleared the header's padding, so the top-level container gets
                // its own inset here. For the default 686 by 25 header it becomes 683 by 19 at (0,
                // 3), and the anchors on all sides make it follow later resizes.
                if (Controls.Count > 0 && Controls[0] is SplitContainer)
                {
                    SplitContainer lSplitContainer = (SplitContainer)Controls[0];
                    lSplitContainer.Dock = DockStyle.None;
                    lSplitContainer.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom
                            | AnchorStyles.Left | AnchorStyles.Right));
                    lSplitContainer.Size = new System.Drawing.Size(Width - TOP_LEVEL_CONTROL_VERTICAL_MARGIN,
                                                                    Height - (2 * TOP_LEVEL_CONTROL_VERTICAL_MARGIN));
                    lSplitContainer.Location = new Point(NO_MARGIN, TOP_LEVEL_CONTROL_VERTICAL_MARGIN);
                    lSplitContainer.Margin = new Padding(NO_MARGIN, TOP_LEVEL_CONTROL_VERTICAL_MARGIN, NO_MARGIN,
                                                            TOP_LEVEL_CONTROL_VERTICAL_MARGIN);
                }
            }
            else
            {
                SplitContainer lSplitContainer = null;

                if (Controls[0] is SplitContainer)
                {
                    lSplitContainer = (SplitContainer)Controls[0];
                }

                // Descend through Panel2 until it holds a label; only that panel is split, so the
                // new column always lands to the right of all existing ones.
                while (lSplitContainer != null)
                {
                    if (lSplitContainer.Panel2.Controls[0] is Label)
                    {
                        AddChildControl(iTitle, iWidth, lSplitContainer.Panel2);
                        lSplitContainer = null;
                    }
                    else if (lSplitContainer.Panel2.Controls[0] is SplitContainer)
                    {
                        lSplitContainer = (SplitContainer)lSplitContainer.Panel2.Controls[0];
                    }
                    else
                    {
                        lSplitContainer = null;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ColumnWidthsChanged with the outermost SplitContainer as sender and an all-zero
        /// SplitterCancelEventArgs, unlike the splitter handlers, which pass the header itself.
        /// With fewer than two columns nothing is raised.
        /// </summary>
        public void UpdateColumnWidths()
        {
            SplitContainer lSplitContainer = null;
            if (Controls.Count > 0 && Controls[0] is SplitContainer)
            {
                lSplitContainer = (SplitContainer)Controls[0];
                SplitterCancelEventArgs lSplitterCancelEventArgs = new SplitterCancelEventArgs(0, 0, 0, 0);

                if (ColumnWidthsChanged != null)
                {
                    ColumnWidthsChanged(lSplitContainer, lSplitterCancelEventArgs);
                }
            }
        }
        #endregion

        #region // Protected Methods //
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);

            if (Enabled)
            {
                base.BackColor = _enabledBackColor;
            }
            else
            {
                base.BackColor = _disabledBackColor;
            }
            // Panels and labels took the header's back color when they were created, so they are
            // recolored recursively to match the new state.
            UpdateChildControls(this);
        }
        #endregion

        #region // Private Methods //
        /// <summary>
        /// Acts only when the parent's first child is a Label. The old label moves into Panel1 and
        /// the new one into Panel2, and the splitter is placed at the old label's Tag, the width it
        /// was created with. For example, AddColumn("Name", 150) followed by another AddColumn puts
        /// the splitter at 150.
        /// </summary>
        private void AddChildControl(string iTitle, int iWidth, Control iParent)
        {
            if (iParent.Controls.Count > 0 && iParent.Controls[0] is Label)
            {
                Label lHeaderLabel = (Label)iParent.Controls[0];
                iParent.Controls.Remove(lHeaderLabel);
                Label lNewHeaderLabel = CreateLabel(iTitle, iWidth);
                SplitContainer lPanel = CreateSplitContainer(String.Format(SPLIT_CONTAINER_NAME_FORMAT, lHeaderLabel.Text,
                                                                            lNewHeaderLabel.Text));
                // The new container's panels now carry the left inset, so the parent's own padding
                // is cleared.
                iParent.Padding = new Padding(NO_MARGIN);
                iParent.Controls.Add(lPanel);
                lPanel.Panel1.Controls.Add(lHeaderLabel);
                lPanel.Panel2.Controls.Add(lNewHeaderLabel);

                // Applied after the container has been added to its parent and docked to fill it.
                if (lHeaderLabel.Tag != null)
                {
                    lPanel.SplitterDistance = (int)lHeaderLabel.Tag;
                }
            }
        }

        /// <summary>
        /// The initial Size and SplitterDistance are replaced once Fill docking sizes the container
        /// and AddChildControl applies the label's Tag. Both panels take the header's current back
        /// color and left padding, so labels keep the same inset as in the single-column header.
        /// </summary>
        private SplitContainer CreateSplitContainer(string iName)
        {
            SplitContainer lSplitContainer = new SplitContainer
            {
                Dock = DockStyle.Fill,
                BackColor = _dividerColor,
                Location = new Point(NO_MARGIN, NO_MARGIN),
                Margin = new Padding(NO_MARGIN),
                Name = iName,
                Size = new Size(464, 19),
                SplitterDistance = 149,
                SplitterWidth = SPLITER_WIDTH,
                Panel1 = { BackColor = BackColor, Padding = new Padding(LABEL_LEFT_MARGIN, NO_MARGIN, NO_MARGIN, NO_MARGIN) },
                Panel2 = { BackColor = BackColor, Padding = new Padding(LABEL_LEFT_MARGIN, NO_MARGIN, NO_MARGIN, NO_MARGIN) },
            };
            // Every container in the chain gets the same three handlers, so each one reports
            // splitter drags and paints its divider the same way.
            lSplitContainer.SplitterMoving += SplitterMoving;
            lSplitContainer.SplitterMoved += SplitterMoved;
            lSplitContainer.Paint += lSplitContainer_Paint;
            return lSplitContainer;
        }

        /// <summary>
        /// Tag carries the requested width, which AddChildControl reads as the splitter position
        /// once this label moves into Panel1. The font is a copy of the header's font, and the
        /// tooltip repeats the title, which can be cut short by AutoEllipsis.
        /// </summary>
        private Label CreateLabel(string iTitle, int iWidth)
        {
            Label lHeaderLabel = new Label
            {
                Tag = iWidth,
                AutoEllipsis = true,
                BackColor = BackColor,
                Dock = DockStyle.Fill,
                Font = new Font(Font, Font.Style),
                ForeColor = ForeColor,
                Location = new Point(NO_MARGIN, NO_MARGIN),
                Name = String.Format(LABEL_NAME_FORMAT, iTitle),
                Size = new Size(iWidth, 19),
                TabIndex = NO_MARGIN,
                Text = iTitle,
                TextAlign = ContentAlignment.MiddleLeft,
                UseCompatibleTextRendering = true,
            };
            _ToolTip.SetToolTip(lHeaderLabel, lHeaderLabel.Text);

            return lHeaderLabel;
        }

        /// <summary>
        /// Recurses through every descendant. SplitContainers are skipped so their surface keeps
        /// the divider color, but their SplitterPanels and the labels inside take the header's
        /// colors.
        /// </summary>
        private void UpdateChildControls(Control iControl)
        {

            foreach (Control lChild in iControl.Controls)
            {
                if (!(lChild is SplitContainer))
                {
                    lChild.BackColor = BackColor;
                    lChild.ForeColor = ForeColor;
                }
                UpdateChildControls(lChild);
            }
        }

        /// <summary>
        /// Both splitter handlers forward the original event args with the header as sender, so
        /// listeners receive moving and moved notifications through one event.
        /// </summary>
        private void SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (ColumnWidthsChanged != null)
            {
                ColumnWidthsChanged(this, e);
            }
        }

        private void SplitterMoving(object sender, SplitterCancelEventArgs e)
        {
            if (ColumnWidthsChanged != null)
            {
                ColumnWidthsChanged(this, e);
            }
        }

        /// <summary>
        /// Fills the clip rectangle with the header's back color except for a strip DividerWidth
        /// pixels wide at its right, which keeps the container's divider color. For a 4-pixel-wide
        /// clip area and a DividerWidth of 1, 3 pixels are filled and 1 stays divider-colored.
        /// </summary>
        private void lSplitContainer_Paint(object sender, PaintEventArgs e)
        {
            Rectangle iRectangle = new Rectangle(e.ClipRectangle.Left, e.ClipRectangle.Top, e.ClipRectangle.Width - _dividerWidth,
                                                    e.ClipRectangle.Height);

            using (SolidBrush lBackColorBrush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(lBackColorBrush, iRectangle);
            }
        }
        #endregion

        #region // Non-Auto Generated Methods //
        /// <summary>
        /// Disposing components also disposes the tooltip that InitializeComponent created on it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ToolTip that ShowToolTips and CreateLabel use, so it has to run before
        /// either is reached.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(203)))), ((int)(((byte)(224)))));
            this.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.ForeColor = System.Drawing.Color.Black;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "QuarorioListViewHeader";
            this.Size = new System.Drawing.Size(686, 25);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
