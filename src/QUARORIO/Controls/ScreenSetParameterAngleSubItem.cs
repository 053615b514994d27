/*
 * Shows an angle as a bold formatted label in a list-view row. When the row enters edit view, the
 * label is replaced by either a drop-down of preset angles (Combo mode) or a numeric edit box
 * (Spin mode). Setting AngleValue writes both the combo selection and the numeric field, so
 * changing mode keeps the same angle. EditModeStyle moves the change subscription between the two
 * editors and re-applies EditView to refresh visibility; ReadOnly forces edit view off. Clicks on
 * the label, the icons or the panel are forwarded through SendSubItemMouseClickedEvent.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
  public class ScreenSetParameterAngleSubItem : QuarorioListViewSubItem
  {
    private bool mEditView;
    private ScreenSetParameterAngleSubItem.AngleEditMode mEditModeStyle;
    private IContainer components;
    private QuarorioSeparatorComboBox mAngleComboBox;
    private Label mAngleLabel;
    private PictureBox mComboPictureBox;
    private PictureBox mSpinPictureBox;
    private DoubleEdit mAngleDoubleEdit;
    private bool mReadOnly = true;

    /// <summary>
    /// The getter returns null rather than an empty array when the list is empty. The setter saves
    /// the current angle and reselects it after refilling, because Clear drops the selection; a
    /// null value just leaves the list empty.
    /// </summary>
    public double[] AngleValues
    {
      get
      {
        double[] array = (double[]) null;
        if (this.mAngleComboBox.Items != null && this.mAngleComboBox.Items.Count > 0)
          array = (double[]) new ArrayList((ICollection) this.mAngleComboBox.Items).ToArray(typeof (double));
        return array;
      }
      set
      {
        double angleValue = this.AngleValue;
        this.mAngleComboBox.Items.Clear();
        if (value == null)
          return;
        foreach (object obj in value)
          this.mAngleComboBox.Items.Add(obj);
        this.AngleValue = angleValue;
      }
    }

    /// <summary>
    /// In Combo mode the getter returns 0.0 while nothing is selected. In Spin mode it reads the
    /// numeric field directly.
    /// </summary>
    public double AngleValue
    {
      get
      {
        double angle = 0.0;
        if (this.mEditModeStyle == ScreenSetParameterAngleSubItem.AngleEditMode.Combo)
        {
          if (this.mAngleComboBox.SelectedItem != null)
            angle = (double) this.mAngleComboBox.SelectedItem;
        }
        else
          angle = this.mAngleDoubleEdit.Value;
        return angle;
      }
      set
      {
        // Uses exact == comparison, so a value not in the list leaves the earlier selection in
        // place; if equal items repeat, the last one is selected.
        foreach (object selectedItem in this.mAngleComboBox.Items)
        {
          if ((double) selectedItem == value)
            this.mAngleComboBox.SelectedItem = selectedItem;
        }
        this.mAngleDoubleEdit.Value = value;
        // The label is built from the numeric field's value read back after assignment, not from
        // the argument.
        this.mAngleLabel.Text = this.ConvertDoubleToDisplayString(this.mAngleDoubleEdit.Value);
      }
    }

    public double MinAngleValue
    {
      get
      {
        return this.mAngleDoubleEdit.MinVal;
      }
      set
      {
        this.mAngleDoubleEdit.MinVal = value;
      }
    }

    public double MaxAngleValue
    {
      get
      {
        return this.mAngleDoubleEdit.MaxVal;
      }
      set
      {
        this.mAngleDoubleEdit.MaxVal = value;
      }
    }

    /// <summary>
    /// Re-applying EditView with the current flag makes its setter close edit view and hide or show
    /// the mode icons for the new state.
    /// </summary>
    public bool ReadOnly
    {
      get
      {
        return this.mReadOnly;
      }
      set
      {
        if (value == this.mReadOnly)
          return;
        this.mReadOnly = value;
        this.EditView = this.mEditView;
      }
    }

    /// <summary>
    /// A request to enter edit view is ignored while read-only, and the flag is stored as false.
    /// </summary>
    public bool EditView
    {
      get
      {
        return this.mEditView;
      }
      set
      {
        try
        {
          if (!this.mReadOnly)
          {
            // In Spin mode, leaving or re-entering edit view while editable pushes the numeric field's
            // value through the change handler so the label and listeners catch up.
            if (this.mEditView && this.mEditModeStyle == ScreenSetParameterAngleSubItem.AngleEditMode.Spin)
            {
              this.mAngleDoubleEdit.ToString();
              this.AngleDoubleEditDoubleChanged(this, new EventArgsDoubleValue(this.mAngleDoubleEdit.Value, true));
            }
            this.mEditView = value;
          }
          else
            this.mEditView = false;
          if (this.mEditView)
          {
            this.mAngleLabel.Visible = false;
            this.mComboPictureBox.Visible = false;
            this.mSpinPictureBox.Visible = false;
            if (this.mEditModeStyle == ScreenSetParameterAngleSubItem.AngleEditMode.Combo)
            {
              this.mAngleComboBox.Visible = true;
              this.mAngleDoubleEdit.Visible = false;
            }
            else
            {
              this.mAngleDoubleEdit.ShowValue(false);
              this.mAngleComboBox.Visible = false;
              this.mAngleDoubleEdit.Visible = true;
            }
          }
          else
          {
            // Outside edit view only the icon of the active mode is shown, and only when the item
            // is editable.
            this.mAngleLabel.Visible = true;
            if (this.mEditModeStyle == ScreenSetParameterAngleSubItem.AngleEditMode.Combo)
            {
              this.mSpinPictureBox.Visible = false;
              this.mComboPictureBox.Visible = !this.mReadOnly;
            }
            else
            {
              this.mSpinPictureBox.Visible = !this.mReadOnly;
              this.mComboPictureBox.Visible = false;
            }
            this.mAngleComboBox.Visible = false;
            this.mAngleDoubleEdit.Visible = false;
          }
        }
        catch (FormatException ex)
        {
          Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "EditView-Set", ex.Message));
        }
        catch (Exception ex)
        {
          Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "EditView-Set", ex.Message));
          throw;
        }
      }
    }

    /// <summary>
    /// Returning early on an unchanged value keeps a handler from being attached twice.
    /// InitializeComponent subscribes the combo handler, which matches the default Combo mode.
    /// </summary>
    public ScreenSetParameterAngleSubItem.AngleEditMode EditModeStyle
    {
      get
      {
        return this.mEditModeStyle;
      }
      set
      {
        if (value == this.mEditModeStyle)
          return;
        this.mEditModeStyle = value;
        if (this.mEditModeStyle == ScreenSetParameterAngleSubItem.AngleEditMode.Combo)
        {
          this.mAngleComboBox.SelectedValueChanged += new EventHandler(this.AngleComboBoxSelectedValueChanged);
          this.mAngleDoubleEdit.DoubleChanged -= new DoubleEdit.ValueChanged(this.AngleDoubleEditDoubleChanged);
        }
        else
        {
          this.mAngleComboBox.SelectedValueChanged -= new EventHandler(this.AngleComboBoxSelectedValueChanged);
          this.mAngleDoubleEdit.DoubleChanged += new DoubleEdit.ValueChanged(this.AngleDoubleEditDoubleChanged);
        }
        this.EditView = this.mEditView;
      }
    }

    public event EventHandler AngleValueChanged;

    public ScreenSetParameterAngleSubItem()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The format is "0.00", so 7 becomes "7.00" and 12.5 becomes "12.50". The '.' placeholder is
    /// rendered with the current culture's separator.
    /// </summary>
    private string ConvertDoubleToDisplayString(double iValue)
    {
      NumberFormatInfo numberFormatInfo = new NumberFormatInfo();
      return iValue.ToString(string.Format("0{0}00", numberFormatInfo.NumberDecimalSeparator));
    }

    private void MouseClicked(object sender, MouseEventArgs e)
    {
      this.SendSubItemMouseClickedEvent(e);
    }

    private void AngleComboBoxSelectedValueChanged(object sender, EventArgs e)
    {
      if (this.mAngleComboBox.SelectedItem != null)
        this.mAngleLabel.Text = this.ConvertDoubleToDisplayString((double) this.mAngleComboBox.SelectedItem);
      if (this.AngleValueChanged == null)
        return;
      this.AngleValueChanged(this, e);
    }

    /// <summary>
    /// The label is refreshed and AngleValueChanged is raised only when UpdateAngleLabelText
    /// reports that the text differed, so repeated equal values raise nothing; the label is then
    /// overwritten with the plain "0.00" form.
    /// </summary>
    private void AngleDoubleEditDoubleChanged(object sender, EventArgsDoubleValue e)
    {
      if (!this.UpdateAngleLabelText())
        return;
      this.mAngleLabel.Text = this.ConvertDoubleToDisplayString(this.mAngleDoubleEdit.Value);
      if (this.AngleValueChanged == null)
        return;
      this.AngleValueChanged(this, e);
    }

    /// <summary>
    /// Pads the invariant-format value to at least two decimals: "7" becomes "7.00", "7.5" becomes
    /// "7.50", and "7.25" or longer is kept as is. It then fills the resource format with empty
    /// units. It returns true only when this changed the label text.
    /// </summary>
    private bool UpdateAngleLabelText()
    {
      bool textChanged = false;
      NumberFormatInfo provider = new NumberFormatInfo();
      string s = Convert.ToString(this.mAngleDoubleEdit.Value, provider);
      int separatorIndex = s.IndexOf(provider.NumberDecimalSeparator);
      if (separatorIndex < 0)
        s = string.Format("{0}{1}{2}{3}", s, provider.NumberDecimalSeparator, decimal.Zero.ToString(), decimal.Zero.ToString());
      else if (separatorIndex == s.Length - 2)
        s = s + decimal.Zero.ToString();
      string labelText = string.Format(QuarorioControlResources.ValueUnitsFormat, s, string.Empty);
      if (!this.mAngleLabel.Text.Equals(labelText))
      {
        this.mAngleLabel.Text = labelText;
        textChanged = true;
      }
      return textChanged;
    }

    private void SpinPictureBoxEnabledChanged(object sender, EventArgs e)
    {
      // Picks the icon from this control's Enabled state rather than from the picture box that
      // raised the event.
      if (this.Enabled)
        this.mSpinPictureBox.BackgroundImage = Properties.Resources.QUARORIOSpin;
      else
        this.mSpinPictureBox.BackgroundImage = Properties.Resources.QUARORIOSpin_disabled;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.mAngleComboBox.DataSource = null;
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.mAngleComboBox = new QuarorioSeparatorComboBox();
      this.mAngleLabel = new Label();
      this.mComboPictureBox = new PictureBox();
      this.mSpinPictureBox = new PictureBox();
      this.mAngleDoubleEdit = new DoubleEdit();
      ((ISupportInitialize) this.mComboPictureBox).BeginInit();
      ((ISupportInitialize) this.mSpinPictureBox).BeginInit();
      this.SuspendLayout();
      this.mAngleComboBox.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
      this.mAngleComboBox.AutoAdjustItemHeight = false;
      this.mAngleComboBox.AutoSizeDropDownWidth = true;
      this.mAngleComboBox.BackColor = Color.White;
      this.mAngleComboBox.DrawMode = DrawMode.OwnerDrawVariable;
      this.mAngleComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.mAngleComboBox.Font = new Font("Verdana", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
      this.mAngleComboBox.ForeColor = Color.Black;
      this.mAngleComboBox.FormattingEnabled = true;
      this.mAngleComboBox.Location = new Point(3, 2);
      this.mAngleComboBox.Margin = new Padding(0, 2, 0, 1);
      this.mAngleComboBox.Name = "mAngleComboBox";
      this.mAngleComboBox.ParentDatagridViewRowIndex = 0;
      this.mAngleComboBox.SeparatorColor = SystemColors.ControlDark;
      this.mAngleComboBox.SeparatorHeight = 1;
      this.mAngleComboBox.SeparatorMargin = new Padding(1, 0, 1, 0);
      this.mAngleComboBox.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
      this.mAngleComboBox.ShowToolTip = true;
      this.mAngleComboBox.Size = new Size(130, 22);
      this.mAngleComboBox.TabIndex = 2;
      this.mAngleComboBox.UseBackColorForDisabledState = false;
      this.mAngleComboBox.SelectedValueChanged += new EventHandler(this.AngleComboBoxSelectedValueChanged);
      this.mAngleLabel.AutoEllipsis = true;
      this.mAngleLabel.BackColor = Color.Transparent;
      this.mAngleLabel.Dock = DockStyle.Fill;
      this.mAngleLabel.Font = new Font("Verdana", 11f, FontStyle.Bold, GraphicsUnit.Pixel);
      this.mAngleLabel.ImageAlign = ContentAlignment.MiddleLeft;
      this.mAngleLabel.Location = new Point(3, 1);
      this.mAngleLabel.Margin = new Padding(3, 3, 1, 3);
      this.mAngleLabel.Name = "mAngleLabel";
      this.mAngleLabel.Padding = new Padding(3, 0, 0, 0);
      this.mAngleLabel.Size = new Size(130, 21);
      this.mAngleLabel.TabIndex = 3;
      this.mAngleLabel.Text = "Angle";
      this.mAngleLabel.TextAlign = ContentAlignment.MiddleLeft;
      this.mAngleLabel.UseCompatibleTextRendering = true;
      this.mAngleLabel.MouseClick += new MouseEventHandler(this.MouseClicked);
      this.mComboPictureBox.BackgroundImage = (Image) Properties.Resources.QUARORIOCombo;
      this.mComboPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.mComboPictureBox.Dock = DockStyle.Right;
      this.mComboPictureBox.Location = new Point(114, 1);
      this.mComboPictureBox.Margin = new Padding(1, 2, 10, 3);
      this.mComboPictureBox.Name = "mComboPictureBox";
      this.mComboPictureBox.Size = new Size(19, 21);
      this.mComboPictureBox.TabIndex = 4;
      this.mComboPictureBox.TabStop = false;
      this.mComboPictureBox.MouseClick += new MouseEventHandler(this.MouseClicked);
      this.mSpinPictureBox.BackgroundImage = (Image) Properties.Resources.QUARORIOSpin;
      this.mSpinPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
      this.mSpinPictureBox.Dock = DockStyle.Right;
      this.mSpinPictureBox.ImeMode = ImeMode.NoControl;
      this.mSpinPictureBox.Location = new Point(99, 1);
      this.mSpinPictureBox.Margin = new Padding(1, 2, 8, 3);
      this.mSpinPictureBox.Name = "mSpinPictureBox";
      this.mSpinPictureBox.Size = new Size(15, 21);
      this.mSpinPictureBox.TabIndex = 5;
      this.mSpinPictureBox.TabStop = false;
      this.mSpinPictureBox.Visible = false;
      this.mSpinPictureBox.EnabledChanged += new EventHandler(this.SpinPictureBoxEnabledChanged);
      this.mSpinPictureBox.MouseClick += new MouseEventHandler(this.MouseClicked);
      this.mAngleDoubleEdit.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
      this.mAngleDoubleEdit.BackColor = Color.White;
      this.mAngleDoubleEdit.Font = new Font("Verdana", 11f, FontStyle.Regular, GraphicsUnit.Pixel);
      this.mAngleDoubleEdit.ForeColor = Color.Black;
      this.mAngleDoubleEdit.Location = new Point(3, 3);
      this.mAngleDoubleEdit.Margin = new Padding(3, 3, 2, 3);
      this.mAngleDoubleEdit.Name = "mAngleDoubleEdit";
      this.mAngleDoubleEdit.Size = new Size(132, 23);
      this.mAngleDoubleEdit.TabIndex = 6;
      this.mAngleDoubleEdit.Visible = false;
      this.AutoScaleMode = AutoScaleMode.None;
      this.Controls.Add((Control) this.mAngleDoubleEdit);
      this.Controls.Add((Control) this.mSpinPictureBox);
      this.Controls.Add((Control) this.mComboPictureBox);
      this.Controls.Add((Control) this.mAngleLabel);
      this.Controls.Add((Control) this.mAngleComboBox);
      this.Name = "ScreenSetParameterAngleSubItem";
      this.Padding = new Padding(3, 1, 3, 1);
      this.Size = new Size(136, 23);
      this.MouseClick += new MouseEventHandler(this.MouseClicked);
      ((ISupportInitialize) this.mComboPictureBox).EndInit();
      ((ISupportInitialize) this.mSpinPictureBox).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Combo is the zero value and therefore the starting mode.
    /// </summary>
    public enum AngleEditMode
    {
      Combo,
      Spin,
    }
  }
}
