/*
 * Builds a toolbar with hold and continue printer buttons side by side in one framed button group.
 * Clicks are forwarded as menu commands, and enable state is tracked from the output action
 * manager. The constructor runs the designer setup, which creates the group, then Init recolors
 * the control, creates both buttons and subscribes to the manager's printer hold and continue UI
 * events. Both buttons share one click handler and are told apart only by their id string, while
 * each event sets the matching button's Enabled from the struct it receives.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QUARORIO.Controls;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// Toolbar with the hold and continue printer buttons.
    /// </summary>
    public class WorkflowPrinterToolBar : UserControl
    {
        #region Constants

        /// <summary>
        /// Ids passed back to the click handler as id; they are the only thing that tells the two
        /// buttons apart when ExecuteCommand runs.
        /// </summary>
        private const string PRINTER_HOLD_STR = "Printer.Hold";

        private const string PRINTER_HOLD_TAB_BUTTON_STR = "mHoldPrinterTabButton";

        private const string PRINTER_CONTINUE_STR = "Printer.Continue";

        private const string PRINTER_CONTINUE_TAB_BUTTON_STR = "mContinuePrinterTabButton";

        #endregion Constants

        #region Fields

        private QUARORIOTabButton mHoldPrinterTabButton;

        private QUARORIOTabButton mContinuePrinterTabButton;

        private System.ComponentModel.IContainer components;

        private QuarorioButtonGroup mPrinterButtonGroup;

        #endregion Fields

        #region Constructor/Destructor

        /// <summary>
        /// Constructeur of WorkflowPrinterToolBar class.
        /// </summary>
        public WorkflowPrinterToolBar()
        {
            // Must precede Init, because CreateButtons adds buttons to mPrinterButtonGroup, which
            // only exists after this call.
            InitializeComponent();

            Init();
        }

        #endregion Constructor/Destructor

        #region Init

        /// <summary>
        /// Init the user control toolbar.
        /// </summary>
        private void Init()
        {
            // Replaces the fixed back color set in InitializeComponent with the current palette
            // color.
            BackColor = ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ProductColor10);

            // create print buttons
            CreateButtons();

            // register delegates for UI button enable/disable changes
            RegisterForUIChanges();
        }

        /// <summary>
        /// Creates Buttons and add them to the TabButtonGroup.
        /// </summary>
        private void CreateButtons()
        {
            // create hold button
            mHoldPrinterTabButton =
                new QUARORIOTabButton(
                    Properties.Resources._0320_hold,
                    QUARORIO.Localized.Resources.Properties.Resources.PaperMismatch_HoldPrinter,
                    new TabActionHandler(this.OnToolBarButtonClick),
                    PRINTER_HOLD_STR);
            mHoldPrinterTabButton.Alignment = TabAlignment.Top;
            mHoldPrinterTabButton.Checked = false;
            mHoldPrinterTabButton.Location = new Point(0, 0);
            mHoldPrinterTabButton.Margin = new Padding(0);
            mHoldPrinterTabButton.Name = PRINTER_HOLD_TAB_BUTTON_STR;
            mHoldPrinterTabButton.Size = new Size(25, 25);
            mHoldPrinterTabButton.TabIndex = 5;
            mHoldPrinterTabButton.Type = ButtonTypeTabCtrl.Print;

            // add to button group
            this.mPrinterButtonGroup.AddButton(mHoldPrinterTabButton);

            // create continue button
            mContinuePrinterTabButton =
                new QUARORIOTabButton(
                    Properties.Resources._0320_continue,
                    QUARORIO.Localized.Resources.Properties.Resources.ContinuePrinter,
                    new TabActionHandler(this.OnToolBarButtonClick),
                    PRINTER_CONTINUE_STR);
            mContinuePrinterTabButton.Alignment = TabAlignment.Top;
            mContinuePrinterTabButton.Checked = false;
            // X of 25 places this button right after the hold button, which starts at X 0 and is
            // 25 pixels wide, so the two sit edge to edge with no gap.
            mContinuePrinterTabButton.Location = new Point(25, 0);
            mContinuePrinterTabButton.Margin = new Padding(0);
            mContinuePrinterTabButton.Name = PRINTER_CONTINUE_TAB_BUTTON_STR;
            mContinuePrinterTabButton.Size = new Size(25, 25);
            mContinuePrinterTabButton.TabIndex = 6;
            mContinuePrinterTabButton.Type = ButtonTypeTabCtrl.Print;

            // add to button group
            this.mPrinterButtonGroup.AddButton(mContinuePrinterTabButton);
        }

        /// <summary>
        /// Register for UI changes.
        /// </summary>
        private void RegisterForUIChanges()
        {
            OutputActionHandler outputActionHandler;

            // The manager is read once, during construction; if it is null then, no handlers are
            // attached and both buttons keep whatever Enabled state they start with. Init has
            // already called CreateButtons by this point, so an event raised right after
            // subscribing finds both button fields set.
            if ((outputActionHandler = QUARORIO.CP.AppForm.Controling.Main.OutputActionManager) != null)
            {
                // register 
                outputActionHandler.UpdatePrinterHoldUI += new QUARORIO.CP.UpdateUIDelegate(UpdatePrinterHoldUI);
                // Each event maps to one button, so hold and continue can be enabled or disabled
                // independently of each other.
                outputActionHandler.UpdatePrinterContinueUI += new QUARORIO.CP.UpdateUIDelegate(UpdatePrinterContinueUI);
            }
        }

        #endregion Init

        #region Implementation

        /// <summary>
        /// called when button of the toolbar is pressed.
        /// </summary>
        /// <param name="sender">the tabbuttongroup fires the event.</param>
        /// <param name="descr">right now i don't need this parameter.</param>
        /// <param name="id">the buttons id is e.g. "Printer.Hold"</param>
        private void OnToolBarButtonClick(Object sender, String descr, String id)
        {
            if (QUARORIO.CP.AppForm.MenuControl != null)
            {
                // For a hold click this sends the toolbar's Name, "WorkflowPrinterToolBar" unless
                // a parent renames it, together with "Printer.Hold"; nothing happens when
                // MenuControl is null.
                QUARORIO.CP.AppForm.MenuControl.ExecuteCommand(this.Name, id);
            }
        }

        #endregion Implementation

        #region Events
        /// <summary>
        /// Update out continue ui action.
        /// </summary>
        /// <param name="uiStruct"></param>
        private void UpdatePrinterContinueUI(QUARORIO.CP.UpdateUIStruct uiStruct)
        {
            // Copies only the Enabled flag from the struct onto the continue button.
            if (mContinuePrinterTabButton != null)
                mContinuePrinterTabButton.Enabled = uiStruct.Enabled;
        }

        /// <summary>
        /// Update out hold printer ui action.
        /// </summary>
        /// <param name="uiStruct"></param>
        private void UpdatePrinterHoldUI(QUARORIO.CP.UpdateUIStruct uiStruct)
        {
            // Copies only the Enabled flag from the struct onto the hold button.
            if (mHoldPrinterTabButton != null)
                mHoldPrinterTabButton.Enabled = uiStruct.Enabled;
        }
        #endregion Events

        #region Disposing
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, not when called from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Disposing

        #region WinForms Controls

        #region InitializeComponent

        /// <summary>
        /// Designer-generated setup that creates and styles the button group and applies its
        /// resource-stored layout between SuspendLayout and ResumeLayout, so layout runs once at
        /// the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(WorkflowPrinterToolBar));
            this.mPrinterButtonGroup = new QUARORIO.Controls.QuarorioButtonGroup();
            this.SuspendLayout();
            // 
            // mPrinterButtonGroup
            // 
            this.mPrinterButtonGroup.FrameColor = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(155)))), ((int)(((byte)(172)))));
            this.mPrinterButtonGroup.InnerShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(124)))), ((int)(((byte)(140)))), ((int)(((byte)(156)))));
            resources.ApplyResources(this.mPrinterButtonGroup, "mPrinterButtonGroup");
            this.mPrinterButtonGroup.Name = "mPrinterButtonGroup";
            this.mPrinterButtonGroup.OuterShadowColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            // 
            // WorkflowPrinterToolBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(233)))), ((int)(((byte)(242)))));
            this.Controls.Add(this.mPrinterButtonGroup);
            resources.ApplyResources(this, "$this");
            this.Name = "WorkflowPrinterToolBar";
            this.ResumeLayout(false);
        }
        #endregion InitializeComponent

        #endregion WinForms Controls
    }
}
