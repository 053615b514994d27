/*
 * Builds a strip of seven icon buttons in three framed groups: printer add, duplicate and remove;
 * hold and continue; add and remove calibration. Each click sends the toolbar's Name and the
 * button's ID to the application's menu controller as a command. On first load the toolbar
 * subscribes to the output action handler, whose per-command updates switch each button on or off.
 * The strip also asks the handler to push its current state once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.Controls;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar of the output tab: add, duplicate and remove a printer, hold and continue it, add
    /// and remove a calibration. The commands go to the menu controller under the toolbar's name;
    /// the output action handler switches the buttons on and off.
    /// </summary>
    public class PrinterToolbar : UserControl
    {
        #region Constants
        /// <summary>
        /// These IDs are used both as the command IDs sent to the menu controller and as the button
        /// control names.
        /// </summary>
        private const string PRINTER_ADD_STR = "Printer.Add";
        private const string PRINTER_DUPLICATE_STR = "Printer.Duplicate";
        private const string PRINTER_REMOVE_STR = "Printer.Remove";
        private const string PRINTER_HOLD_STR = "Printer.Hold";
        private const string PRINTER_CONTINUE_STR = "Printer.Continue";
        private const string PRINTER_ADD_CALI_STR = "Printer.AddCali";
        private const string PRINTER_REMOVE_CALI_TOOLBAR_STR = "Printer.RemoveCaliToolBar";
        #endregion

        #region Fields
        private QUARORIOTabButton mAddButton;
        private QUARORIOTabButton mDuplicateButton;
        private QUARORIOTabButton mRemoveButton;
        private QUARORIOTabButton mHoldButton;
        private QUARORIOTabButton mContinueButton;
        private QUARORIOTabButton mAddCaliButton;
        private QUARORIOTabButton mRemoveCaliButton;
        private FlowLayoutPanel mButtonPanel;
        private OutputActionHandler mOutputActionHandler;
        #endregion

        public PrinterToolbar()
        {
            InitializeComponent();
            // This palette colour replaces the fixed background set in InitializeComponent,
            // because it is assigned after that call.
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ProductColor10);

            mAddButton = CreateButton(Properties.Resources._0320_070612_output_printer_add, Resources.Main_PrinterToolBar_Add, PRINTER_ADD_STR);
            mDuplicateButton = CreateButton(Properties.Resources._0320_070612_output_printer_duplicate, Resources.Main_PrinterToolBar_Duplicate, PRINTER_DUPLICATE_STR);
            mRemoveButton = CreateButton(Properties.Resources.system_remove, Resources.Main_PrinterToolBar_Remove, PRINTER_REMOVE_STR);
            // Buttons are grouped in the order they were created, and the groups appear left to
            // right in that order in the flow panel.
            AddGroup(mAddButton, mDuplicateButton, mRemoveButton);

            mHoldButton = CreateButton(Properties.Resources._0320_hold, Resources.Main_PrinterToolBar_Hold, PRINTER_HOLD_STR);
            mContinueButton = CreateButton(Properties.Resources._0320_continue, Resources.Main_PrinterToolBar_Continue, PRINTER_CONTINUE_STR);
            AddGroup(mHoldButton, mContinueButton);

            mAddCaliButton = CreateButton(Properties.Resources._0320_070612_output_cali_add, Resources.Main_PrinterToolBar_AddCali, PRINTER_ADD_CALI_STR);
            mRemoveCaliButton = CreateButton(Properties.Resources._0320_070612_output_cali_remove, Resources.Main_PrinterToolBar_RemoveCali, PRINTER_REMOVE_CALI_TOOLBAR_STR);
            AddGroup(mAddCaliButton, mRemoveCaliButton);
        }

        #region Init
        private QUARORIOTabButton CreateButton(Image image, string description, string id)
        {
            // Every button uses the same click handler; the ID passed here is what tells the
            // commands apart.
            QUARORIOTabButton button = new QUARORIOTabButton(image, description, new TabActionHandler(OnToolBarButtonClick), id);
            button.Alignment = TabAlignment.Top;
            button.Checked = false;
            button.Margin = new Padding(0);
            button.Name = id;
            // The 25-pixel width must match the spacing AddGroup uses to place the buttons and
            // size the group.
            button.Size = new Size(25, 25);
            button.Type = ButtonTypeTabCtrl.Print;
            return button;
        }

        private void AddGroup(params QUARORIOTabButton[] buttons)
        {
            QuarorioButtonGroup group = new QuarorioButtonGroup();
            group.FrameColor = Color.FromArgb(136, 155, 172);
            group.InnerShadowColor = Color.FromArgb(124, 140, 156);
            group.OuterShadowColor = Color.FromArgb(224, 233, 242);
            group.Margin = new Padding(0, 2, 10, 0);
            group.Padding = new Padding(0, 0, 2, 2);
            // Width is 25 per button plus 2 for the frame. Example: three buttons give a group 77
            // by 27, with buttons at x = 0, 25 and 50.
            group.Size = new Size(buttons.Length * 25 + 2, 27);
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(i * 25, 0);
                group.AddButton(buttons[i]);
            }
            mButtonPanel.Controls.Add(group);
        }

        /// <summary>
        /// The output action handler is created after the output tab, so the toolbar registers for
        /// its enable and disable changes when it is first shown.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The handler is only looked up while none is stored yet, so a later load does not
            // subscribe twice. If the main controller is not there yet, this call subscribes to
            // nothing.
            if (mOutputActionHandler != null || AppForm.Controling == null || AppForm.Controling.Main == null)
            {
                return;
            }

            mOutputActionHandler = AppForm.Controling.Main.OutputActionManager;
            if (mOutputActionHandler != null)
            {
                // Each update event controls the enabled state of exactly one button; nothing else
                // about the buttons changes here.
                mOutputActionHandler.UpdatePrinterAddUI += delegate(UpdateUIStruct ui) { mAddButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterDuplicateUI += delegate(UpdateUIStruct ui) { mDuplicateButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterRemoveUI += delegate(UpdateUIStruct ui) { mRemoveButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterHoldUI += delegate(UpdateUIStruct ui) { mHoldButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterContinueUI += delegate(UpdateUIStruct ui) { mContinueButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterAddCalibrationUI += delegate(UpdateUIStruct ui) { mAddCaliButton.Enabled = ui.Enabled; };
                mOutputActionHandler.UpdatePrinterRemoveCalibrationUI += delegate(UpdateUIStruct ui) { mRemoveCaliButton.Enabled = ui.Enabled; };
                // Requests the current state at once, so the buttons match it before the first
                // change arrives.
                mOutputActionHandler.UpdateUI();
            }
        }
        #endregion

        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            // Without a menu controller the click is ignored. The command is keyed by this
            // control's Name, "PrinterToolbar", together with the button ID.
            if (AppForm.MenuControl != null)
            {
                AppForm.MenuControl.ExecuteCommand(Name, id);
            }
        }

        /// <summary>
        /// WrapContents false keeps all groups on one line. AutoScaleMode None keeps the 25-pixel
        /// button grid unscaled, and the height of 29 is the 27-pixel group plus its 2-pixel top
        /// margin.
        /// </summary>
        private void InitializeComponent()
        {
            mButtonPanel = new FlowLayoutPanel();
            SuspendLayout();

            mButtonPanel.Dock = DockStyle.Fill;
            mButtonPanel.FlowDirection = FlowDirection.LeftToRight;
            mButtonPanel.WrapContents = false;
            mButtonPanel.BackColor = Color.Transparent;
            mButtonPanel.Name = "mButtonPanel";

            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(223, 233, 242);
            Controls.Add(mButtonPanel);
            Name = "PrinterToolbar";
            Size = new Size(600, 29);
            ResumeLayout(false);
        }
    }
}
