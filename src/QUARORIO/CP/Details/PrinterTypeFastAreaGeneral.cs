/*
 * Shows a printer type as an image, a name heading and a list of printer names inside a
 * collapsible group box. Setting PrinterNames rebuilds the list rows and resizes the group. The
 * focus handlers send focus back to the control itself, and the ScrollToControl override keeps the
 * scroll position from jumping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using QUARORIO.CPTypes;
using QUARORIO.CP.CaliContainers;

using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.Details
{
    public partial class PrinterTypeFastAreaGeneral : UserControl
    {
        #region Fields

        private List<string> _printers;

        #endregion Fields

        #region Properties

        public Image PrinterImage
        {
            set
            {
                this.mPicture.BackgroundImage = value;
            }
        }

        public string PrinterType
        {
            set
            {
                this.mName.Text = value;
            }
        }

        public List<string> PrinterNames
        {
            get
            {
                return _printers;
            }
            set
            {
                // The list is stored as given, not copied, so later changes to it reach the list
                // view only when the property is set again.
                _printers = value;

                // Clear table first
                while (this.lvPrinters.Items.Count > 0)
                {
                    this.lvPrinters.Items.RemoveAt(this.lvPrinters.Items.Count - 1);
                }

                // Add new Printer information table
                for (int i = 0; i < _printers.Count; ++i)
                {
                    ListViewItem item = new ListViewItem(_printers[i]);
                    item.ToolTipText = _printers[i];
                    this.lvPrinters.Items.Add(item);
                }

                // The open height is 30 per name, at least 30 * 6 = 180, so that every row is
                // reachable even though Scrollable is false.
                gbPrinters.FullHeight = 30 * Math.Max(6, _printers.Count);
                // This self-assignment runs the Open setter again after FullHeight has changed,
                // and it leaves the open or closed state as it was.
                gbPrinters.Open = gbPrinters.Open;
            }
        }

        #endregion Properties

        public PrinterTypeFastAreaGeneral()
        {
            this.InitializeComponent();
            Init();

            SetLocalisedStrings();

            lvPrinters.BackColor = Color.White;
            lvPrinters.ShowItemToolTips = true;
            lvPrinters.GotFocus += new System.EventHandler(this.lvPrinters_GotFocus);

        }

        private void SetLocalisedStrings()
        {
            gbPrinters.Title = Localized.Resources.Properties.Resources.GUIElements_MediaFastAreaGeneral_Printer;
        }

        private void Init()
        {
            mLinePanel.BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);
            gbPrinters.LineColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.CPGroupFrame);

            // This leaves room beside the column. With the designer width of 223, the column
            // starts at 200 pixels, until the next SizeChanged sets it to the full list width.
            columnPrinters.Width = lvPrinters.Width - 23;
        }

        private void OnSelChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                e.Item.Selected = false;
            }

            this.Focus();
        }

        protected override Point ScrollToControl(Control activeControl)
        {
            // Returning the current location prevents the panel from
            // scrolling to the active control when the panel loses and regains focus
            return this.DisplayRectangle.Location;
        }

        /// <summary>
        /// Focus that lands on the list is passed to the user control, so the list never keeps
        /// keyboard focus itself.
        /// </summary>
        private void lvPrinters_GotFocus(object sender, EventArgs e)
        {
            this.Focus();
        }

        /// <summary>
        /// This keeps the single column as wide as the list whenever the list is resized with the
        /// group box.
        /// </summary>
        private void lvPrinters_SizeChanged(object sender, EventArgs e)
        {
            if (this.lvPrinters.Columns[0] != null)
            {
                this.lvPrinters.Columns[0].Width = this.lvPrinters.Width;
            }
        }
    }
}
