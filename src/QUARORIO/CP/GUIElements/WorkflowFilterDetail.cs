/*
 * Windows Forms control that shows an icon, a title and a wrapped list of filter names. Setting
 * either text property rebuilds one shared tooltip and attaches it to all three labels and the
 * control itself. BestHeight measures the list text to report how tall the control must be to show
 * it whole.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QUARORIO.CP.GUIElements
{
    public partial class WorkflowFilterDetail : UserControl
    {
        private const string ITEM_VALUE_FORMAT_STR = "ItemValueFormat";

        [Localizable(true)]
        public string TitleText
        {
            get => mFilterLabel.Text;
            set
            {
                mFilterLabel.Text = value;
                UpdateToolTips();
            }
        }

        [Localizable(true)]
        public string FilterListText
        {
            get => mFilterListLabel.Text;
            set
            {
                mFilterListLabel.Text = value;
                UpdateToolTips();
            }
        }

        public Image DisplayImage
        {
            get => mFilterIconLabel.Image;
            set
            {
                // Assigning the current image again is skipped, so it is not disposed while still
                // shown.
                if (mFilterIconLabel.Image != value)
                {
                    // The control owns assigned images: the previous one is disposed on
                    // replacement, so callers must not reuse it.
                    mFilterIconLabel.Image?.Dispose();

                    mFilterIconLabel.Image = value;
                }
            }
        }

        public int BestHeight
        {
            get
            {
                Graphics g = Graphics.FromHwnd(Handle);
                // Width is fixed and height unbounded, so the text wraps and its full height is
                // measured.
                SizeF layoutSize = new SizeF(mFilterListLabel.Width, float.MaxValue);
                int charactersFittedWithinSize = 0;
                int lineFitWithinSize = 0;

                SizeF sizeFilterList = g.MeasureString(mFilterListLabel.Text, Font, layoutSize, new StringFormat(), out lineFitWithinSize, out charactersFittedWithinSize);
                // For example, Top 22 and measured height 31.6 round to 54.
                int filterListBottom = mFilterListLabel.Top + Convert.ToInt32(sizeFilterList.Height);

                return filterListBottom;
            }
        }

        public WorkflowFilterDetail()
        {
            InitializeComponent();
        }

        private void UpdateToolTips()
        {
            // Title and list text are the format's two arguments, in that order.
            string tip = string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, mFilterLabel.Text, mFilterListLabel.Text);

            mTooltip.SetToolTip(mFilterLabel, tip);
            mTooltip.SetToolTip(mFilterListLabel, tip);
            mTooltip.SetToolTip(mFilterIconLabel, tip);
            mTooltip.SetToolTip(this, tip);
        }
    }
}
