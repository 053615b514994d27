/*
 * Draws a checked list in which one chosen item, picked by index, gets a white box and bold text.
 * Each item is first drawn by the base class. For the chosen item only, an inset white rectangle
 * is then filled over that drawing, and the item's text is drawn again on top in bold.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace QUARORIO.CP.Dialogs
{
    public class CheckedListBoxWithDefault : CheckedListBox
    {
        public CheckedListBoxWithDefault()
        {
        }

        /// <summary>
        /// The default of -1 marks no item as chosen, because no real item has index -1.
        /// </summary>
        private int indexForDefaultEntry = -1;
        public int IndexForDefaultEntry
        {
            get
            {
                return this.indexForDefaultEntry;
            }
            set
            {
                this.indexForDefaultEntry = value;
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // draw a prettier frame for template entries than default 3d inset frame
            const int insetWidth = 10; // in px

            base.OnDrawItem(e);

            // The second test matters when -1 is set, since an event whose index is -1 would
            // otherwise match it.
            if (e.Index != this.indexForDefaultEntry || e.Index == -1)
            {
                return;
            }

            Rectangle rc = e.Bounds;

            // move starting point and reduce width
            rc.X += (insetWidth + 6);
            // With bounds X=0 and Width=200, the text area becomes X=16 and Width=194.
            rc.Width -= (insetWidth - 4);

            Brush frameColor, innerColor;

            // use different colors for disabled frames
            if (this.Enabled)
            {
                frameColor = Brushes.Black;
                innerColor = Brushes.White;
            }
            else
            {
                frameColor = Brushes.DimGray;
                innerColor = Brushes.White;
            }

            // modify text style for template entry
            Font textFont = e.Font;
            textFont = new Font(textFont.FontFamily, textFont.SizeInPoints, FontStyle.Bold, GraphicsUnit.Point);

            base.OnDrawItem(e);

            Rectangle fillRect = e.Bounds;
            fillRect.X += (insetWidth + 6);
            // With bounds X=0 and Width=200, the fill becomes X=16 and Width=182, shrunk 2px at
            // the top and bottom.
            fillRect.Width = fillRect.Width - insetWidth - insetWidth + 2;
            fillRect.Y += 2;
            fillRect.Height -= 4;

            // The fill paints over the base-drawn text, which is why the text is drawn again
            // below.
            e.Graphics.FillRectangle(innerColor, fillRect);

            // redraw text to assure visibility
            if (e.Index == this.indexForDefaultEntry) {
                e.Graphics.DrawString(this.Items[e.Index].ToString(), textFont, frameColor, (RectangleF)rc, StringFormat.GenericDefault);
            }

            // This font is created for every draw of the chosen item, so it is released here.
            textFont.Dispose();

        }

        private void InitializeComponent() {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.White;
            this.ForeColor = System.Drawing.Color.Black;
            this.ResumeLayout(false);

        }
    }
}
