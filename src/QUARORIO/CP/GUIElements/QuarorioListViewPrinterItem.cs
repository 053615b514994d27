/*
 * Draws one printer row: a coloured status square, the printer name, a red error mark with an
 * error text, and five action buttons that start hidden. Setting DisplayStatusIcon or
 * DisplayErrorIcon stores the value and repaints the matching mark. A click on any part of the row
 * is passed on as an item click and, with the right button, also opens the context menu. Each
 * button only raises its own request event, so the owning page decides what the action does and
 * which buttons to show or enable.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.Controls;
using Locals = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// A row of the printer list: status mark, printer name, error mark with the error count, and
    /// the buttons for changing the paper, editing the printer, paper feed adjustment, syncing the
    /// active media and the calibration creation wizard. A click on the row selects it; a click on
    /// a button raises that button's request event.
    /// </summary>
    public class QuarorioListViewPrinterItem : QuarorioListViewItem
    {
        public enum StatusIcon
        {
            Ready,
            OnHold,
            Deleted
        }

        public enum ErrorIcon
        {
            None,
            InError
        }

        /// <summary>
        /// The status square is centred vertically in the row: (26 - 10) / 2 = 8 pixels from the
        /// top.
        /// </summary>
        private const int ITEM_HEIGHT = 26;
        private const int MARK_SIZE = 10;

        private Panel mStatusMark;
        private Label mPrinterNameLabel;
        private Panel mErrorMark;
        private Label mErrorStatusLabel;
        private Button mChangePaperButton;
        private Button mEditPrinterButton;
        private Button mPaperFeedAdjustmentButton;
        private Button mSyncActiveMediaButton;
        private Button mStartCaliCreationWizardButton;

        private StatusIcon mStatusIcon = StatusIcon.Ready;
        private ErrorIcon mErrorIcon = ErrorIcon.None;

        public event EventHandler ChangePaperRequestEvent;
        public event EventHandler EditPrinterRequestEvent;
        public event EventHandler StartPaperFeedAdjustmentRequestEvent;
        public event EventHandler SyncActiveMediaRequestEvent;
        public event EventHandler StartCaliCreationWizardRequestEvent;

        public QuarorioListViewPrinterItem()
        {
            InitializeComponent();
            // The fields already hold Ready and None, but only the setters paint the marks, so
            // without these calls the square would have no status colour and the error mark would
            // stay visible.
            DisplayStatusIcon = StatusIcon.Ready;
            DisplayErrorIcon = ErrorIcon.None;
        }

        #region properties

        public string PrinterName
        {
            get { return mPrinterNameLabel.Text; }
            set { mPrinterNameLabel.Text = value; }
        }

        /// <summary>
        /// The error count shown beside the error mark; empty when there is no error.
        /// </summary>
        public string ErrorStatusText
        {
            get { return mErrorStatusLabel.Text; }
            set { mErrorStatusLabel.Text = value; }
        }

        /// <summary>
        /// Ready and any value not listed map to green, OnHold to orange and Deleted to gray.
        /// </summary>
        public StatusIcon DisplayStatusIcon
        {
            get { return mStatusIcon; }
            set
            {
                mStatusIcon = value;
                switch (value)
                {
                    case StatusIcon.OnHold:
                        mStatusMark.BackColor = Color.Orange;
                        break;
                    case StatusIcon.Deleted:
                        mStatusMark.BackColor = Color.Gray;
                        break;
                    default:
                        mStatusMark.BackColor = Color.LimeGreen;
                        break;
                }
            }
        }

        /// <summary>
        /// The error mark is always red; only its visibility follows this value.
        /// </summary>
        public ErrorIcon DisplayErrorIcon
        {
            get { return mErrorIcon; }
            set
            {
                mErrorIcon = value;
                mErrorMark.Visible = value == ErrorIcon.InError;
            }
        }

        public bool ShowChangePaperButton
        {
            get { return mChangePaperButton.Visible; }
            set { mChangePaperButton.Visible = value; }
        }

        public bool ChangePaperButtonEnabled
        {
            get { return mChangePaperButton.Enabled; }
            set { mChangePaperButton.Enabled = value; }
        }

        public bool ShowEditPrinterButton
        {
            get { return mEditPrinterButton.Visible; }
            set { mEditPrinterButton.Visible = value; }
        }

        public bool EditPrinterButtonEnabled
        {
            get { return mEditPrinterButton.Enabled; }
            set { mEditPrinterButton.Enabled = value; }
        }

        public bool ShowPaperFeedAdjustmentButton
        {
            get { return mPaperFeedAdjustmentButton.Visible; }
            set { mPaperFeedAdjustmentButton.Visible = value; }
        }

        public bool EnablePaperFeedAdjustmentButton
        {
            get { return mPaperFeedAdjustmentButton.Enabled; }
            set { mPaperFeedAdjustmentButton.Enabled = value; }
        }

        public bool ShowSyncActiveMediaButton
        {
            get { return mSyncActiveMediaButton.Visible; }
            set { mSyncActiveMediaButton.Visible = value; }
        }

        public bool ShowStartCaliCreationWizardButton
        {
            get { return mStartCaliCreationWizardButton.Visible; }
            set { mStartCaliCreationWizardButton.Visible = value; }
        }

        #endregion

        #region event handling

        /// <summary>
        /// The item-click event is sent before the context menu is shown, and a left click only
        /// sends the event.
        /// </summary>
        private void PartMouseClick(object sender, MouseEventArgs e)
        {
            SendItemClickedEvent(e);
            if (e.Button == MouseButtons.Right)
            {
                DisplayContextMenu(e);
            }
        }

        /// <summary>
        /// Covers clicks on the row's own surface that no child control catches, so those select
        /// the row as well.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            PartMouseClick(this, e);
        }

        private void ChangePaperButtonClick(object sender, EventArgs e)
        {
            ChangePaperRequestEvent?.Invoke(this, EventArgs.Empty);
        }

        private void EditPrinterButtonClick(object sender, EventArgs e)
        {
            EditPrinterRequestEvent?.Invoke(this, EventArgs.Empty);
        }

        private void PaperFeedAdjustmentButtonClick(object sender, EventArgs e)
        {
            StartPaperFeedAdjustmentRequestEvent?.Invoke(this, EventArgs.Empty);
        }

        private void SyncActiveMediaButtonClick(object sender, EventArgs e)
        {
            SyncActiveMediaRequestEvent?.Invoke(this, EventArgs.Empty);
        }

        private void StartCaliCreationWizardButtonClick(object sender, EventArgs e)
        {
            StartCaliCreationWizardRequestEvent?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// All buttons start hidden and dock to the right, growing to fit their localized text; the
        /// page makes them visible through the Show properties.
        /// </summary>
        private Button CreateButton(string name, string text, EventHandler click)
        {
            Button button = new Button();
            button.Name = name;
            button.Text = text;
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            button.Dock = DockStyle.Right;
            button.FlatStyle = FlatStyle.Flat;
            button.Visible = false;
            button.Click += click;
            return button;
        }

        /// <summary>
        /// Docking runs from the last added control to the first, so from right to left the row
        /// reads: calibration wizard, sync, paper feed, edit, change paper, error mark, error text,
        /// and then the name label fills the rest. The status square is not docked. It sits at (6,
        /// 8) and is brought to the front over the name label, whose 20-pixel left padding keeps
        /// the text clear of the square, which ends at 16 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.mStatusMark = new Panel();
            this.mPrinterNameLabel = new Label();
            this.mErrorMark = new Panel();
            this.mErrorStatusLabel = new Label();
            this.mStartCaliCreationWizardButton = CreateButton("mStartCaliCreationWizardButton", Locals.StartCaliCreationWizard, StartCaliCreationWizardButtonClick);
            this.mSyncActiveMediaButton = CreateButton("mSyncActiveMediaButton", Locals.SyncActiveMedia, SyncActiveMediaButtonClick);
            this.mPaperFeedAdjustmentButton = CreateButton("mPaperFeedAdjustmentButton", Locals.StartPaperFeedAdjustment, PaperFeedAdjustmentButtonClick);
            this.mEditPrinterButton = CreateButton("mEditPrinterButton", Locals.ConfigurePrinter, EditPrinterButtonClick);
            this.mChangePaperButton = CreateButton("mChangePaperButton", Locals.ChangePaper, ChangePaperButtonClick);
            this.SuspendLayout();
            // 
            // mStatusMark
            // 
            this.mStatusMark.Location = new Point(6, (ITEM_HEIGHT - MARK_SIZE) / 2);
            this.mStatusMark.Name = "mStatusMark";
            this.mStatusMark.Size = new Size(MARK_SIZE, MARK_SIZE);
            this.mStatusMark.MouseClick += PartMouseClick;
            // 
            // mPrinterNameLabel
            // 
            this.mPrinterNameLabel.AutoEllipsis = true;
            this.mPrinterNameLabel.Dock = DockStyle.Fill;
            this.mPrinterNameLabel.Name = "mPrinterNameLabel";
            this.mPrinterNameLabel.Padding = new Padding(20, 0, 0, 0);
            this.mPrinterNameLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.mPrinterNameLabel.MouseClick += PartMouseClick;
            // 
            // mErrorMark
            // 
            this.mErrorMark.BackColor = Color.Red;
            this.mErrorMark.Dock = DockStyle.Right;
            this.mErrorMark.Name = "mErrorMark";
            this.mErrorMark.Width = MARK_SIZE;
            this.mErrorMark.MouseClick += PartMouseClick;
            // 
            // mErrorStatusLabel
            // 
            this.mErrorStatusLabel.AutoSize = true;
            this.mErrorStatusLabel.Dock = DockStyle.Right;
            this.mErrorStatusLabel.Name = "mErrorStatusLabel";
            this.mErrorStatusLabel.TextAlign = ContentAlignment.MiddleRight;
            this.mErrorStatusLabel.MouseClick += PartMouseClick;
            // 
            // QuarorioListViewPrinterItem
            // 
            this.Controls.Add(this.mPrinterNameLabel);
            this.Controls.Add(this.mErrorStatusLabel);
            this.Controls.Add(this.mErrorMark);
            this.Controls.Add(this.mChangePaperButton);
            this.Controls.Add(this.mEditPrinterButton);
            this.Controls.Add(this.mPaperFeedAdjustmentButton);
            this.Controls.Add(this.mSyncActiveMediaButton);
            this.Controls.Add(this.mStartCaliCreationWizardButton);
            this.Controls.Add(this.mStatusMark);
            this.mStatusMark.BringToFront();
            this.Name = "QuarorioListViewPrinterItem";
            this.Size = new Size(400, ITEM_HEIGHT);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
