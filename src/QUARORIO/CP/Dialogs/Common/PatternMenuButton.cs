/*
 * Provides a small button that opens a menu of pattern expressions and reports the chosen one
 * through PatternSelected. Init runs after the designer setup: it recolours the items from the
 * product palette, stores each expression in its item's Tag and wires the click handlers. CleanUp
 * unwires those handlers when the control is disposed. A left click toggles the menu beside the
 * button, and a menu click wraps the item's Tag string in PatternSelectEventArgs. The paint
 * handler draws an arrow on the button face.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Dialogs.Common
{
    public class PatternMenuButton : UserControl
    {
        /// <summary>
        /// A public delegate field, not an event: subscribe with +=, but any code holding the
        /// control can also replace or invoke it.
        /// </summary>
        public EventHandler<PatternSelectEventArgs> PatternSelected;

        private IContainer components;
        private Button _menuButton;
        private ContextMenuStrip _menuButtonContextMenuStrip;
        private QuarorioToolStripMenuItem _anyStringToolStripMenuItem;
        private QuarorioToolStripMenuItem _anyCharacterToolStripMenuItem;
        private QuarorioToolStripSeparator quarorioToolStripSeparator1;
        private QuarorioToolStripMenuItem _imageNameToolStripMenuItem;
        private QuarorioToolStripMenuItem _imageNameLimitedLengthToolStripMenuItem;
        private QuarorioToolStripSeparator quarorioToolStripSeparator2;
        private QuarorioToolStripMenuItem _identifiersToolStripMenuItem;
        private QuarorioToolStripMenuItem _mappingToolStripMenuItem;
        private ToolTip _buttonToolTip;
        
        public PatternMenuButton()
        {
            InitializeComponent();
            Init();
        }
        
        #region Methods
        
        /// <summary>
        /// Must run after InitializeComponent, whose item fields it uses and whose black fore
        /// colour it replaces with the palette caption colour. Each handler is removed before it is
        /// added, so a second call still leaves one subscription per item, not two.
        /// </summary>
        private void Init()
        {
            this._anyStringToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);
            this._anyCharacterToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);
            this._imageNameToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);
            this._imageNameLimitedLengthToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);
            this._identifiersToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);
            this._mappingToolStripMenuItem.ForeColor = ProductPalette.Current.GetColor(ProductColors.TextCaptionForeColor);

            this._anyStringToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._anyCharacterToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._imageNameToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._imageNameLimitedLengthToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._identifiersToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._mappingToolStripMenuItem.Click -= new EventHandler(_mappingToolStripMenuItem_Click);
            
            // These Tag strings are exactly what MenuItem_Click sends as the Expression. The
            // mapping item gets no Tag and has its own handler instead.
            this._anyStringToolStripMenuItem.Tag = "*";
            this._anyCharacterToolStripMenuItem.Tag = "?";
            this._imageNameToolStripMenuItem.Tag = "<title>";
            this._imageNameLimitedLengthToolStripMenuItem.Tag = "<title:10>";
            this._identifiersToolStripMenuItem.Tag = "<color|Cyan|Magenta|Yellow|Black>";
            
            this._anyStringToolStripMenuItem.Click += new EventHandler(MenuItem_Click);
            this._anyCharacterToolStripMenuItem.Click += new EventHandler(MenuItem_Click);
            this._imageNameToolStripMenuItem.Click += new EventHandler(MenuItem_Click);
            this._imageNameLimitedLengthToolStripMenuItem.Click += new EventHandler(MenuItem_Click);
            this._identifiersToolStripMenuItem.Click += new EventHandler(MenuItem_Click);
            this._mappingToolStripMenuItem.Click += new EventHandler(_mappingToolStripMenuItem_Click);
        }

        /// <summary>
        /// Undoes the subscriptions made in Init and is called from Dispose.
        /// </summary>
        private void CleanUp()
        {
            this._anyStringToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._anyCharacterToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._imageNameToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._imageNameLimitedLengthToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._identifiersToolStripMenuItem.Click -= new EventHandler(MenuItem_Click);
            this._mappingToolStripMenuItem.Click -= new EventHandler(_mappingToolStripMenuItem_Click);
        }

        #endregion

        #region Events

        /// <summary>
        /// Only the left button is handled here; because the strip is also the button's
        /// ContextMenuStrip, Windows Forms opens it on a right click. A visible menu is hidden.
        /// Otherwise the menu opens at the button's top-right corner in this control's coordinates,
        /// e.g. a button at Left 0, Width 24, Top 0 opens it at (24, 0).
        /// </summary>
        private void _menuButton_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (_menuButton.ContextMenuStrip.Visible == false)
                {
                    this._menuButton.ContextMenuStrip.Show(this, new Point(this._menuButton.Left + this._menuButton.Width, this._menuButton.Top));
                }
                else
                {
                    this._menuButton.ContextMenuStrip.Visible = false;
                }
            }
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem _item = sender as ToolStripMenuItem;

            // Nothing is raised when there is no subscriber or the clicked item carries no Tag.
            if (PatternSelected != null && _item.Tag != null)
            {
                PatternSelectEventArgs _args = new PatternSelectEventArgs();
                _args.Expression = _item.Tag.ToString();

                PatternSelected(this, _args);
            }
        }

        private void _mappingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Not implemented yet.");
        }

        /// <summary>
        /// Draws a filled black triangle with a vertical edge from (9,5) to (9,19) and its tip at
        /// (16,12), an arrow pointing right toward where the menu opens.
        /// </summary>
        private void _menuButton_Paint(object sender, PaintEventArgs e)
        {
            Point[] _points = new Point[3];
            _points[0] = new Point(9, 5);
            _points[1] = new Point(9, 19);
            _points[2] = new Point(16, 12);

            e.Graphics.FillPolygon(new SolidBrush(Color.Black), _points);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Handlers are detached and designer components disposed only on explicit disposal, not
        /// during finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CleanUp();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the button, its context menu and its tooltip. Texts and layout come from the
        /// resources, and the ForeColor set here is replaced later by Init.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PatternMenuButton));
            this._menuButton = new Button();
            this._menuButtonContextMenuStrip = new ContextMenuStrip(this.components);
            this._anyStringToolStripMenuItem = new QuarorioToolStripMenuItem();
            this._anyCharacterToolStripMenuItem = new QuarorioToolStripMenuItem();
            this.quarorioToolStripSeparator1 = new QuarorioToolStripSeparator();
            this._imageNameToolStripMenuItem = new QuarorioToolStripMenuItem();
            this._imageNameLimitedLengthToolStripMenuItem = new QuarorioToolStripMenuItem();
            this.quarorioToolStripSeparator2 = new QuarorioToolStripSeparator();
            this._identifiersToolStripMenuItem = new QuarorioToolStripMenuItem();
            this._mappingToolStripMenuItem = new QuarorioToolStripMenuItem();
            this._buttonToolTip = new ToolTip(this.components);
            this._menuButtonContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // _menuButton
            // 
            this._menuButton.ContextMenuStrip = this._menuButtonContextMenuStrip;
            resources.ApplyResources(this._menuButton, "_menuButton");
            this._menuButton.Name = "_menuButton";
            this._buttonToolTip.SetToolTip(this._menuButton, resources.GetString("_menuButton.ToolTip"));
            this._menuButton.UseVisualStyleBackColor = true;
            this._menuButton.Paint += new PaintEventHandler(this._menuButton_Paint);
            this._menuButton.MouseClick += new MouseEventHandler(this._menuButton_MouseClick);
            // 
            // _menuButtonContextMenuStrip
            // 
            this._menuButtonContextMenuStrip.BackColor = Color.Transparent;
            this._menuButtonContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this._anyStringToolStripMenuItem,
                this._anyCharacterToolStripMenuItem,
                this.quarorioToolStripSeparator1,
                this._imageNameToolStripMenuItem,
                this._imageNameLimitedLengthToolStripMenuItem,
                this.quarorioToolStripSeparator2,
                this._identifiersToolStripMenuItem,
                this._mappingToolStripMenuItem});
            this._menuButtonContextMenuStrip.Name = "contextMenuStrip1";
            resources.ApplyResources(this._menuButtonContextMenuStrip, "_menuButtonContextMenuStrip");
            // 
            // _anyStringToolStripMenuItem
            // 
            resources.ApplyResources(this._anyStringToolStripMenuItem, "_anyStringToolStripMenuItem");
            this._anyStringToolStripMenuItem.ForeColor = Color.Black;
            this._anyStringToolStripMenuItem.Name = "_anyStringToolStripMenuItem";
            this._anyStringToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // _anyCharacterToolStripMenuItem
            // 
            resources.ApplyResources(this._anyCharacterToolStripMenuItem, "_anyCharacterToolStripMenuItem");
            this._anyCharacterToolStripMenuItem.ForeColor = Color.Black;
            this._anyCharacterToolStripMenuItem.Name = "_anyCharacterToolStripMenuItem";
            this._anyCharacterToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // quarorioToolStripSeparator1
            // 
            this.quarorioToolStripSeparator1.Name = "quarorioToolStripSeparator1";
            resources.ApplyResources(this.quarorioToolStripSeparator1, "quarorioToolStripSeparator1");
            // 
            // _imageNameToolStripMenuItem
            // 
            resources.ApplyResources(this._imageNameToolStripMenuItem, "_imageNameToolStripMenuItem");
            this._imageNameToolStripMenuItem.ForeColor = Color.Black;
            this._imageNameToolStripMenuItem.Name = "_imageNameToolStripMenuItem";
            this._imageNameToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // _imageNameLimitedLengthToolStripMenuItem
            // 
            resources.ApplyResources(this._imageNameLimitedLengthToolStripMenuItem, "_imageNameLimitedLengthToolStripMenuItem");
            this._imageNameLimitedLengthToolStripMenuItem.ForeColor = Color.Black;
            this._imageNameLimitedLengthToolStripMenuItem.Name = "_imageNameLimitedLengthToolStripMenuItem";
            this._imageNameLimitedLengthToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // quarorioToolStripSeparator2
            // 
            this.quarorioToolStripSeparator2.Name = "quarorioToolStripSeparator2";
            resources.ApplyResources(this.quarorioToolStripSeparator2, "quarorioToolStripSeparator2");
            // 
            // _identifiersToolStripMenuItem
            // 
            resources.ApplyResources(this._identifiersToolStripMenuItem, "_identifiersToolStripMenuItem");
            this._identifiersToolStripMenuItem.ForeColor = Color.Black;
            this._identifiersToolStripMenuItem.Name = "_identifiersToolStripMenuItem";
            this._identifiersToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // _mappingToolStripMenuItem
            // 
            resources.ApplyResources(this._mappingToolStripMenuItem, "_mappingToolStripMenuItem");
            this._mappingToolStripMenuItem.ForeColor = Color.Black;
            this._mappingToolStripMenuItem.Name = "_mappingToolStripMenuItem";
            this._mappingToolStripMenuItem.Padding = new Padding(0, 2, 0, 2);
            // 
            // PatternMenuButton
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this._menuButton);
            resources.ApplyResources(this, "$this");
            this.Name = "PatternMenuButton";
            this._menuButtonContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// Carries the Tag string of the selected menu item, such as * or &lt;title:10&gt;, to
    /// PatternSelected subscribers.
    /// </summary>
    public class PatternSelectEventArgs : EventArgs
    {
        #region Fields

        private string _expression;

        #endregion

        #region Properties

        public string Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        #endregion
    }
}
