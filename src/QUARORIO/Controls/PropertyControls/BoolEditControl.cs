/*
 * A property-editor control that edits a two-choice value with a label and two radio buttons. The
 * constructor takes the two choice captions and InitData lays out and labels the controls. Value
 * holds the chosen caption as a string, and assigning it calls SetSelectedValue, which checks the
 * matching button. The font properties and the control accessors let a host restyle and reach the
 * parts.
 */
using System;
using System.Windows.Forms;

namespace QUARORIO.Controls.PropertyControls
{
    public partial class BoolEditControl : BaseEditControl
    {
        /// <summary>
        /// Choice captions: index 0 goes on rbFalse and index 1 on rbTrue. InitData reads both, so
        /// an array shorter than two throws IndexOutOfRangeException there.
        /// </summary>
        string[] _questionType;
        private string _value;
        System.Drawing.Font _nameFont;
        System.Drawing.Font _valueFont;

        public BoolEditControl(string[] questionType)
        {
            // InitializeComponent must run first because InitData writes into the controls it
            // creates and replaces their positions.
            InitializeComponent();
            _questionType = questionType;
            InitData();
        }

        #region Properties

        /// <summary>
        /// Font for the content
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Font ValueFont
        {
            get
            {
                return _valueFont;
            }
            set
            {
                _valueFont = value;
                rbFalse.Font = value;
                rbTrue.Font = value;
            }
        }

        /// <summary>
        /// Font for the name
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public System.Drawing.Font NameFont
        {
            get
            {
                return _nameFont;
            }
            set
            {
                _nameFont = value;
                lblMessage.Font = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override Label RowName
        {
            get { return this.lblMessage; }
        }

        [System.ComponentModel.Browsable(false)]
        public RadioButton FalseValue
        {
            get { return this.rbFalse; }
        }

        [System.ComponentModel.Browsable(false)]
        public RadioButton TrueValue
        {
            get { return this.rbTrue; }
        }

        [System.ComponentModel.Browsable(false)]
        public override object Value
        {
            // Returns the string last assigned here; clicking a radio button does not update it.
            get { return _value; }
            set
            {
                // A non-string value makes this cast throw InvalidCastException. Null passes and
                // leaves the buttons as they are.
                _value = (String)value;

                SetSelectedValue();
            }
        }

        #endregion

        #region Private Method

        private void InitData()
        {
            // These positions replace the ones from InitializeComponent: the label moves up, and
            // the buttons go to y 30 (true) and y 50 (false).
            lblMessage.Location = new System.Drawing.Point(15, 5);
            lblMessage.Text = PropertyEditorResource.lblMessage_Text_SelectValue;
            rbTrue.Location = new System.Drawing.Point(20, 30);
            rbFalse.Location = new System.Drawing.Point(20, 50);
            rbFalse.Text = _questionType[0];
            rbTrue.Text = _questionType[1];
        }

        #endregion

        #region Public Method

        public void SetSelectedValue()
        {
            if (_value != null)
            {
                // Only an exact, case-sensitive match with the first caption checks rbFalse. Every
                // other non-null string checks rbTrue, even one that matches neither caption.
                if (_value == _questionType[0])
                {
                    rbFalse.Checked = true;
                    return;
                }

                rbTrue.Checked = true;
            }
        }

        #endregion
    }
}
