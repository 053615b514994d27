/*
 * A list row control that shows one screen's settings through five sub-controls that
 * InitializeComponent creates: colour, format, angle, screened state and status. Apart from Id,
 * every value property reads and writes a sub-control directly, so the row keeps no copy of its
 * own and InitializeComponent must run before any of them is used, which both constructors ensure.
 * SetData pushes an ImageScreenSetListViewItem into the sub-controls, and GetData reads them back
 * into a new one. Changes in the format, angle and screened sub-controls are raised again as row
 * events that carry the row Id and colour name. Selecting the row switches those three
 * sub-controls into edit view.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Controls
{
    public partial class ImageScreenSetParameterItem : QuarorioListViewItem
    {
        internal const string DISPLY_2DP_DOUBLE_FORMAT = "{0}{1}{2}{3}";

        /// <summary>
        /// Set only through DrawFocusRect; OnPaint draws the dotted focus rectangle only when this
        /// is true and the row is selected.
        /// </summary>
        private bool _drawFocusRect;

        /// <summary>
        /// Kept on the row rather than in a sub-control; SetData leaves it alone, and every change
        /// event carries it.
        /// </summary>
        private Guid mId = Guid.Empty;

        public bool DrawFocusRect { set { _drawFocusRect = value; } }

        /// <summary>
        /// Shared by the three change events below; the arguments hold only the row Id and colour
        /// name, not the new value.
        /// </summary>
        public delegate void ScreenSetParameterHandler(object sender, ScreenSetParameterEventArgs e);
        public event ScreenSetParameterHandler AngleChangedEvent;
        public event ScreenSetParameterHandler FormatChangedEvent;
        public event ScreenSetParameterHandler ScreenedChangedEvent;

        public Guid Id { get => mId; set => mId = value; }

        public Color ScreenColour { get => mColorSubItem.ScreenColour; set => mColorSubItem.ScreenColour = value; }

        public string ColourName { get => mColorSubItem.ColourName; set => mColorSubItem.ColourName = value; }

        public ScreenSizeUnit FormatUnit { get => mFormatSubItem.FormatUnit; set => mFormatSubItem.FormatUnit = value; }

        public double FormatValue { get => mFormatSubItem.FormatValue; set => mFormatSubItem.FormatValue = value; }

        public double MinFormatValue { get => mFormatSubItem.MinFormatValue; set => mFormatSubItem.MinFormatValue = value; }

        public double MaxFormatValue { get => mFormatSubItem.MaxFormatValue; set => mFormatSubItem.MaxFormatValue = value; }

        public bool FormatReadOnly { get => mFormatSubItem.ReadOnly; set => mFormatSubItem.ReadOnly = value; }

        public double[] AngleValues { get => mAngleSubItem.AngleValues; set => mAngleSubItem.AngleValues = value; }

        public double AngleValue { get => mAngleSubItem.AngleValue; set => mAngleSubItem.AngleValue = value; }

        public double MinAngleValue { get => mAngleSubItem.MinAngleValue; set => mAngleSubItem.MinAngleValue = value; }

        public double MaxAngleValue { get => mAngleSubItem.MaxAngleValue; set => mAngleSubItem.MaxAngleValue = value; }

        public bool AngleReadOnly { get => mAngleSubItem.ReadOnly; set => mAngleSubItem.ReadOnly = value; }

        public ScreenSetParameterAngleSubItem.AngleEditMode AngleEditModeStyle { get => mAngleSubItem.EditModeStyle; set => mAngleSubItem.EditModeStyle = value; }

        public ScreenState ScreenedValue { get => mScreenedSubItem.ScreenedValue; set => mScreenedSubItem.ScreenedValue = value; }

        public ScreenState[] ScreenedValues { get => mScreenedSubItem.ScreenedValues; set => mScreenedSubItem.ScreenedValues = value; }

        public Image WarningImage { get => mStatusSubItem.WarningImage; set => mStatusSubItem.WarningImage = value; }

        public Image OkImage { get => mStatusSubItem.OkImage; set => mStatusSubItem.OkImage = value; }

        public bool ShowWarning { get => mStatusSubItem.ShowWarning; set => mStatusSubItem.ShowWarning = value; }

        public ImageScreenSetParameterItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When iItem is null or has an empty Id, the row keeps the designer defaults (for example
        /// a Cyan colour). Id is set here because SetData does not copy it.
        /// </summary>
        public ImageScreenSetParameterItem(ImageScreenSetListViewItem iItem)
        {
            InitializeComponent();

            if (iItem != null && iItem.Id != Guid.Empty)
            {
                Id = iItem.Id;
                SetData(iItem);
            }
        }

        /// <summary>
        /// Copies every value except Id and PrintOrder into the sub-controls. The ScreenedValues
        /// array reference is passed on as is, not copied. A null iItem changes nothing.
        /// </summary>
        public virtual void SetData(ImageScreenSetListViewItem iItem)
        {
            if (iItem != null)
            {
                ScreenColour = iItem.ScreenColour;
                ColourName = iItem.ColourName;
                FormatUnit = iItem.FormatUnit;
                FormatValue = iItem.FormatValue;
                MinFormatValue = iItem.MinFormatValue;
                MaxFormatValue = iItem.MaxFormatValue;
                AngleValue = iItem.AngleValue;
                MinAngleValue = iItem.MinAngleValue;
                MaxAngleValue = iItem.MaxAngleValue;
                ScreenedValues = iItem.ScreenedValues;
                ScreenedValue = iItem.ScreenedValue;
                ShowWarning = iItem.ShowWarning;
            }
        }

        /// <summary>
        /// Returns a new object on each call with Id filled in but PrintOrder left at 0.
        /// FormatValue passes through the item's rounding setter, so 12.125 in the control comes
        /// back as 12.13. ScreenedValues is the sub-control's own array reference, unlike the copy
        /// made by the copy constructor.
        /// </summary>
        public virtual ImageScreenSetListViewItem GetData()
        {
            ImageScreenSetListViewItem lResult = new ImageScreenSetListViewItem();

            if (lResult != null)
            {
                lResult.Id = Id;
                lResult.ScreenColour = ScreenColour;
                lResult.ColourName = ColourName;
                lResult.FormatUnit = FormatUnit;
                lResult.FormatValue = FormatValue;
                lResult.MinFormatValue = MinFormatValue;
                lResult.MaxFormatValue = MaxFormatValue;
                lResult.AngleValue = AngleValue;
                lResult.MinAngleValue = MinAngleValue;
                lResult.MaxAngleValue = MaxAngleValue;
                lResult.ScreenedValue = ScreenedValue;
                lResult.ScreenedValues = ScreenedValues;
                lResult.ShowWarning = ShowWarning;
            }

            return lResult;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base paint runs first, so the focus rectangle is drawn on top of it.
            base.OnPaint(e);

            if (IsSelected && _drawFocusRect)
            {
                // DrawRectangle covers width + 1 by height + 1 pixels. For the 616 x 27 designer
                // size this gives (1, 1, 613, 24), which covers x 1 to 614 and y 1 to 25 and
                // leaves a one-pixel margin on every side.
                Rectangle lRect = new Rectangle(ClientRectangle.X + 1,
                                                ClientRectangle.Y + 1,
                                                ClientRectangle.Width - 3,
                                                ClientRectangle.Height - 3);

                using (Pen lPen = new Pen(Color.Black))
                {
                    lPen.DashStyle = DashStyle.Dot;
                    e.Graphics.DrawRectangle(lPen, lRect);
                }
            }
        }

        /// <summary>
        /// All five sub-controls are wired to this handler. The click is always reported as an item
        /// click first; a right click then also opens the context menu.
        /// </summary>
        private void SubItemMouseClicked(object sender, MouseEventArgs e)
        {
            SendItemClickedEvent(e);
            if (e.Button == MouseButtons.Right)
            {
                DisplayContextMenu(e);
            }
        }


        /// <summary>
        /// The sub-control's argument is ignored, so listeners must read the new value back through
        /// FormatValue. The null check skips the work when no one has subscribed.
        /// </summary>
        private void FormatSubItemScreenSizeChanged(object sender, ScreenEdit.EventArgsScreenSizeValue e)
        {
            if (FormatChangedEvent != null)
            {
                ScreenSetParameterEventArgs lArgs = new ScreenSetParameterEventArgs(mId, mColorSubItem.ColourName);
                FormatChangedEvent.Invoke(this, lArgs);
            }
        }

        /// <summary>
        /// Same pattern as the format handler; listeners read AngleValue to get the new angle.
        /// </summary>
        private void AngleSubItemAngleValueChanged(object sender, EventArgs e)
        {
            if (AngleChangedEvent != null)
            {
                ScreenSetParameterEventArgs lArgs = new ScreenSetParameterEventArgs(mId, mColorSubItem.ColourName);
                AngleChangedEvent.Invoke(this, lArgs);
            }
        }

        /// <summary>
        /// Same pattern again; listeners read ScreenedValue for the new state.
        /// </summary>
        private void ScreenedSubItemValueChanged(object sender, EventArgs e)
        {
            if (ScreenedChangedEvent != null)
            {
                ScreenSetParameterEventArgs lArgs = new ScreenSetParameterEventArgs(mId, mColorSubItem.ColourName);
                ScreenedChangedEvent.Invoke(this, lArgs);
            }
        }

        /// <summary>
        /// Wired to ItemSelectedEvent in InitializeComponent. The colour and status sub-controls
        /// are not switched, since they have no edit view here.
        /// </summary>
        private void ScreenSetParameterItemSelectedEvent(object sender, EventArgs e)
        {
            mAngleSubItem.EditView = true;
            mFormatSubItem.EditView = true;
            mScreenedSubItem.EditView = true;
        }

        /// <summary>
        /// Reverses the selection handler so that only the selected row shows its editors.
        /// </summary>
        private void ScreenSetParameterItemItemDeselectedEvent(object sender, EventArgs e)
        {
            mAngleSubItem.EditView = false;
            mFormatSubItem.EditView = false;
            mScreenedSubItem.EditView = false;
        }
    }
}
