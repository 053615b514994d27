using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Cell host of Spin editor control which allows the entry of numeric values.
    /// Don't create manually. Used for displaying controls in DataGridView cells
    /// </summary>    
    [Guid("9ABD5EE7-A3E0-4a2f-B6CF-438C23366D77")]
    public class QuarorioSpinEditor : BaseQuarorioEditorControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SpinNumericUpDown numericUpDown;

        #region Atributes

        /// <summary>
        /// Reference to the value of the control
        /// </summary>
        public override Object EditingControlFormattedValue
        {
            get
            {
                // Formats with the control's CultureInfo, and the setter parses with the same
                // culture, so the text round-trips.
                return this.numericUpDown.Value.ToString(CultureInfo);
            }
            set
            {
                // Throws FormatException for text the culture cannot parse; NumericUpDown throws
                // ArgumentOutOfRangeException for a value outside Minimum..Maximum.
                this.numericUpDown.Value = decimal.Parse(value.ToString(), CultureInfo);
            }
        }

        public decimal Value
        {
            get { return this.numericUpDown.Value; }
            set { this.numericUpDown.Value = value; }
        }

        public decimal Minimum
        {
            get { return this.numericUpDown.Minimum; }
            set { this.numericUpDown.Minimum = value; }
        }

        public decimal Maximum
        {
            get { return this.numericUpDown.Maximum; }
            set { this.numericUpDown.Maximum = value; }
        }

        public decimal Increment
        {
            get { return this.numericUpDown.Increment; }
            set { this.numericUpDown.Increment = value; }
        }

        public int DecimalPlaces
        {
            get { return this.numericUpDown.DecimalPlaces; }
            set { this.numericUpDown.DecimalPlaces = value; }
        }
        
        public Color NumericControlBackColor
        {
            get { return this.numericUpDown.BackColor; }
            set { this.numericUpDown.BackColor = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of the control
        /// </summary>
        public QuarorioSpinEditor()
        {
            InitializeComponent();
            // Pressing Enter in the spinner commits the value to the grid cell through
            // EditingValueChanged.
            this.numericUpDown.EnterKey += numericUpDown_EnterKey; 
            
        }
        #endregion
        /// <summary>
        /// Method used to initialize the control with its value and attribute parameters
        /// </summary>
        /// <param name="initialFormatedValue"></param>
        /// <param name="attributeParams"></param>
        public override void InitializeWithAttributeParams(object initialFormatedValue, string attributeParams)
        {
            base.InitializeWithAttributeParams(initialFormatedValue, attributeParams);

            Dictionary<string, string> value = BaseQuarorioEditorControl.GetInitializationPropertyValues(attributeParams);

            if (value.ContainsKey("Increment"))
            {
                // The Increment setting is parsed with a fixed dot separator rather than the
                // current culture, so "0.25" gives 0.25 even where the culture uses a comma.
                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                decimal increment = Convert.ToDecimal(value["Increment"], nfi);
                
                numericUpDown.Increment = increment;
            }

            if(value.ContainsKey("NumericControlBackColor"))
            {
                ColorConverter myColorConverter = new ColorConverter();
                // Accepts any string ColorConverter understands, such as a known colour name.
                numericUpDown.BackColor = (Color)myColorConverter.ConvertFromString(value["NumericControlBackColor"]);
            }
       
            // Unlike Increment, the initial cell value is parsed with the control's CultureInfo.
            decimal outValue = (decimal)this.Parse(initialFormatedValue.ToString());

            // NumericUpDown rejects values outside Minimum..Maximum, so an out-of-range initial
            // value is ignored and the spinner keeps its current value.
            if (outValue <= numericUpDown.Maximum && outValue >= numericUpDown.Minimum )
            {
                numericUpDown.Value = outValue;
            }
        }

        /// <summary>
        /// Method used to parse the value of the control
        /// </summary>
        public override object Parse(object value)
        {
            // A null value gives null; any other value must parse in CultureInfo.
            if (value != null)
            {
                return decimal.Parse(value.ToString(), CultureInfo);
            }
            else
                return null;
        }

        /// <summary>
        /// Method used to handle the pressing of the key
        /// </summary>        
        private void numericUpDown_EnterKey(object sender, EventArgs e)
        {
            this.EditingValueChanged();            
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuarorioSpinEditor));
            this.numericUpDown = new QUARORIO.Controls.PropertyControls.SpinNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // numericUpDown
            // 
            this.numericUpDown.DecimalPlaces = 2;
            resources.ApplyResources(this.numericUpDown, "numericUpDown");
            this.numericUpDown.Name = "numericUpDown";
            // 
            // QuarorioSpinEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.numericUpDown);
            this.Name = "QuarorioSpinEditor";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
