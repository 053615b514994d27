/*
 * Shows a printer name in a left-aligned label that fills the cell and cuts overlong text with an
 * ellipsis. Label clicks are passed on as sub-item clicks.
 */
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// SubItem with the printer name of a load balancing row; the tooltip shows the full name.
    /// </summary>
    public class LoadBalancingSubItem : QuarorioListViewSubItem
    {
        private readonly Label mPrinterNameLabel;

        public LoadBalancingSubItem()
        {
            mPrinterNameLabel = new Label();
            mPrinterNameLabel.AutoSize = false;
            mPrinterNameLabel.AutoEllipsis = true;
            mPrinterNameLabel.Dock = DockStyle.Fill;
            mPrinterNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            mPrinterNameLabel.MouseClick += (sender, e) => SendSubItemMouseClickedEvent(e);
            Controls.Add(mPrinterNameLabel);
        }

        public string PrinterName
        {
            get { return mPrinterNameLabel.Text; }
            set
            {
                mPrinterNameLabel.Text = value;
                // A name assigned while mToolTip is null gets no tooltip from this setter.
                if (mToolTip != null)
                    mToolTip.SetToolTip(mPrinterNameLabel, value);
            }
        }
    }
}
