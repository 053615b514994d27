/*
 * Shows a control strip's preview image read from the database and lets the user have it made
 * again. ID, DB and Interop must be set before the form loads, because OnLoad calls ShowPreview at
 * once; with no DB the box stays empty. Replace finds the strip's XML among all strips, passes it
 * to Interop.HFTools.StripPreview and then rereads the image. The form owns the bitmap it shows
 * and disposes it when it is replaced or when the form is disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using QUARORIO.Db;
using IInterop = QUARORIO.CPInterop.IInterop;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Shows the stored preview of a control strip and replaces it with a new preview made from
    /// the strip's files.
    /// </summary>
    public class ReplaceStripPreviewDlg : Form
    {
        private PictureBox _previewPictureBox;
        private Button _replaceButton;
        private Button _closeButton;

        public ReplaceStripPreviewDlg()
        {
            InitializeComponent();
            Text = Resources.Strip_Import_Preview;
        }

        /// <summary>ID of the strip.</summary>
        public Guid ID { get; set; }

        public IDbCommon DB { get; set; }

        public IInterop Interop { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowPreview();
        }

        private void ShowPreview()
        {
            // The old bitmap is taken out of the box before it is disposed, so the box never
            // paints a disposed image.
            Image old = _previewPictureBox.Image;
            _previewPictureBox.Image = null;
            if (old != null)
            {
                old.Dispose();
            }

            byte[] data;
            int size;
            if (DB != null && DB.GetStripPreview(ID, out data, out size) && data != null && size > 0)
            {
                try
                {
                    // size can be less than data.Length; Math.Min keeps the stream inside the
                    // array when size is larger.
                    using (MemoryStream stream = new MemoryStream(data, 0, Math.Min(size, data.Length)))
                    using (Image image = Image.FromStream(stream))
                    {
                        // An image from FromStream needs its stream open for as long as it lives,
                        // so it is copied into a new Bitmap and both the stream and the first
                        // image can then be disposed.
                        _previewPictureBox.Image = new Bitmap(image);
                    }
                }
                catch (ArgumentException)
                {
                    // Stored data that is no image leaves the box empty.
                }
            }
        }

        /// <summary>
        /// Has the hot folder tools make the preview again from the strip's description.
        /// </summary>
        private void ReplaceButtonClick(object sender, EventArgs e)
        {
            string stripsXml = string.Empty;
            if (DB == null || Interop == null || !DB.GetStrips(ref stripsXml) || string.IsNullOrEmpty(stripsXml))
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities that the XML refers to are not loaded.
            doc.XmlResolver = null;
            doc.LoadXml(stripsXml);
            foreach (XmlNode node in doc.SelectNodes("Strips/Strip"))
            {
                XmlNode idNode = node.SelectSingleNode("ID");
                Guid id;
                // Only the first Strip whose ID text parses to this dialog's ID is used; if none
                // matches, the click does nothing.
                if (idNode != null && Guid.TryParse(idNode.InnerText, out id) && id == ID)
                {
                    Cursor = Cursors.WaitCursor;
                    try
                    {
                        Interop.HFTools.StripPreview(ID, node.OuterXml);
                    }
                    finally
                    {
                        // The cursor is reset even if StripPreview throws; the preview is reread
                        // only after the call returns.
                        Cursor = Cursors.Default;
                    }
                    ShowPreview();
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _previewPictureBox.Image != null)
            {
                _previewPictureBox.Image.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _previewPictureBox = new PictureBox();
            _replaceButton = new Button();
            _closeButton = new Button();
            SuspendLayout();

            _previewPictureBox.Location = new Point(12, 12);
            _previewPictureBox.Size = new Size(460, 200);
            _previewPictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            _previewPictureBox.BorderStyle = BorderStyle.FixedSingle;
            _previewPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _previewPictureBox.Name = "_previewPictureBox";

            _replaceButton.Text = "Replace";
            _replaceButton.Location = new Point(316, 222);
            _replaceButton.Size = new Size(75, 23);
            _replaceButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _replaceButton.Name = "_replaceButton";
            _replaceButton.Click += ReplaceButtonClick;

            _closeButton.Text = "Close";
            _closeButton.DialogResult = DialogResult.OK;
            _closeButton.Location = new Point(397, 222);
            _closeButton.Size = new Size(75, 23);
            _closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _closeButton.Name = "_closeButton";

            CancelButton = _closeButton;
            ClientSize = new Size(484, 257);
            Controls.Add(_previewPictureBox);
            Controls.Add(_replaceButton);
            Controls.Add(_closeButton);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ReplaceStripPreviewDlg";
            ResumeLayout(false);
        }
    }
}
