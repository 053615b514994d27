/*
 * A compact color picker that shows the current CMYK color in a swatch panel docked on the left,
 * with a drop-down button docked on the right. Clicking the button passes the current color to a
 * CMYKColorEditor, with this control as the service provider; GetService returns the control
 * itself as the IWindowsFormsEditorService. DropDownControl places a DropDownHolder below the
 * control and runs its modal loop. CloseDropDown copies the editor control's color back through
 * SelectedColor, which repaints the swatch and raises ColorSelectionChangedEvent only when the
 * value actually differs.
 */
using System;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using QUARORIO.Shared.Colors;
using QUARORIO.Tools;
namespace QUARORIO.Controls.CMYKColorPicker
{
    public class CMYKColorPickerButtonCtrl : System.Windows.Forms.ContainerControl, IServiceProvider, IWindowsFormsEditorService
    {
        #region Constructor 

        public CMYKColorPickerButtonCtrl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            //
            // Hook the events of the PickerButton that is the picker button
            //
            _pickerButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this._pickerButton_MouseDown);
            _pickerButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this._pickerButton_MouseUp);

            //
            // Instance the color editor
            //
            _editor = new CMYKColorEditor();

            //
            // Finally, add to the Controls collection
            //														
            this.Controls.Add(this._panelSelectedColor);
            this.Controls.Add(this._pickerButton);
            // The designer paints the swatch grey, so it is overwritten here with the initial
            // _selectedColor to keep the panel in step with the property.
            _panelSelectedColor.BackColor = _selectedColor.Color;

        }
        #endregion

        #region Public

        public event EventHandler<ColorSelectionChangedEventArgs> ColorSelectionChangedEvent;

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public BraraNexCMYK SelectedColor
        {
            get
            {
                return _selectedColor;
            }
            set
            {
                // Because of this equality guard, assigning an unchanged value neither repaints
                // the swatch nor raises the event. DoDropDown relies on this when it reassigns the
                // color CloseDropDown already set.
                if (!_selectedColor.Equals(value))
                {
                    _selectedColor = value;
                    _panelSelectedColor.BackColor = _selectedColor.Color;
                    ColorSelectionChangedEventArgs args = new ColorSelectionChangedEventArgs(_selectedColor);
                    EventsHelper.FireAsync(ColorSelectionChangedEvent, this, args);
                }
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// Make sure the drop down editor is disposed
        /// </summary>
        void PrivateDispose()
        {
            _editor.Dispose();
        }

        /// <summary>
        /// Handles the mouse up event of the picker button
        /// </summary>
        private void _pickerButton_MouseUp(object sender, MouseEventArgs e)
        {
            // With DropDown true, as the designer sets it, the editor opens on mouse down and this
            // handler does nothing. When DropDown is false, the editor opens on left-button
            // release instead.
            if (e.Button == MouseButtons.Left && !this._pickerButton.DropDown)
            {
                this.Focus();
                this.DoDropDown();
            }
        }

        /// <summary>
        /// Handles the mouse down event of the picker button
        /// </summary>
        private void _pickerButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && this._pickerButton.DropDown)
            {
                this.Focus();
                this.DoDropDown();
            }
        }

        /// <summary>
        /// do drop down on mouse click
        /// </summary>
        private void DoDropDown()
        {
            // During EditValue, CloseDropDown may already have set SelectedColor from the editor
            // control. This second assignment of the returned value raises no further event if the
            // two values match.
            SelectedColor = (BraraNexCMYK)_editor.EditValue(this, SelectedColor);
        }

        #endregion

        #region IWindowsFormsEditorService
        /// <summary>
        /// IWindowsFormsEditorService
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void IWindowsFormsEditorService.CloseDropDown()
        {
            // The visibility check makes a repeated close a no-op. The Synchronized attribute
            // serializes calls on this instance.
            if (_dropDownHolder != null && _dropDownHolder.Visible)
            {
                // The color is read before the component is detached with SetComponent(null),
                // while the editor control is still in place.
                this.SelectedColor = _editor.EditorControl.SelectedColor;
                _dropDownHolder.SetComponent(null);
                _dropDownHolder.Visible = false;
            }
        }

        /// <summary>
        /// IWindowsFormsEditorService
        /// </summary>
        void IWindowsFormsEditorService.DropDownControl(Control control)
        {

            // The holder is created lazily on the first drop-down and reused after that.
            if (_dropDownHolder == null)
            {
                _dropDownHolder = new DropDownHolder();
            }

            control.RightToLeft = this.RightToLeft;
            _dropDownHolder.Visible = false;
            _dropDownHolder.SetComponent(control);
            control.BackColor = this.BackColor;
            control.ForeColor = this.ForeColor;
            Rectangle bounds = this.Bounds;
            Size size = _dropDownHolder.Size;

            // The parent's client origin in screen coordinates, plus this control's Bounds, gives
            // the control's own screen position. This requires a non-null Parent.
            Point location = Parent.PointToScreen(new Point(0, 0));
            Rectangle rectangle = Screen.GetWorkingArea(Control.MousePosition);

            if (this.RightToLeft == RightToLeft.No)
            {
                // The holder's right edge is aligned with the control's right edge and then
                // clamped to the working area. Example: working area X=0, Width=1920, holder 200
                // wide, control right edge at 1900 gives Max(0,1700)=1700 and Min(1720,1700)=1700.
                location.X = Math.Min((rectangle.X + rectangle.Width) - size.Width, Math.Max(rectangle.X, (location.X + bounds.X + bounds.Width) - size.Width));
            }
            else
            {
                // In right-to-left layout the holder's left edge is aligned with the control's
                // left edge, using the same horizontal clamping.
                location.X = Math.Min((rectangle.X + rectangle.Width) - size.Width, Math.Max(rectangle.X, location.X + bounds.X));
            }

            // The holder opens directly below the control, and its vertical position is not
            // clamped to the screen.
            location.Y += bounds.Y + bounds.Height;
            _dropDownHolder.SetBounds(location.X, location.Y, size.Width, size.Height);
            _dropDownHolder.Visible = true;
            _dropDownHolder.FocusComponent();
            _dropDownHolder.DoModalLoop();
        }

        /// <summary>
        /// IWindowsFormsEditorService
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // This control is passed as the dialog's owner.
            return dialog.ShowDialog(this);
        }

        /// <summary>
        /// IServiceProvider
        /// </summary>
        object IServiceProvider.GetService(System.Type serviceType)
        {
            // This is the only service offered; every other service type gets null.
            if (serviceType == typeof(IWindowsFormsEditorService))
            {
                return this;
            }
            return null;
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The editor is disposed only on the explicit disposing path, together with the
                // designer components.
                PrivateDispose();
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        #endregion

        private CMYKColorEditor _editor;
        private DropDownHolder _dropDownHolder = null;
        private BraraNexCMYK _selectedColor = new BraraNexCMYK(0, 0, 0, 100);
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _panelSelectedColor;
        private PickerButton _pickerButton;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._panelSelectedColor = new System.Windows.Forms.Panel();
            this._pickerButton = new PickerButton();
            this.SuspendLayout();
            // 
            // _panelSelectedColor
            // 
            this._panelSelectedColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(156)))), ((int)(((byte)(156)))), ((int)(((byte)(156)))));
            this._panelSelectedColor.Dock = System.Windows.Forms.DockStyle.Left;
            this._panelSelectedColor.Location = new System.Drawing.Point(0, 0);
            this._panelSelectedColor.Name = "_panelSelectedColor";
            this._panelSelectedColor.Size = new System.Drawing.Size(32, 23);
            this._panelSelectedColor.TabIndex = 0;
            // 
            // _pickerButton
            // 
            this._pickerButton.Dock = System.Windows.Forms.DockStyle.Right;
            this._pickerButton.DropDown = true;
            this._pickerButton.Location = new System.Drawing.Point(33, 0);
            this._pickerButton.Name = "_pickerButton";
            this._pickerButton.Size = new System.Drawing.Size(16, 23);
            this._pickerButton.TabIndex = 0;
            this._pickerButton.TabStop = false;
            this._pickerButton.Text = "|";
            this._pickerButton.UseVisualStyleBackColor = false;
            // 
            // CMYKColorPickerButtonCtrl
            //
            this.Size = new System.Drawing.Size(48, 23);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
