/*
 * Keeps the box tall enough to show all its text by recalculating its height after its handle is
 * created and after each text change. When the height changes, it raises HeightCalculated with the
 * new value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.ValidationResultsView
{
    #region RichTextBoxEx

    /// <summary>
    /// A simple extended RichTextBox to help adapt it's size to render all the text inside itself.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        #region HeightCalculatedEventArgs
        public class HeightCalculatedEventArgs : EventArgs
        {
            public int Height;
        }
        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            CalculateHeight();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            CalculateHeight();
        }

        /// <summary>
        /// Apply the new calculated size.
        /// </summary>
        private void CalculateHeight()
        {
            using (Graphics g = CreateGraphics())
            {
                SizeF size = g.MeasureString(Text, Font);

                // Estimates the wrapped line count as the single-line text width divided by the
                // control width, then multiplies by the line height and adds 25 pixels, for
                // example 600/200*15+25 = 70.
                int height = (int)((size.Width / Width) * size.Height) + 25;

                // Skipping equal heights avoids raising HeightCalculated when an edit does not
                // change the layout.
                if (Height != height)
                {
                    Height = height;

                    if (HeightCalculated != null)
                        HeightCalculated(this, new HeightCalculatedEventArgs() { Height = height});
                }
            }
        }

        public event EventHandler<HeightCalculatedEventArgs> HeightCalculated;
    }

    #endregion
}
