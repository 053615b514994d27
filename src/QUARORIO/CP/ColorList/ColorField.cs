/*
 * Draws a 2-pixel border in a configurable color around the control's client area. The color
 * starts as the product palette's color-list field border, and the Paint handler wired up in
 * InitializeComponent reads it on every repaint.
 */
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.CP.Boundaries;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.ColorList
{
    public partial class ColorField : UserControl
    {
        private Color _colorFieldBorder = ProductPalette.Current.GetColor(ProductColors.ColorListColorFieldBorder);

        #region Constructor
        /// <summary>
        /// Creates a new instance of the ColorField class
        /// </summary>
        public ColorField()
        {
            InitializeComponent();
        }
        #endregion

        #region public Members

        /// <summary>
        /// Color of the border drawn around the field
        /// </summary>
        public Color ColorFieldBorder
        {
            get { return _colorFieldBorder; }
            // Setting the color does not invalidate the control, so a new border color appears
            // only on the next repaint.
            set { _colorFieldBorder = value; }
        }

        #endregion

        #region private Members
        
        private void ColorField_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            
            using (Pen pen = new Pen(_colorFieldBorder, 2))
            {
                gr.DrawRectangle(pen, this.ClientRectangle);
            }
        }

        #endregion
    }
}
