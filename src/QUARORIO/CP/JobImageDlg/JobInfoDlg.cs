/*
 * Shows fixed job, image and measurement details as rows in a grouped two-column ListView, plus a
 * rebuildable group of profile details. InitJobInfoDialog adds four groups and fourteen rows in a
 * set order. Each Update method writes the value column of the row at a fixed index, so that order
 * is part of the contract. UpdateProfileInfo replaces only the fourth group's rows, which are
 * appended after the fixed ones. Closing by the user only hides the form, so it can be shown and
 * updated again. Double-clicking a row copies its value to the clipboard.
 */
using System;
using System.Windows.Forms;
using QUARORIO.Localized.Resources.Properties;
using System.Collections.Generic;

namespace QUARORIO.CP.JobImageDlg
{
    public class JobInfoDlg : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnClose;
        private ListView listView;
        private ColumnHeader detailColumnHeader;
        private ColumnHeader infoColumnHeader;
        private Panel panel;
        /// <summary>
        /// Small images for the rows; only the two printer rows set an image index (0).
        /// </summary>
        private ImageList imageList;

        #region Constructors

        public JobInfoDlg()
        {
            InitializeComponent();

            InitJobInfoDialog();

            // Gives the close button the initial focus.
            btnClose.Select();
        }
        #endregion

        #region Methods

        #region Update job infos

        /// <summary>
        /// Items[0] is the printer row because InitJobInfoDialog adds it first. Every Update method
        /// depends on that insertion order (0–13), so inserting a fixed row shifts all later
        /// indices. SubItems[1] is the value column.
        /// </summary>
        public void UpdatePrinterName(string printerName)
        {
            listView.Items[0].SubItems[1].Text = printerName;
        }

        public void UpdatePrinterType(string printerType)
        {
            listView.Items[1].SubItems[1].Text = printerType;
        }

        public void UpdateMediaType(string mediaType)
        {
            listView.Items[2].SubItems[1].Text = mediaType;
        }

        public void UpdatePrintSettings(string printSettings)
        {
            listView.Items[3].SubItems[1].Text = printSettings;
        }

        #endregion

        #region Update image infos

        public void UpdateFilename(string filename)
        {
            listView.Items[4].SubItems[1].Text = filename;
        }

        public void UpdateCreatedDate(string createdDate)
        {
            listView.Items[5].SubItems[1].Text = createdDate;
        }

        public void UpdatePageNumber(string pageNumber)
        {
            listView.Items[6].SubItems[1].Text = pageNumber;
        }

        public void UpdateProofStandard(string proofStandard)
        {
            listView.Items[7].SubItems[1].Text = proofStandard;
        }

        public void UpdateColorSpace(string colorSpace)
        {
            listView.Items[8].SubItems[1].Text = colorSpace;
        }

        public void UpdateDimensions(string dimensions)
        {
            listView.Items[9].SubItems[1].Text = dimensions;
        }
        public void UpdateImageType(string imageType)
        {
            listView.Items[10].SubItems[1].Text = imageType;
        }

        public void UpdatePdfCompliant(string pdfCompliant)
        {
            listView.Items[11].SubItems[1].Text = pdfCompliant;
        }

        #endregion

        #region Update measurement device infos

        public void UpdateMeasurementDevice(string measurementDevice)
        {
            listView.Items[12].SubItems[1].Text = measurementDevice;
        }

        public void UpdateMeasurementFilter(string measurementFilter)
        {
            listView.Items[13].SubItems[1].Text = measurementFilter;
        }

        #endregion

        #region Update detailed profile info

