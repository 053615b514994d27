using System;

using System.Windows.Forms;
using System.Drawing;

using QUARORIO.BasicTypes;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;

namespace QUARORIO.CP.JobImageDlg.ImageTools {
    public partial class CropWidthHeightControl : UserControl {
        readonly Font _defaultFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="CropWidthHeightControl"/> class.
        /// </summary>
        public CropWidthHeightControl() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Captured after InitializeComponent, so the default is the designer-configured font
            // that ShouldSerializeFont and ResetFont compare against.
            _defaultFont = Font;
        }

        private void DisposePrivate() {
            _defaultFont.Dispose();
        }

        /// <summary>
        /// Gets or sets the font of the text displayed by the control.
        /// </summary>
        public override Font Font {
            get {
                return base.Font;
            }
            set {
                base.Font = value;
            }
        }

        /// <summary>
        /// Found by the designer by name; the font is serialized only when it differs from that
        /// default.
        /// </summary>
        private bool ShouldSerializeFont() {
            return !Font.Equals(_defaultFont);
        }

        /// <summary>
        /// Resets the font of the text displayed by the control back to the default property value.
        /// </summary>
        public override void ResetFont() {
            Font = _defaultFont;
        }

        /// <summary>
        /// Gets or sets unit
        /// </summary>
        public string Unit {
            // Only the height field is read; the setter keeps both fields equal, initially "mm".
            get { return _stringEditHeight.DisplayString; }
            set {
                _stringEditHeight.DisplayString = value;
                _stringEditWidth.DisplayString = value;
            }            
        }
    }
}
