/*
 * A combo box whose edit text cannot be typed into: every key press is swallowed, and when the
 * text matches no selected item it either selects the first item equal to it or falls back to the
 * initial text. While nothing is selected and the italic flag is set, the control switches to an
 * owned italic font, and any selection change brings back the regular one. The constructor must
 * call InitializeComponent first, since that is where the draw, text and key handlers are
 * attached. Both fonts belong to the control and are released in Dispose.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Font = System.Drawing.Font;

namespace QUARORIO.CP.Dialogs.StandardDialog
{
    public class ReadOnlyDropDownComboBox : ComboBox
    {
        private string _initialText = string.Empty;
        private bool _makeFirstItemItalic;
        private readonly Font _defaultRegular = new Font("Verdana", 11, FontStyle.Regular, GraphicsUnit.Pixel);
        private readonly Font _defaultItalic = new Font("Verdana", 11, FontStyle.Italic, GraphicsUnit.Pixel);

        public ReadOnlyDropDownComboBox()
        {
            InitializeComponent();
            DropDownStyle = ComboBoxStyle.DropDown;
            BackColor = Color.White;
            Font = _defaultRegular;
        }

        private void DisposePrivate()
        {
            _defaultRegular.Dispose();
            _defaultItalic.Dispose();
        }

        public override Font Font {
            get => base.Font;
            set => base.Font = value;
        }

        private bool ShouldSerializeFont()
        {
            // The designer writes Font out only when it differs from the regular default.
            return !Font.Equals(_defaultRegular);
        }

        public override void ResetFont()
        {
            Font = _defaultRegular;
        }

        public string InitialText {
            // The getter returns the current Text, not the value stored below.
            get => Text;
            set {
                // Kept so TextChanged can restore it when the text matches no item.
                _initialText = value;
                Text = value;
            }
        }

        public bool MakeFirstItemItalic {
            get => _makeFirstItemItalic;
            set {
                _makeFirstItemItalic = value;
                // Clearing the flag leaves whatever font is current in place.
                if (_makeFirstItemItalic) {
                    Font = _defaultItalic;
                }
            }
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            // Runs for every selection change, so selecting an item always ends the italic
            // display.
            Font = _defaultRegular;
            base.OnSelectedIndexChanged(e);
        }

        private void ReadOnlyDropDownComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Items are painted in a regular style of the control's font, so italics only show in
            // the edit text.
            if (_makeFirstItemItalic) {
                e.DrawBackground();
                var sComboText = ((ComboBox)sender).Items[e.Index].ToString();
                using (var font = new Font(((Control)sender).Font, FontStyle.Regular)) {
                    using (Brush brush = new SolidBrush(Color.Black)) {
                        e.Graphics.DrawString(sComboText, font, brush, e.Bounds.X, e.Bounds.Y);
                    }
                }
            }
        }

        private void ReadOnlyDropDownComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking the character handled stops it from reaching the edit box.
            e.Handled = true;
        }

        private void ReadOnlyDropDownComboBox_TextChanged(object sender, System.EventArgs e)
        {
            // For example, with items "A" and "B", text "B" selects index 1, while text "X" resets
            // the text to the initial text.
            if (SelectedIndex == -1) {
                if (_makeFirstItemItalic) {
                    Font = _defaultItalic;
                }

                var index = -1;
                // Items are compared to Text as strings, so a non-string item is skipped; the
                // first exact match wins.
                for (var i = 0; i < Items.Count; i++) {
                    if (string.Equals(Items[i] as string, Text)) {
                        index = i;
                        break;
                    }
                }
                if (index > -1) {
                    SelectedIndex = index;
                } else {
                    Text = _initialText;
                    // This calls the base directly, skipping the override above, so the italic
                    // font set earlier is kept.
                    base.OnSelectedIndexChanged(e);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base first: while it is taken down the control still measures its text with
            // its font, so the fonts are released after it.
            base.Dispose(disposing);
            if (disposing) {
                DisposePrivate();
                components?.Dispose();
            }
        }

        //Required designer variable.
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.DrawItem += this.ReadOnlyDropDownComboBox_DrawItem;
            this.TextChanged += this.ReadOnlyDropDownComboBox_TextChanged;
            this.KeyPress += this.ReadOnlyDropDownComboBox_KeyPress;
            this.ResumeLayout(false);
        }
    }
}
