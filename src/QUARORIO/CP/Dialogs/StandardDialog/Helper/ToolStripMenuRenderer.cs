/*
 * Professional tool strip renderer that replaces separator drawing and, for drop-down menus, the
 * border. The drop-down border is drawn relative to the button passed to the constructor, and that
 * button's width sets where the top edge changes color.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs.StandardDialog.Helper
{
    public class ToolStripMenuRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Stays null with the parameterless constructor; drawing a drop-down border reads its
        /// Width, so drop-downs need the other constructor.
        /// </summary>
        private ToolStripDropDownButton _dropDownButton;

        public ToolStripMenuRenderer() : base()
        {
            
        }

        public ToolStripMenuRenderer(ToolStripDropDownButton dropDownButton)
            : base()
        {
            _dropDownButton = dropDownButton;
        }

        /// <summary>
        /// Separators are drawn as two one-pixel vertical lines at x 0 and 1 over the item's full
        /// height, in two light tints; other items draw nothing.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            if (e.Item is ToolStripSeparator)
            {
                Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);


                //Default Highlight
                Pen p = new Pen(Color.FromArgb(199, 216, 232));
                e.Graphics.DrawLine(p, 0, bounds.Top, 0, bounds.Bottom);
                p.Dispose();

                //Default Highlight Border
                p = new Pen(Color.FromArgb(236, 242, 247));
                e.Graphics.DrawLine(p, 1, bounds.Top, 1, bounds.Bottom);
                p.Dispose();

            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            // Draw contextmenu strip border


                if (e.ToolStrip is ToolStripDropDown)
                {

                    Pen border = new Pen(new SolidBrush(Color.FromArgb(165, 205, 242)), 1);
                    // The top edge under the button's width uses the hover gradient's end color
                    // instead of the border color, so it matches the button fill; the border color
                    // starts again at the button's right edge.
                    e.Graphics.DrawLine(new Pen(new SolidBrush(Color.FromArgb(230, 246, 251)), 1), new Point(0, 0), new Point(_dropDownButton.Width - 2, 0));
                    e.Graphics.DrawLine(border, new Point(_dropDownButton.Width - 1, 0), new Point(e.ToolStrip.Width, 0));
                    e.Graphics.DrawLine(border, new Point(e.ToolStrip.Width - 1, 0), new Point(e.ToolStrip.Width - 1, e.ToolStrip.Height));
                    e.Graphics.DrawLine(border, new Point(e.ToolStrip.Width - 1, e.ToolStrip.Height - 1), new Point(0, e.ToolStrip.Height - 1));
                    e.Graphics.DrawLine(border, new Point(0, 0), new Point(0, e.ToolStrip.Height));
                    

                }
                else
                {

                    base.OnRenderToolStripBorder(e);

                }


        }
    }
}
