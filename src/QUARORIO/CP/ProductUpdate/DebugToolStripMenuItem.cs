/*
 * Adds a "Debug" drop-down with three items that each open the product update dialog filled with
 * fixed sample data rather than data from an update check. Each click handler builds a
 * ProductUpdateData, wraps it in an AutoPatchTrackInfo with the running product version and a
 * manual-search cause, shows the dialog, then sends a Revulytics event under the main-app group.
 * The handlers differ only in product type, entitlement and notifier type. InitializeComponent
 * builds the items, and the constructor then recolours them from the current palette.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using BasicTools.Version;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.Revulytics;

namespace QUARORIO.CP.ProductUpdate
{
    public class DebugToolStripMenuItem : Controls.QuarorioToolStripMenuItem
    {
        private IContainer components;
        private Controls.QuarorioToolStripMenuItem mShowProductUpdateDlgItem1;
        private Controls.QuarorioToolStripMenuItem mShowPatchUpdateDlgItem;
        private Controls.QuarorioToolStripMenuItem mShowProductUpdateDlgItem;

        public DebugToolStripMenuItem()
        {
            // Creates and assigns the three child item fields, which are null before this call, so
            // the palette lines below depend on it running first.
            InitializeComponent();

            // Runtime palette colours replace the fixed grey set in InitializeComponent, so the
            // constructor must run them after it.
            mShowProductUpdateDlgItem.BackColor = ProductPalette.Current.GetColor(ProductColors.MAIN_CONTENT_BACKGROUND_COLOR);
            mShowProductUpdateDlgItem1.BackColor = ProductPalette.Current.GetColor(ProductColors.MAIN_CONTENT_BACKGROUND_COLOR);
            mShowPatchUpdateDlgItem.BackColor = ProductPalette.Current.GetColor(ProductColors.MAIN_CONTENT_BACKGROUND_COLOR);
            this.BackColor = ProductPalette.Current.GetColor(ProductColors.MAIN_CONTENT_BACKGROUND_COLOR);
        }

        /// <summary>
        /// Shows the upgrade dialog with sample data for a user who is not entitled.
        /// </summary>
        private void MShowProductUpdateDlgItem_Click(object sender, EventArgs e)
        {
            // The first menu item previews a Setup notice for a user without entitlement; the two
            // language links differ only in their locale path.
            ProductUpdateData retVal = new ProductUpdateData
            {
                ProductType = ProductUpdateData.ProductUpdateType.Setup,
                IsEntitled = false,
                WhatsNewURL_DE = "https://help.example/hc/de-de/sections/18583260097563",
                WhatsNewURL_EN = "https://help.example/hc/en-us/sections/18583260097563"
            };

            // The same ProductUpdateData instance is passed to the dialog and stored in trackInfo,
            // so the event records what was shown.
            AutoPatchTrackInfo trackInfo = new AutoPatchTrackInfo(NotifierType.UPGRADE, NotifierCause.MANUAL_UPDATE_SEARCH,new VersionReader().ProductVersion.ToString(), retVal);
            ProductUpdateDialog.ShowProductUpdateDialog(retVal, true, trackInfo);

            // The event name follows the notice's product type: UPDATE gives the update event and
            // anything else gives the patch event.
            EventName action = retVal.ProductType == ProductUpdateData.ProductUpdateType.Setup ? EventName.UpdateActionMenubarLabelclick : EventName.PatchUpdateMenubarLabelclick;

            // Tracked only after ShowProductUpdateDialog returns, so the event carries whatever
            // the dialog wrote into trackInfo.
            Program._system.Revulytics.TrackEvent(EventGroup.MainApp, action, trackInfo);
        }

        /// <summary>
        /// Same as the first item, except IsEntitled is true.
        /// </summary>
        private void MShowProductUpdateDlgItem1_Click(object sender, EventArgs e)
        {
            // Only IsEntitled differs from the first handler, so these two items open the entitled
            // and unentitled variants of the same dialog.
            ProductUpdateData retVal = new ProductUpdateData
            {
                ProductType = ProductUpdateData.ProductUpdateType.Setup,
                IsEntitled = true,
                WhatsNewURL_DE = "https://help.example/hc/de-de/sections/18583260097563",
                WhatsNewURL_EN = "https://help.example/hc/en-us/sections/18583260097563"
            };

            AutoPatchTrackInfo trackInfo = new AutoPatchTrackInfo(NotifierType.UPGRADE, NotifierCause.MANUAL_UPDATE_SEARCH, new VersionReader().ProductVersion.ToString(), retVal);
            ProductUpdateDialog.ShowProductUpdateDialog(retVal, true, trackInfo);

            // ProductType is Setup again, so this yields UpdateActionMenubarLabelclick.
            EventName action = retVal.ProductType == ProductUpdateData.ProductUpdateType.Setup ? EventName.UpdateActionMenubarLabelclick : EventName.PatchUpdateMenubarLabelclick;

            Program._system.Revulytics.TrackEvent(EventGroup.MainApp, action, trackInfo);
        }

        /// <summary>
        /// Shows the patch dialog. The notifier type is UPDATE here, while the product type is
        /// PATCH.
        /// </summary>
        private void MShowPatchUpdateDlgItem_Click(object sender, EventArgs e)
        {
            ProductUpdateData retVal = new ProductUpdateData
            {
                ProductType = ProductUpdateData.ProductUpdateType.Patch,
                IsEntitled = false,
                WhatsNewURL_DE = "https://help.example/hc/de-de/sections/18583260097563",
                WhatsNewURL_EN = "https://help.example/hc/en-us/sections/18583260097563"
            };

            // Pairs the UPDATE notifier with a Patch product, unlike the UPGRADE notifier used by
            // the two Setup items.
            AutoPatchTrackInfo trackInfo = new AutoPatchTrackInfo(NotifierType.UPDATE, NotifierCause.MANUAL_UPDATE_SEARCH, new VersionReader().ProductVersion.ToString(), retVal);
            ProductUpdateDialog.ShowProductUpdateDialog(retVal, true, trackInfo);

            // ProductType is Patch here, so this yields PatchUpdateMenubarLabelclick; no other
            // handler reaches that branch.
            EventName action = retVal.ProductType == ProductUpdateData.ProductUpdateType.Setup ? EventName.UpdateActionMenubarLabelclick : EventName.PatchUpdateMenubarLabelclick;

            Program._system.Revulytics.TrackEvent(EventGroup.MainApp, action, trackInfo);
        }

        /// <summary>
        /// Disposes the designer container, then the base item.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing is true, and the null check covers a
            // container that was never created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Runs whether or not disposing is true, so the base class does its own cleanup in
            // both cases.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each child gets the same fixed grey, black text, two-pixel vertical padding, its own
        /// click handler and resources looked up by its name. AddRange then sets the menu order:
        /// unentitled item, entitled item, patch item.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DebugToolStripMenuItem));

            mShowProductUpdateDlgItem = new Controls.QuarorioToolStripMenuItem();
            mShowProductUpdateDlgItem.BackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(mShowProductUpdateDlgItem, "mShowProductUpdateDlgItem");
            mShowProductUpdateDlgItem.ForeColor = Color.Black;
            mShowProductUpdateDlgItem.Name = "mShowProductUpdateDlgItem";
            mShowProductUpdateDlgItem.Padding = new Padding(0, 2, 0, 2);
            mShowProductUpdateDlgItem.Tag = "Show.ProductUpdateDialog";
            mShowProductUpdateDlgItem.Click += new EventHandler(MShowProductUpdateDlgItem_Click);
            mShowProductUpdateDlgItem.Visible = true;
            mShowProductUpdateDlgItem.Enabled = true;

            mShowProductUpdateDlgItem1 = new Controls.QuarorioToolStripMenuItem();
            mShowProductUpdateDlgItem1.BackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(mShowProductUpdateDlgItem1, "mShowProductUpdateDlgItem1");
            mShowProductUpdateDlgItem1.ForeColor = Color.Black;
            mShowProductUpdateDlgItem1.Name = "mShowProductUpdateDlgItem1";
            mShowProductUpdateDlgItem1.Padding = new Padding(0, 2, 0, 2);
            mShowProductUpdateDlgItem1.Tag = "Show.ProductUpdateDialog1";
            mShowProductUpdateDlgItem1.Click += new EventHandler(MShowProductUpdateDlgItem1_Click);
            mShowProductUpdateDlgItem1.Visible = true;
            mShowProductUpdateDlgItem1.Enabled = true;

            mShowPatchUpdateDlgItem = new Controls.QuarorioToolStripMenuItem();
            mShowPatchUpdateDlgItem.BackColor = Color.FromArgb(239, 239, 239);
            resources.ApplyResources(mShowPatchUpdateDlgItem, "mShowPatchUpdateDlgItem");
            mShowPatchUpdateDlgItem.ForeColor = Color.Black;
            mShowPatchUpdateDlgItem.Name = "mShowPatchUpdateDlgItem";
            mShowPatchUpdateDlgItem.Padding = new Padding(0, 2, 0, 2);
            mShowPatchUpdateDlgItem.Tag = "Show.ShowPatchUpdateDlgItem";
            mShowPatchUpdateDlgItem.Click += new EventHandler(MShowPatchUpdateDlgItem_Click);
            mShowPatchUpdateDlgItem.Visible = true;
            mShowPatchUpdateDlgItem.Enabled = true;

            this.BackColor = Color.FromArgb(239, 239, 239);
            this.DropDownItems.AddRange(new ToolStripItem[] { mShowProductUpdateDlgItem, mShowProductUpdateDlgItem1, mShowPatchUpdateDlgItem });
            this.Name = "mDebugToolStripMenuItem";
            mShowProductUpdateDlgItem.Tag = "Show.DebugToolStripMenuItem";
            this.Text = "Debug";
            this.ForeColor = Color.Black;
            this.Padding = new Padding(0, 2, 0, 2);
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
