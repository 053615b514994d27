/*
 * A Windows Forms strip that serves as a toolbar whose clicks are forwarded as commands to the
 * application's menu control. The constructor lays out the control, applies the product palette's
 * toolbar colour and then calls CreateButtons. Initialise stores the system the toolbar belongs
 * to. A button click queues the command on the thread pool and logs any failure instead of letting
 * it escape.
 */
using System;
using QUARORIO.CPTypes.System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.ComponentModel;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls;
using QUARORIO.Dialogs;
using BasicTools.Logging;
using QUARORIO.CP.Properties;
using CPTools;
using CPTools.ProductInfo.Boundaries;
using Newtonsoft.Json.Linq;
using QUARORIO.CPTypes.ProductInfo;
using CPTools.Controller;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// This class represents the toolbar for the ColorProofing Inline System.
    /// </summary>
    public class SystemProofControlInlineToolbar : System.Windows.Forms.UserControl
    {
        #region Variables

        private const string PAUSE_TAB_BUTTON_STR_PAUSED = "ProofControlInlinePause.Paused";
        private const string PAUSE_TAB_BUTTON_STR = "btnPauseUnpause";
        private const string PAUSE_TAB_BUTTON_STR_UNPAUSED = "ProofControlInlinePause.Unpaused";
        private ICPSystem _cpSystem;
        private System.ComponentModel.IContainer components;

        #endregion

        #region constructors

        public SystemProofControlInlineToolbar()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the palette colour replaces the fixed colour
            // set there.
            BackColor = ProductPalette.Current.GetColor(ProductColors.ToolBarBackgroundColor);
            CreateButtons();
        }

        #endregion

        #region methods

        public void Initialise(ICPSystem cpSystem)
        {
            _cpSystem = cpSystem;
        }

        private void CreateButtons()
        {
        }

        private void OnToolBarButtonClick(object sender, string descr, string id)
        {
            // The click handler returns at once, and ExecuteCommand runs on a pool thread, not the
            // UI thread; sender and descr are not passed on.
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(data =>
            {
                try
                {
                    // With no menu control, the click is dropped without notice.
                    if (AppForm.MenuControl != null)
                    {
                        // Name is "SystemProofControlInlineToolbar" as set in InitializeComponent,
                        // unless it is changed afterwards.
                        AppForm.MenuControl.ExecuteCommand(Name, id);
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, because an unhandled exception on
                    // a pool thread would end the process.
                    global::BasicTools.Logging.Logging.LogException(ex);
                }
            }));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(223, 233, 242);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.Name = "SystemProofControlInlineToolbar";
            this.Size = new System.Drawing.Size(356, 29);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