        /// <summary>
        /// Groups[3] is the profile group, the fourth one added. Its items are copied first, since
        /// removing them while enumerating would change the collection being walked. Clearing the
        /// group only ends membership, so each item is also removed from listView.Items. New rows
        /// are appended after the fixed rows, so indices 0–13 stay valid. Calling twice with two
        /// tuples leaves two rows; an empty list leaves the group empty.
        /// </summary>
        public void UpdateProfileInfo(List<Tuple<string, string>> detailedProfileInfoList)
        {
            // Suppresses repainting while rows are removed and added; EndUpdate must follow.
            listView.BeginUpdate();

            var itemList = new List<ListViewItem>();
            foreach (ListViewItem item in listView.Groups[3].Items)
            {
                itemList.Add(item);
            }
            listView.Groups[3].Items.Clear();
            foreach (ListViewItem itemInGroup in itemList)
            {
                listView.Items.Remove(itemInGroup);
            }

            foreach (Tuple<string, string> profileDetail in detailedProfileInfoList)
            {
                var newItem = new ListViewItem();
                newItem.Text = profileDetail.Item1;
                newItem.SubItems.Add(profileDetail.Item2);
                newItem.Group = listView.Groups[3];
                listView.Items.Add(newItem);
            }

            listView.EndUpdate();
        }

        #endregion

        #endregion

        #region EventArgs

