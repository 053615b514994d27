/*
 * A white header strip, at most 24 pixels tall, whose three labels' horizontal positions callers
 * set independently. The font present after designer setup serves as the baseline for designer
 * serialization and reset.
 */
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.Controls
{
    public partial class QueueHeader : UserControl
    {
        #region Fields

        private readonly Font _defaultFont;

        #endregion

        #region Constructors

        public QueueHeader()
        {
            InitializeComponent();
            // Read after InitializeComponent, so the baseline includes any font applied from
            // resources.
            _defaultFont = Font;
        }

        #endregion

        #region Properties

        #region Public

        /// <summary>
        /// Write-only; each setter moves only X and keeps the label's current Y.
        /// </summary>
        public int InfoHeaderLeft
        {
            set
            {
                _headerLeft.Location = new Point(value, _headerLeft.Location.Y);
            }
        }

        public int PrinterHeaderLeft
        {
            set
            {
                _headerCenter.Location = new Point(value, _headerCenter.Location.Y);
            }
        }

        public int RipHeaderLeft
        {
            set
            {
                _headerRight.Location = new Point(value, _headerRight.Location.Y);
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The designer persists Font only when it differs from the captured baseline.
        /// </summary>
        private bool ShouldSerializeFont()
        {
            return !Font.Equals(_defaultFont);
        }

        /// <summary>
        /// Restores the captured baseline rather than the inherited ambient font.
        /// </summary>
        public override void ResetFont()
        {
            Font = _defaultFont;
        }

        #endregion
    }
}
