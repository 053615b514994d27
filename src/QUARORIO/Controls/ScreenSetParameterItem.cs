/*
 * Presents one screen-set row made of four sub-item controls for colour, format, angle and dot
 * shape, and exposes their values as pass-through properties. SetData fills the sub-items from a
 * ScreenSetListViewItem, and GetData builds a new one from them and adds the row Id. Selecting the
 * row puts the format and angle sub-items into edit view, and deselecting takes them out, which is
 * when the format sub-item commits its edit. Changes reported by the format and angle sub-items
 * are re-raised as FormatChangedEvent and AngleChangedEvent with the row Id and colour name. Each
 * sub-item's mouse click is routed to the row's click handling and context menu.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Diagnostics;

using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

using QUARORIO.Tools.Attributes;
using QUARORIO.Controls.Properties;

namespace QUARORIO.Controls
{
    public class ScreenSetParameterItem : QuarorioListViewItem
    {
        /// <summary>
        /// Four adjacent placeholders with no separators, the same pattern the format sub-item uses
        /// to append a decimal separator and two zeros to a whole number.
        /// </summary>
        internal const string DISPLY_2DP_DOUBLE_FORMAT = "{0}{1}{2}{3}";

        /// <summary>
        /// Guid.Empty marks a row not bound to any data item; the data constructor sets the Id only
        /// when the source Id is non-empty, and SetData never touches it.
        /// </summary>
        private Guid mId = Guid.Empty;
        /// <summary>
        /// Cached so the DotShape setter can skip relabelling the sub-item when the value is
        /// unchanged.
        /// </summary>
        private DotForm mDotShape;

        private IContainer components = null;
        private ScreenSetParameterColorSubItem mColorSubItem;
        private ScreenSetParameterFormatSubItem mFormatSubItem;
        private ScreenSetParameterAngleSubItem mAngleSubItem;
        private ScreenSetParameterDotShapeSubItem mDotShapeSubItem;

        /// <summary>
        /// Handler type for both row events; the arguments carry the row Id and colour name, not
        /// the changed value.
        /// </summary>
        public delegate void ScreenSetParameterHandler(object sender, ScreenSetParameterEventArgs e);
        public event ScreenSetParameterHandler AngleChangedEvent;
        public event ScreenSetParameterHandler FormatChangedEvent;

        #region Public Properties
        public Guid Id
        {
            get { return this.mId; }
            set {
                this.mId = value;
                
            }
        }

        public bool ScreenColourVisible
        {
            get
            {
                return mColorSubItem.ScreenColourVisible;
            }
            set
            {
                mColorSubItem.ScreenColourVisible = value;
            }
        }

        public Color ScreenColour
        {
            get
            {
                return mColorSubItem.ScreenColour;
            }
            set
            {
                mColorSubItem.ScreenColour = value;
            }
        }

        public String ColourName
        {
            get
            {
                return mColorSubItem.ColourName;
            }
            set
            {
                mColorSubItem.ColourName = value;
                
            }
        }

        public ScreenSizeUnit FormatUnit
        {
            get
            {
                return mFormatSubItem.FormatUnit;
            }
            set
            {
                mFormatSubItem.FormatUnit = value;
            }
        }

        public double FormatValue
        {
            get
            {
                return mFormatSubItem.FormatValue;
            }
            set
            {
                mFormatSubItem.FormatValue = value;
            }
        }

        public double MinFormatValue
        {
            get { return mFormatSubItem.MinFormatValue; }
            set { mFormatSubItem.MinFormatValue = value; }
        }

        public double MaxFormatValue
        {
            get { return mFormatSubItem.MaxFormatValue; }
            set { mFormatSubItem.MaxFormatValue = value; }
        }

        /// <summary>
        /// Making the format sub-item read-only also forces its edit view off, so selecting the row
        /// no longer opens its editor.
        /// </summary>
        public bool FormatReadOnly
        {
            get { return mFormatSubItem.ReadOnly; }
            set { mFormatSubItem.ReadOnly = value; }
        }

        public Double[] AngleValues
        {
            get
            {
                return mAngleSubItem.AngleValues;
            }
            set
            {
                mAngleSubItem.AngleValues = value;
            }
        }

        public double AngleValue
        {
            get
            {
                return mAngleSubItem.AngleValue;
            }
            set
            {
                mAngleSubItem.AngleValue = value;
            }
        }

        public double MinAngleValue
        {
            get { return mAngleSubItem.MinAngleValue; }
            set { mAngleSubItem.MinAngleValue = value; }
        }

        public double MaxAngleValue
        {
            get {return mAngleSubItem.MaxAngleValue; }
            set
            {
                // Sets a floor of 89.5 for the maximum: assigning 45 stores 89.5, and assigning
                // 120 stores 120.
                if (value > 89.5)
                    mAngleSubItem.MaxAngleValue = value;
                else
                    mAngleSubItem.MaxAngleValue = 89.5;
            }
        }

        public bool AngleReadOnly
        {
            get { return mAngleSubItem.ReadOnly; }
            set { mAngleSubItem.ReadOnly = value; }
        }

        public ScreenSetParameterAngleSubItem.AngleEditMode AngleEditModeStyle
        {
            get
            {
                return mAngleSubItem.EditModeStyle;
            }
            set
            {
                mAngleSubItem.EditModeStyle = value;
            }
        }

        public DotForm DotShape
        {
            get
            {
                return mDotShape;
            }
            set
            {
                // Compared against the cached field, so on a fresh row, assigning DotForm's
                // default value leaves the designer label "Euclidian" in place.
                if (mDotShape != value)
                {
                    mDotShape = value;
                    mDotShapeSubItem.DotShapeName = QUARORIOLabelAttribute.GetLabelForEnumItem(this.mDotShape);
                }
            }
        }

        public bool DotShapeVisible
        {
            get { return mDotShapeSubItem.Visible; }
            set { mDotShapeSubItem.Visible = value; }
        }
        #endregion

        #region Constructors
        public ScreenSetParameterItem()
        {
            InitializeComponent();
        }


        /// <summary>
        /// With a null source or an empty Id, SetData is skipped, and the sub-items keep their
        /// designer defaults: Cyan, lpcm, 0 and "Euclidian".
        /// </summary>
        public ScreenSetParameterItem(ScreenSetListViewItem iItem)
        {
            InitializeComponent();
            if (iItem != null && iItem.Id != Guid.Empty)
            {
                this.Id = iItem.Id;
                this.SetData(iItem);
            }
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// Id is not copied, so a refilled row keeps its current Id. FormatUnit is set before
        /// FormatValue because the value setter rebuilds the format label using the editor's
        /// current unit.
        /// </summary>
        public void SetData(ScreenSetListViewItem iItem)
        {
            if (iItem != null)
            {
                this.ScreenColourVisible = iItem.ScreenColourVisible;
                this.ScreenColour = iItem.ScreenColour;
                this.ColourName = iItem.ColourName;
                this.FormatUnit = iItem.FormatUnit;
                this.FormatValue = iItem.FormatValue;
                this.MinFormatValue = iItem.MinFormatValue;
                this.MaxFormatValue = iItem.MaxFormatValue;
                this.AngleValues = iItem.AngleValues;
                this.AngleValue = iItem.AngleValue;
                this.DotShape = iItem.DotShape;
                this.MinAngleValue = iItem.MinAngleValue;
                // Goes through the clamping setter, so a source maximum below 89.5 is read back by
                // GetData as 89.5.
                this.MaxAngleValue = iItem.MaxAngleValue;
                this.AngleEditModeStyle = iItem.AngleEditModeStyle;
            }
        }

        /// <summary>
        /// Builds a new item on each call, mirroring SetData field for field and adding Id, so
        /// SetData(GetData()) on another row copies everything except the Id.
        /// </summary>
        public ScreenSetListViewItem GetData()
        {
            ScreenSetListViewItem retItem = new ScreenSetListViewItem();
            
            if (retItem != null)
            {
                retItem.Id = this.Id;
                retItem.ScreenColourVisible = this.ScreenColourVisible;
                retItem.ScreenColour = this.ScreenColour;
                retItem.ColourName = this.ColourName;
                retItem.FormatUnit = this.FormatUnit;
                retItem.FormatValue = this.FormatValue;
                retItem.MinFormatValue = this.MinFormatValue;
                retItem.MaxFormatValue = this.MaxFormatValue;
                retItem.AngleValues = this.AngleValues;
                retItem.AngleValue = this.AngleValue;
                retItem.DotShape = this.DotShape;
                retItem.MinAngleValue = this.MinAngleValue;
                retItem.MaxAngleValue = this.MaxAngleValue;
                retItem.AngleEditModeStyle = this.AngleEditModeStyle;
            }
            return retItem;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Shared by all four sub-items: the row's click event is raised first, and a right click
        /// then also opens the context menu.
        /// </summary>
        private void SubItemMouseClicked(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.SendItemClickedEvent(e);

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                this.DisplayContextMenu(e);
        }

        /// <summary>
        /// The event argument is ignored; listeners get the row Id and colour name, and the new
        /// value is available through FormatValue.
        /// </summary>
        void FormatSubItemScreenSizeChanged(object sender, ScreenEdit.EventArgsScreenSizeValue e)
        {
            if (FormatChangedEvent != null)
            {
                ScreenSetParameterEventArgs args = new ScreenSetParameterEventArgs(this.mId, this.mColorSubItem.ColourName);
                FormatChangedEvent(this, args);
            }
        }

        /// <summary>
        /// Same pattern as the format handler, for angle changes; the new value is available
        /// through AngleValue.
        /// </summary>
        void AngleSubItemAngleValueChanged(object sender, EventArgs e)
        {
            if (AngleChangedEvent != null)
            {
                ScreenSetParameterEventArgs args = new ScreenSetParameterEventArgs(this.mId, this.mColorSubItem.ColourName);
                AngleChangedEvent(this, args);
            }
        }

        /// <summary>
        /// A read-only format sub-item stays in display mode even though edit view is requested
        /// here.
        /// </summary>
        private void ScreenSetParameterItemSelectedEvent(object sender, EventArgs e)
        {
            mAngleSubItem.EditView = true;
            mFormatSubItem.EditView = true;
        }

        /// <summary>
        /// Turning the format sub-item's edit view off commits its editor value, which can raise
        /// FormatChangedEvent from this row during deselection.
        /// </summary>
        private void ScreenSetParameterItemItemDeselectedEvent(object sender, EventArgs e)
        {
            Trace.TraceInformation(string.Format("{0} : {1} : {2}", this.GetType().ToString(), "FormatScreenSizeChanged2", "Upon Deselect - this should happen"));
            mAngleSubItem.EditView = false;
            mFormatSubItem.EditView = false;
        }
        #endregion

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class; the sub-items in Controls are disposed
            // by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mAngleSubItem = new QUARORIO.Controls.ScreenSetParameterAngleSubItem();
            this.mFormatSubItem = new QUARORIO.Controls.ScreenSetParameterFormatSubItem();
            this.mColorSubItem = new QUARORIO.Controls.ScreenSetParameterColorSubItem();
            this.mDotShapeSubItem = new QUARORIO.Controls.ScreenSetParameterDotShapeSubItem();
            this.SuspendLayout();
            // 
            // mAngleSubItem
            // 
            this.mAngleSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mAngleSubItem.AngleValue = 0D;
            this.mAngleSubItem.AngleValues = null;
            this.mAngleSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mAngleSubItem.EditModeStyle = QUARORIO.Controls.ScreenSetParameterAngleSubItem.AngleEditMode.Combo;
            this.mAngleSubItem.EditView = false;
            this.mAngleSubItem.Location = new System.Drawing.Point(211, 0);
            this.mAngleSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mAngleSubItem.MaxAngleValue = 10000D;
            this.mAngleSubItem.MinAngleValue = 0D;
            this.mAngleSubItem.Name = "mAngleSubItem";
            this.mAngleSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mAngleSubItem.ReadOnly = false;
            this.mAngleSubItem.ShowToolTips = true;
            this.mAngleSubItem.Size = new System.Drawing.Size(149, 23);
            this.mAngleSubItem.TabIndex = 2;
            this.mAngleSubItem.AngleValueChanged += new System.EventHandler(this.AngleSubItemAngleValueChanged);
            this.mAngleSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(this.SubItemMouseClicked);
            // 
            // mFormatSubItem
            // 
            this.mFormatSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFormatSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mFormatSubItem.EditView = false;
            this.mFormatSubItem.FormatUnit = QUARORIO.BasicTypes.Types.ScreenSizeUnit.lpcm;
            this.mFormatSubItem.FormatValue = 0D;
            this.mFormatSubItem.Location = new System.Drawing.Point(116, 0);
            this.mFormatSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mFormatSubItem.MaxFormatValue = 10000D;
            this.mFormatSubItem.MinFormatValue = 0D;
            this.mFormatSubItem.Name = "mFormatSubItem";
            this.mFormatSubItem.Padding = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.mFormatSubItem.ReadOnly = false;
            this.mFormatSubItem.ShowToolTips = true;
            this.mFormatSubItem.Size = new System.Drawing.Size(95, 23);
            this.mFormatSubItem.TabIndex = 1;
            this.mFormatSubItem.FormatScreenSizeChangedEvent += new QUARORIO.Controls.ScreenEdit.ScreenSizeValueChanged(this.FormatSubItemScreenSizeChanged);
            this.mFormatSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(this.SubItemMouseClicked);
            // 
            // mColorSubItem
            // 
            this.mColorSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mColorSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mColorSubItem.ColourName = "Cyan";
            this.mColorSubItem.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mColorSubItem.Location = new System.Drawing.Point(1, 1);
            this.mColorSubItem.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
            this.mColorSubItem.Name = "mColorSubItem";
            this.mColorSubItem.Padding = new System.Windows.Forms.Padding(3);
            this.mColorSubItem.ScreenColour = System.Drawing.Color.Cyan;
            this.mColorSubItem.ScreenColourVisible = true;
            this.mColorSubItem.ShowToolTips = true;
            this.mColorSubItem.Size = new System.Drawing.Size(115, 21);
            this.mColorSubItem.TabIndex = 0;
            this.mColorSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(this.SubItemMouseClicked);
            // 
            // mDotShapeSubItem
            // 
            this.mDotShapeSubItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDotShapeSubItem.BackColor = System.Drawing.Color.Transparent;
            this.mDotShapeSubItem.DotShapeName = "Euclidian";
            this.mDotShapeSubItem.Location = new System.Drawing.Point(360, 0);
            this.mDotShapeSubItem.Margin = new System.Windows.Forms.Padding(0);
            this.mDotShapeSubItem.Name = "mDotShapeSubItem";
            this.mDotShapeSubItem.Padding = new System.Windows.Forms.Padding(3);
            this.mDotShapeSubItem.ShowToolTips = true;
            this.mDotShapeSubItem.Size = new System.Drawing.Size(118, 23);
            this.mDotShapeSubItem.TabIndex = 3;
            this.mDotShapeSubItem.SubItemMouseClickedEvent += new System.Windows.Forms.MouseEventHandler(this.SubItemMouseClicked);
            // 
            // ScreenSetParameterItem
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mDotShapeSubItem);
            this.Controls.Add(this.mAngleSubItem);
            this.Controls.Add(this.mFormatSubItem);
            this.Controls.Add(this.mColorSubItem);
            this.Name = "ScreenSetParameterItem";
            this.Size = new System.Drawing.Size(478, 23);
            this.ItemSelectedEvent += new System.EventHandler(this.ScreenSetParameterItemSelectedEvent);
            this.ItemDeselectedEvent += new System.EventHandler(this.ScreenSetParameterItemItemDeselectedEvent);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