        /// <summary>
        /// Also reached by Escape, because the form's CancelButton is btnClose.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Hide();
        }

        #region JobInfoDlg_FormClosing(object sender, FormClosingEventArgs e)
        /// <summary>
        /// Called when we handle the form closing event
        /// Hide the dialog and wait to be shown again
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void JobInfoDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close requested by the user becomes a hide, so closing this way never disposes the form.
            if (e.CloseReason != CloseReason.UserClosing) return;
            Hide();
            // Cancelling keeps the form and its rows alive for later Update calls.
            e.Cancel = true;
        }
        #endregion

        #endregion

        #region InitJobInfoDialog

        /// <summary>
        /// The order of Groups.Add fixes the group indices 0–3, and the order of Items.Add fixes
        /// the row indices 0–13 that the Update methods write. Value cells start empty.
        /// </summary>
        private void InitJobInfoDialog()
        {
            var groupInfos 
                = new ListViewGroup(Resources.JobInfoDialog_JobInfoGroupTitle, HorizontalAlignment.Left);
            listView.Groups.Add(groupInfos);
            var groupImage = 
                new ListViewGroup(Resources.JobInfoDialog_ImageInfoGroupTitle, HorizontalAlignment.Left);
            listView.Groups.Add(groupImage);
            var groupMeasurement =
                new ListViewGroup(Resources.JobInfoDialog_MeasurementInfoGroupTitle, HorizontalAlignment.Left);
            listView.Groups.Add(groupMeasurement);
            var groupProfileInfo =
                new ListViewGroup(Resources.JobInfoDialog_ProfileInfoGroupTitle, HorizontalAlignment.Left);
            listView.Groups.Add(groupProfileInfo);

            var printerItem = new ListViewItem(new[] { Resources.JobImageDlg_JobImage_Printer.Trim(), string.Empty }, groupInfos);
            printerItem.ImageIndex = 0;
            listView.Items.Add(printerItem);

            var printerTypeItem = new ListViewItem(new[] { Resources.JobImageDlg_JobImage_PrinterType.Trim(), string.Empty }, groupInfos);
            printerTypeItem.ImageIndex = 0;
            listView.Items.Add(printerTypeItem);

            var mediaTypeItem = new ListViewItem(new[] { Resources.JobInfoDialog_MediaType, string.Empty }, groupInfos);
            listView.Items.Add(mediaTypeItem);

            var printSettingsItem = new ListViewItem(new[] { Resources.PrintSettings, string.Empty }, groupInfos);
            listView.Items.Add(printSettingsItem);

            var fileNameItem = new ListViewItem(new[] { Resources.JobImageDlg_JobImage_Filename.Trim(), string.Empty }, groupImage);
            listView.Items.Add(fileNameItem);

            var dateCreatedItem = new ListViewItem(new[] { Resources.JobInfoDialog_DateCreated, string.Empty }, groupImage);
            listView.Items.Add(dateCreatedItem);

            var pageNumberItem = new ListViewItem(new[] { Resources.JobInfoDialog_PageNumber, string.Empty}, groupImage);
            listView.Items.Add(pageNumberItem);

            var proofStandardItem = new ListViewItem(new[] { Resources.JobImageDlg_JobImage_ProofStandard.Trim(), string.Empty}, groupImage);
            listView.Items.Add(proofStandardItem);

            var colorSpaceItem = new ListViewItem(new[] { Resources.JobImageDlg_JobImage_ColorSpace.Trim(), string.Empty }, groupImage);
            listView.Items.Add(colorSpaceItem);

            var dimensionsItem = new ListViewItem(new[] { Resources.JobInfoDialog_Dimensions, string.Empty}, groupImage);
            listView.Items.Add(dimensionsItem);

            var imageTypeItem = new ListViewItem(new[] { Resources.JobInfoDialog_ImageType, string.Empty }, groupImage);
            listView.Items.Add(imageTypeItem);

            var pdfCompliantItem = new ListViewItem(new[] { Resources.JobInfoDialog_PdfCompliant, string.Empty }, groupImage);
            listView.Items.Add(pdfCompliantItem);

            var measurementDeviceItem = new ListViewItem(new[] { Resources.JobInfoDialog_MeasurementDevice, string.Empty }, groupMeasurement);
            listView.Items.Add(measurementDeviceItem);

            var measurementFilterItem = new ListViewItem(new[] { Resources.JobInfoDialog_MeasurementFilter, string.Empty }, groupMeasurement);
            listView.Items.Add(measurementFilterItem);

            // Attached only after all rows exist.
            listView.MouseDoubleClick += ListView_MouseDoubleClick;
        }
        #endregion

        private void ListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The handler is detached while the copy runs and attached again afterwards, so a
            // double-click raised during the copy is not handled again.
            listView.MouseDoubleClick -= ListView_MouseDoubleClick;
            CopySelectionValueToClipboard(sender);
            listView.MouseDoubleClick += ListView_MouseDoubleClick;
        }

        /// <summary>
        /// Copies the value column of the first selected row, if any. With no selection, no value
        /// column, or an empty value, nothing happens. The empty check matters because
        /// Clipboard.SetText throws on a null or empty string.
        /// </summary>
        private void CopySelectionValueToClipboard(object sender) 
        {
            if (sender == null) return;
            // This local shadows the field and uses the control that raised the event.
            var listView = sender as ListView;
            if (listView != null)
            {
                if (listView.SelectedItems?.Count == 0) 
                    return;

                var selectedItem = listView.SelectedItems[0];
                if (selectedItem != null)
                {
                    if (selectedItem.SubItems?.Count > 1 && !string.IsNullOrEmpty(selectedItem.SubItems[1].Text))
                    {
                        Clipboard.SetText(selectedItem.SubItems[1].Text);
                    }
                }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// components owns imageList, so disposing it releases the images.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts and layout come from the form's resources. HideSelection is false, so the selected
        /// row stays highlighted while focus is on the close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobInfoDlg));
            this.btnClose = new Button();
            this.listView = new ListView();
            this.detailColumnHeader = new ColumnHeader();
            this.infoColumnHeader = new ColumnHeader();
            this.imageList = new ImageList(this.components);
            this.panel = new Panel();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // listView
            // 
            this.listView.Columns.AddRange(new ColumnHeader[] {
            this.detailColumnHeader,
            this.infoColumnHeader});
            resources.ApplyResources(this.listView, "listView");
            this.listView.HideSelection = false;
            this.listView.Name = "listView";
            this.listView.SmallImageList = this.imageList;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = View.Details;
            // 
            // detailColumnHeader
            // 
            resources.ApplyResources(this.detailColumnHeader, "detailColumnHeader");
            // 
            // infoColumnHeader
            // 
            resources.ApplyResources(this.infoColumnHeader, "infoColumnHeader");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "empty.png");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.BackColor = System.Drawing.Color.FromArgb(174, 198, 222);
            this.panel.Controls.Add(this.listView);
            this.panel.Name = "panel";
            // 
            // JobInfoDlg
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel);
            this.Controls.Add(this.btnClose);
            this.Name = "JobInfoDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.JobInfoDlg_FormClosing);
            this.panel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
