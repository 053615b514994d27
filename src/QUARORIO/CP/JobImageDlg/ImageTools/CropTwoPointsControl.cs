using System.Drawing;
using System.Windows.Forms;
using QUARORIO.BasicTypes;
using QUARORIO.Controls;
using QUARORIO.Shared.Measurement;
 
namespace QUARORIO.CP.JobImageDlg.ImageTools {
    public partial class CropTwoPointsControl : UserControl {
        readonly Font _defaultFont;

        /// <summary>
        /// Initializes a new instance of the <see cref="CropTwoPointsControl"/> class.
        /// </summary>
        public CropTwoPointsControl() {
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
        /// The Windows Forms designer finds this by name and writes the font out only when it
        /// differs from that default.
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
            // Only the Y field is read; the setter keeps all four fields equal, initially "mm".
            get { return _stringEditY.DisplayString; }
            set {
                _stringEditY.DisplayString = value;
                _stringEditWidth.DisplayString = value;
                _stringEditHeight.DisplayString = value;
                _stringEditX.DisplayString = value;
            }
        }
    }
}
