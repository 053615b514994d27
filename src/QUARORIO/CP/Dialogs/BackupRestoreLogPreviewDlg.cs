/*
 * Shows backup and restore log messages in a resizable tool window, one row per message with an
 * icon, a type word and the message text. Both constructors store the items, apply palette colors
 * over the designer defaults, register the icons and then fill the list. In EntireLog mode one
 * group is built per task and each message lands in its task's group. In SingleTask mode messages
 * fall into the designer's Errors, Warnings and Success groups by result category. Escape closes
 * the window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Dialogs;
using QUARORIO.CPTypes.ExportImport;
using System.Collections.Generic;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.Dialogs
{
    public class BackupRestoreLogPreviewDlg : QuarorioPersistentForm
    {
        #region Enums

        /// <summary>
        /// Chooses how rows are grouped: EntireLog groups by task name, SingleTask groups by result
        /// category.
        /// </summary>
        public enum DialogPreviewMode
        {
            EntireLog = 0,
            SingleTask = 1
        }

        #endregion

        #region Fields

        /// <summary>
        /// Null entries are allowed and skipped when the list is filled.
        /// </summary>
        List<BackupRestoreLogItem> _logItems;
        DialogPreviewMode _previewMode;

        private System.ComponentModel.IContainer components;
        private QUARORIO.Controls.QuarorioTabControl quarorioTabControl1;
        private ListView lvLogItems;
        private ColumnHeader clmType;
        private ColumnHeader clmMessage;
        private ImageList ilLogIcons;

        #endregion

        #region Constructors
        /// <summary>
        /// Wraps the single item in a one-element list, so both constructors share the same
        /// population path.
        /// </summary>
        public BackupRestoreLogPreviewDlg(BackupRestoreLogItem logItem, DialogPreviewMode previewMode)
        {
            InitializeComponent();
            Init();
            // Runs after InitializeComponent so the palette colors replace the designer's fixed
            // colors.
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(ProductColors.Blue);
            _logItems = new List<BackupRestoreLogItem>();
            _logItems.Add(logItem);
            _previewMode = previewMode;
            InitImageList();
            PopulateLogList();
        }

        public BackupRestoreLogPreviewDlg(List<BackupRestoreLogItem> logItems, DialogPreviewMode previewMode)
        {
            InitializeComponent();
            Init();
            quarorioTabControl1.HeaderColor = ProductPalette.Current.GetColor(ProductColors.Blue);
            // Keeps a reference to the caller's list rather than a copy.
            _logItems = logItems;
            _previewMode = previewMode;
            InitImageList();
            PopulateLogList();
        }
        #endregion

        #region Methods

        private void Init()
        {
            quarorioTabControl1.BorderColor = ProductPalette.Current.GetColor(ProductColors.DarkAcid);
            quarorioTabControl1.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.MediumLightGray);
        }

        /// <summary>
        /// The key names added here are the ImageKey strings that PopulateLogList assigns; the
        /// ListView finds them through its SmallImageList.
        /// </summary>
        private void InitImageList()
        {
            Image imgSuccess = QUARORIO.CP.Properties.Resources.Infostatus_finished_small;
            Image imgWarning = QUARORIO.CP.Properties.Resources.imgWarning;
            Image imgError = QUARORIO.CP.Properties.Resources.imgError;

            ilLogIcons.Images.Add("imgSuccess", imgSuccess);
            ilLogIcons.Images.Add("imgWarning", imgWarning);
            ilLogIcons.Images.Add("imgError", imgError);
        }

        private void PopulateLogList()
        {
            // These are declared outside the loops, so a message whose category matches none of
            // the three cases keeps the previous message's icon, label and group key, or empty
            // strings if it is the first. For example, such a message after a Warning is shown as
            // "Warning".
            string sImageKey     = string.Empty;
            string sItemGroupKey = string.Empty;
            string sMessage      = string.Empty;

            // Task groups must exist before the second loop, which looks them up by TaskName.
            if (_previewMode == DialogPreviewMode.EntireLog)
            {
                for (int i = 0; i < _logItems.Count; i++)
                {
                    if (_logItems[i] != null)
                    {
                        ListViewGroup lvGroup   = new ListViewGroup(_logItems[i].TaskName , _logItems[i].TaskName);
                        lvGroup.Name            = _logItems[i].TaskName;
                        lvGroup.Header          = _logItems[i].TaskName;
                        lvGroup.HeaderAlignment = HorizontalAlignment.Left;
                        lvLogItems.Groups.Add(lvGroup);
                    }
                }
            }

            for (int i = 0; i < _logItems.Count; i++)
            {
                if (_logItems[i] != null)
                {
                    ListViewItem      lvItem      = null;
                    ListViewItem.ListViewSubItem  lvSubItem   = null;

                    for (int j = 0; j < _logItems[i].LogMessages.Count; j++)
                    {
                        IQuarorioResult type = _logItems[i].LogMessages[j].Type;
                        switch (type.Category)
                        {
                            case QuarorioResultCategory.Success:
                                sImageKey = "imgSuccess";
                                sMessage = "Success";
                                sItemGroupKey = "lvgSuccess";
                                break;
                            case QuarorioResultCategory.Warning:
                                sImageKey = "imgWarning";
                                sMessage = "Warning";
                                sItemGroupKey = "lvgWarnings";
                                break;
                            case QuarorioResultCategory.Error:
                                sImageKey = "imgError";
                                sMessage = "Error";
                                sItemGroupKey = "lvgErrors";
                                break;
                        }

                        lvItem = new ListViewItem();
                        lvSubItem = new ListViewItem.ListViewSubItem();
                        lvSubItem.Text = _logItems[i].LogMessages[j].Text;

                        lvItem.Text = sMessage;
                        if (_previewMode == DialogPreviewMode.EntireLog)
                        {
                            // Finds the group created above whose Name equals this task's name.
                            lvItem.Group        = lvLogItems.Groups[_logItems[i].TaskName];
                        }
                        else
                        {
                            // The key matches one of the group Names set in InitializeComponent:
                            // lvgErrors, lvgWarnings or lvgSuccess.
                            lvItem.Group        = lvLogItems.Groups[sItemGroupKey];
                        }
                        
                        lvItem.ImageKey     = sImageKey;
                        lvItem.BackColor    = System.Drawing.Color.White;
                        // Lets the message column share the item's white background.
                        lvItem.UseItemStyleForSubItems = true;
                        // Sub-item 0 is the item's own text, so this one fills the second column,
                        // "Message".
                        lvItem.SubItems.Add(lvSubItem);
                        lvLogItems.Items.Add(lvItem);
                    }
                }
            }

        }
        #endregion
        #region EventHandlers

        /// <summary>
        /// Reaches the form only when it has focus itself, because KeyPreview is not set.
        /// </summary>
        private void BackupRestoreLogPreviewDlg_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Close();
        }

        /// <summary>
        /// Catches Escape before the focused ListView handles it, so Escape closes the window from
        /// any control. The key is still passed on to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Escape))
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        #region Designer

        /// <summary>
        /// The components container owns ilLogIcons, so disposing it also releases the image list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Defines the four named ListView groups that SingleTask mode looks up by Name. It binds
        /// ilLogIcons as the small image list. Its colors are later overwritten by the
        /// constructors.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ListViewGroup listViewGroup1 = new ListViewGroup("Errors", HorizontalAlignment.Left);
            ListViewGroup listViewGroup2 = new ListViewGroup("Warnings", HorizontalAlignment.Left);
            ListViewGroup listViewGroup3 = new ListViewGroup("Success", HorizontalAlignment.Left);
            ListViewGroup listViewGroup4 = new ListViewGroup("Log Items", HorizontalAlignment.Left);
            this.quarorioTabControl1 = new QUARORIO.Controls.QuarorioTabControl();
            this.lvLogItems = new ListView();
            this.clmType = new ColumnHeader();
            this.clmMessage = new ColumnHeader();
            this.ilLogIcons = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // quarorioTabControl1
            // 
            this.quarorioTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.quarorioTabControl1.BackColor = Color.White;
            this.quarorioTabControl1.BorderColor = Color.FromArgb(181, 203, 224);
            this.quarorioTabControl1.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderColor = Color.FromArgb(206, 225, 242);
            this.quarorioTabControl1.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.quarorioTabControl1.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.quarorioTabControl1.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.quarorioTabControl1.HeaderItemHeight = 34;
            this.quarorioTabControl1.HeaderSelectedColor = Color.White;
            this.quarorioTabControl1.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.quarorioTabControl1.HeaderTextColor = Color.FromArgb(96, 144, 192);
            this.quarorioTabControl1.Location = new Point(3, -1);
            this.quarorioTabControl1.Name = "quarorioTabControl1";
            this.quarorioTabControl1.Size = new Size(326, 440);
            this.quarorioTabControl1.TabIndex = 0;
            // 
            // lvLogItems
            // 
            this.lvLogItems.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lvLogItems.Columns.AddRange(new ColumnHeader[] {
                this.clmType,
                this.clmMessage});
            listViewGroup1.Header = "Errors";
            listViewGroup1.Name = "lvgErrors";
            listViewGroup2.Header = "Warnings";
            listViewGroup2.Name = "lvgWarnings";
            listViewGroup3.Header = "Success";
            listViewGroup3.Name = "lvgSuccess";
            listViewGroup4.Header = "Log Items";
            listViewGroup4.Name = "lvgDefault";
            this.lvLogItems.Groups.AddRange(new ListViewGroup[] {
                listViewGroup1,
                listViewGroup2,
                listViewGroup3,
                listViewGroup4});
            this.lvLogItems.Location = new Point(9, 37);
            this.lvLogItems.Name = "lvLogItems";
            this.lvLogItems.Size = new Size(315, 393);
            this.lvLogItems.SmallImageList = this.ilLogIcons;
            this.lvLogItems.TabIndex = 1;
            this.lvLogItems.UseCompatibleStateImageBehavior = false;
            this.lvLogItems.View = View.Details;
            // 
            // clmType
            // 
            this.clmType.Text = "Log type";
            this.clmType.Width = 82;
            // 
            // clmMessage
            // 
            this.clmMessage.Text = "Message";
            this.clmMessage.Width = 300;
            // 
            // ilLogIcons
            // 
            this.ilLogIcons.ColorDepth = ColorDepth.Depth8Bit;
            this.ilLogIcons.ImageSize = new Size(16, 16);
            this.ilLogIcons.TransparentColor = Color.Transparent;
            // 
            // BackupRestoreLogPreviewDlg
            // 
            this.AccessibleName = "backupRestoreLogPreviewDlg";
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.ClientSize = new Size(330, 442);
            this.Controls.Add(this.lvLogItems);
            this.Controls.Add(this.quarorioTabControl1);
            this.Font = new Font("Verdana", 8.25f);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(346, 476);
            this.Name = "BackupRestoreLogPreviewDlg";
            this.Text = "BackupRestoreLogPreviewDlg";
            this.KeyDown += new KeyEventHandler(this.BackupRestoreLogPreviewDlg_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
