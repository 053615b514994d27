/*
 * Shows a nesting summary as a name label above four stacked, collapsible group boxes for printer,
 * media, nesting parameters and workflows. The constructor moves each value label or list into its
 * box, lays the boxes out and sets localized titles. Each value setter estimates its text height
 * and grows the matching box's FullHeight. Any box resize or collapse calls SetPositions, which
 * restacks the boxes below the printer box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;

using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.GUIElements
{
    public class NestingFastAreaGeneral : UserControl
    {
        /// <summary>
        /// Text height in pixels that fits in a box of base height; only taller text enlarges the
        /// box.
        /// </summary>
        private const int _hight = 40;
        /// <summary>
        /// Base box height; a box grows by the text overflow beyond _hight, so 40 px of text gives
        /// 60 and 52 px gives 72.
        /// </summary>
        private const int _groupBoxHeight = 60;

        private List<string> _workflows;
        private bool _NoNesting;

        private IContainer components;
        private Label lblName;
        private QUARORIOGroupBox gbPrinter;
        private QUARORIOGroupBox gbMedia;
        private QUARORIOGroupBox gbNestingParameters;
        private QUARORIOGroupBox gbWorkflows;
        private ListView lvWorkflows;
        private ColumnHeader columnWorkflows;
        private Label lblPrinter;
        private Label lblMedia;
        private Label lblNestingParameters;

        /// <summary>
        /// This hides Control.Name, so the Name assignment inside InitializeComponent also writes
        /// lblName's text rather than the control's name.
        /// </summary>
        public string Name
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }

        public string Printer
        {
            get { return lblPrinter.Text; }
            set
            {
                // The box height is set before the label text; changing Height raises the box's
                // SizeChanged, which restacks the boxes below it.
                int height = GetHeight(lblPrinter, value);
                if (height <= _hight)
                    gbPrinter.FullHeight = _groupBoxHeight;
                else
                    gbPrinter.FullHeight = _groupBoxHeight + (height - _hight);
                gbPrinter.Height = gbPrinter.FullHeight;
                lblPrinter.Text = value;
            }
        }

        public string Media
        {
            get { return lblMedia.Text; }
            set
            {
                int height = GetHeight(lblMedia, value);
                if (height <= _hight)
                    gbMedia.FullHeight = _groupBoxHeight;
                else
                    gbMedia.FullHeight = _groupBoxHeight + (height - _hight);
                gbMedia.Height = gbMedia.FullHeight;
                lblMedia.Text = value;
            }
        }

        public string NestingParameters
        {
            get { return lblNestingParameters.Text; }
            set
            { 
                // This box also adds one extra font height past the overflow. The label then fills
                // the box less one font height per side, so a 60 px box with a 12 px font gives a
                // 36 px tall label.
                int height = GetHeight(lblNestingParameters, value);
                if (height <= _hight)
                    gbNestingParameters.FullHeight = _groupBoxHeight;
                else
                    gbNestingParameters.FullHeight = _groupBoxHeight + (height - _hight) + lblNestingParameters.Font.Height;
                gbNestingParameters.Height = gbNestingParameters.FullHeight;
                lblNestingParameters.Height = gbNestingParameters.Height - 2 * lblNestingParameters.Font.Height;
                lblNestingParameters.Width =  gbNestingParameters.Width - 2 * lblNestingParameters.Font.Height;
                lblNestingParameters.Text = value;
            }
        }

        public List<string> Workflows
        {
            get { return _workflows; }
            set
            {
                // The list is kept by reference and must not be null, since its Count is read
                // below.
                _workflows = value;
                
                if (lvWorkflows.Items.Count != 0)
                {
                    // Items are removed from the end until the list is empty, so only the new
                    // workflows remain.
                    while (lvWorkflows.Items.Count != 0)
                        lvWorkflows.Items.RemoveAt(lvWorkflows.Items.Count - 1);
                }

                for (int i = 0; i < _workflows.Count; i++)
                    lvWorkflows.Items.Add(_workflows[i].ToString());

                // Each row is estimated as the font height plus 5 px; with a 12 px font, three
                // items give 51, so the box becomes 60 + 11 = 71.
                int height = lvWorkflows.Items.Count * (lvWorkflows.Font.Height + 5);
                if (height <= _hight)
                    gbWorkflows.FullHeight = _groupBoxHeight;
                else
                    gbWorkflows.FullHeight = _groupBoxHeight + (height - _hight);
                gbWorkflows.Height = gbWorkflows.FullHeight;
            }
        }

        public bool NoNesting
        {
            get { return _NoNesting; }
            set
            {
                // Only visibility changes; hidden boxes keep their Height, and SetPositions still
                // reserves that space.
                _NoNesting = value;
                gbPrinter.Visible = !_NoNesting;
                gbMedia.Visible = !_NoNesting;
                gbNestingParameters.Visible = !_NoNesting;
                gbWorkflows.Visible = !_NoNesting;
            }
        }

        public NestingFastAreaGeneral()
        {
            // Init needs the designer-created controls, and the direct OnCollapseExpand call
            // stacks the boxes once, replacing the fixed designer locations.
            InitializeComponent();
            Init();
            OnCollapseExpand(this, new EventArgs());
            SetLocalisedStrings();
        }

        private void Init()
        {
            SuspendLayout();
            try
            {
                gbPrinter.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductEnclosingLineColor);
                gbMedia.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductEnclosingLineColor);
                gbNestingParameters.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductEnclosingLineColor);
                gbWorkflows.LineColor = ProductPalette.Current.GetColor(ProductColors.ProductEnclosingLineColor);

                // These points are relative to each group box once the control is added below;
                // adding it to a box also takes it out of this control's own Controls, where
                // InitializeComponent put it.
                lblPrinter.Location = new Point(20, 28);
                lblMedia.Location = new Point(20, 28);
                lblNestingParameters.Location = new Point(20, 28);
                lvWorkflows.Location = new Point(20, 28);

                gbPrinter.Controls.Add(lblPrinter);
                gbMedia.Controls.Add(lblMedia);
                gbNestingParameters.Controls.Add(lblNestingParameters);
                gbWorkflows.Controls.Add(lvWorkflows);

                // Keeps the single column 23 px narrower than the list; OnResize repeats the same
                // rule.
                columnWorkflows.Width = lvWorkflows.Width - 23;
            }
            finally {
                ResumeLayout();
            }
        }

        private void OnResize(object sender, EventArgs e)
        {
            columnWorkflows.Width = lvWorkflows.Width - 23;
        }

        private void OnCollapseExpand(object sender, EventArgs e)
        {
            SetPositions();
        }

        /// <summary>
        /// Clears any item as soon as it is selected, so the list never holds a selection.
        /// </summary>
        private void OnSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
                e.Item.Selected = false;
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            SetPositions();
        }

        /// <summary>
        /// The text is measured on one line, its width is divided by the label width with the
        /// fraction dropped, and the result is multiplied by the line height. For example, 450 px
        /// of text in a 200 px label with 12 px lines gives 2 × 12 = 24, and text narrower than the
        /// label gives 0.
        /// </summary>
        private int GetHeight(Label lbl, string strText)
        {
            Graphics g = lbl.CreateGraphics();
            SizeF sizeOfText = g.MeasureString(strText, lbl.Font);
            int widthOfText = (int)(sizeOfText.Width / lbl.Width);
            g.Dispose();
            return (int)(widthOfText * sizeOfText.Height);
        }

        /// <summary>
        /// Places the lower three boxes under gbPrinter, each one after the box above it plus that
        /// box's bottom margin; gbPrinter's own Top is left unchanged.
        /// </summary>
        private void SetPositions()
        {
            int nextTop = gbPrinter.Top + gbPrinter.Height + gbPrinter.Margin.Bottom;
            gbMedia.Top = nextTop;

            nextTop += gbMedia.Height + gbMedia.Margin.Bottom;
            gbNestingParameters.Top = nextTop;

            nextTop += gbNestingParameters.Height + gbNestingParameters.Margin.Bottom;
            gbWorkflows.Top = nextTop;

            nextTop += gbWorkflows.Height + gbWorkflows.Margin.Bottom;
        }

        private void SetLocalisedStrings()
        {
            gbPrinter.Title = Resources.GUIElements_NedstingFastAreaGeneral_Printer;
            gbMedia.Title = Resources.GUIElements_NedstingFastAreaGeneral_Media;
            gbNestingParameters.Title = Resources.GUIElements_NedstingFastAreaGeneral_NestingParameters;
            gbWorkflows.Title = Resources.GUIElements_NedstingFastAreaGeneral_Workflows;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires each box's ShowHideChanged and SizeChanged to the restacking handlers and adds
        /// every control directly to this control; Init later moves the value controls into their
        /// boxes.
        /// </summary>
        private void InitializeComponent()
        {
            lblName = new Label();
            gbPrinter = new QUARORIOGroupBox();
            gbMedia = new QUARORIOGroupBox();
            gbNestingParameters = new QUARORIOGroupBox();
            gbWorkflows = new QUARORIOGroupBox();
            lvWorkflows = new ListView();
            columnWorkflows = new ColumnHeader();
            lblPrinter = new Label();
            lblMedia = new Label();
            lblNestingParameters = new Label();
            SuspendLayout();

            lblName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblName.Font = new Font("Verdana", 11F, FontStyle.Bold, GraphicsUnit.Pixel);
            lblName.ForeColor = Color.FromArgb(0, 70, 185);
            lblName.ImeMode = ImeMode.NoControl;
            lblName.Location = new Point(10, 10);
            lblName.Name = "lblName";
            lblName.Size = new Size(301, 30);
            lblName.TabIndex = 18;
            lblName.Text = "Nesting Name";

            gbPrinter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbPrinter.FullHeight = _groupBoxHeight;
            gbPrinter.LineColor = Color.FromArgb(181, 203, 224);
            gbPrinter.Location = new Point(3, 43);
            gbPrinter.Name = "gbPrinter";
            gbPrinter.Open = true;
            gbPrinter.Size = new Size(301, _groupBoxHeight);
            gbPrinter.TabIndex = 19;
            gbPrinter.Title = "Printer";
            gbPrinter.TitleColor = Color.FromArgb(0, 70, 185);
            gbPrinter.ShowHideChanged += OnCollapseExpand;
            gbPrinter.SizeChanged += OnSizeChanged;

            gbMedia.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbMedia.FullHeight = _groupBoxHeight;
            gbMedia.LineColor = Color.FromArgb(181, 203, 224);
            gbMedia.Location = new Point(3, 128);
            gbMedia.Name = "gbMedia";
            gbMedia.Open = true;
            gbMedia.Size = new Size(301, _groupBoxHeight);
            gbMedia.TabIndex = 20;
            gbMedia.Title = "Media";
            gbMedia.TitleColor = Color.FromArgb(0, 70, 185);
            gbMedia.ShowHideChanged += OnCollapseExpand;
            gbMedia.SizeChanged += OnSizeChanged;

            gbNestingParameters.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbNestingParameters.FullHeight = _groupBoxHeight;
            gbNestingParameters.LineColor = Color.FromArgb(181, 203, 224);
            gbNestingParameters.Location = new Point(3, 214);
            gbNestingParameters.Name = "gbNestingParameters";
            gbNestingParameters.Open = true;
            gbNestingParameters.Size = new Size(301, _groupBoxHeight);
            gbNestingParameters.TabIndex = 21;
            gbNestingParameters.Title = "Nesting Parameters";
            gbNestingParameters.TitleColor = Color.FromArgb(0, 70, 185);
            gbNestingParameters.ShowHideChanged += OnCollapseExpand;
            gbNestingParameters.SizeChanged += OnSizeChanged;

            gbWorkflows.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            gbWorkflows.FullHeight = _groupBoxHeight;
            gbWorkflows.LineColor = Color.FromArgb(181, 203, 224);
            gbWorkflows.Location = new Point(3, 352);
            gbWorkflows.Name = "gbWorkflows";
            gbWorkflows.Open = true;
            gbWorkflows.Size = new Size(301, _groupBoxHeight);
            gbWorkflows.TabIndex = 22;
            gbWorkflows.Title = "Workflows";
            gbWorkflows.TitleColor = Color.FromArgb(0, 70, 185);
            gbWorkflows.ShowHideChanged += OnCollapseExpand;
            gbWorkflows.SizeChanged += OnSizeChanged;

            lvWorkflows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvWorkflows.BackColor = Color.White;
            lvWorkflows.BorderStyle = BorderStyle.None;
            lvWorkflows.Columns.AddRange(new ColumnHeader[] { columnWorkflows });
            lvWorkflows.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            lvWorkflows.ForeColor = Color.Black;
            lvWorkflows.HeaderStyle = ColumnHeaderStyle.None;
            lvWorkflows.ImeMode = ImeMode.NoControl;
            lvWorkflows.Location = new Point(13, 554);
            lvWorkflows.MultiSelect = false;
            lvWorkflows.Name = "lvWorkflows";
            lvWorkflows.Size = new Size(256, 100);
            lvWorkflows.TabIndex = 24;
            lvWorkflows.UseCompatibleStateImageBehavior = false;
            lvWorkflows.View = View.Details;

            lblPrinter.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblPrinter.AutoSize = true;
            lblPrinter.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            lblPrinter.ImeMode = ImeMode.NoControl;
            lblPrinter.Location = new Point(22, 77);
            lblPrinter.Name = "lblPrinter";
            lblPrinter.Size = new Size(41, 12);
            lblPrinter.TabIndex = 25;
            lblPrinter.Text = "Printer";

            lblMedia.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblMedia.AutoSize = true;
            lblMedia.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            lblMedia.ImeMode = ImeMode.NoControl;
            lblMedia.Location = new Point(22, 162);
            lblMedia.Name = "lblMedia";
            lblMedia.Size = new Size(38, 12);
            lblMedia.TabIndex = 26;
            lblMedia.Text = "Media";

            lblNestingParameters.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblNestingParameters.Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            lblNestingParameters.ImeMode = ImeMode.NoControl;
            lblNestingParameters.Location = new Point(22, 245);
            lblNestingParameters.Name = "lblNestingParameters";
            lblNestingParameters.Size = new Size(199, 29);
            lblNestingParameters.TabIndex = 27;
            lblNestingParameters.Text = "Nesting  Parameters";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.Transparent;
            Controls.Add(lblNestingParameters);
            Controls.Add(lblMedia);
            Controls.Add(lblPrinter);
            Controls.Add(lvWorkflows);
            Controls.Add(gbWorkflows);
            Controls.Add(gbNestingParameters);
            Controls.Add(gbMedia);
            Controls.Add(gbPrinter);
            Controls.Add(lblName);
            Font = new Font("Verdana", 8.25F);
            Name = "NestingFastAreaGeneral";
            Size = new Size(307, 638);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
