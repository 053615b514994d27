/*
 * Shows the progress of a printer maintenance run as a wizard page. Each constructor applies the
 * designer layout, then InitData sets up the UI, fills a lookup from maintenance function to
 * localized text and, when a state exists, removes the table and subscribes to the state's
 * progress event. On Load and on each progress event, UpdateUI passes the state and the current
 * function's text to UpdateProgress. Progress events that arrive on another thread are marshalled
 * back with BeginInvoke.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using QUARORIO.Printers;
using QUARORIO.Tools.InvokeCheck;
using QUARORIO.Localized.Resources.Properties;

namespace QUARORIO.CP.AutoCaliWizard
{
    public partial class MaintenanceAutoCaliCtrl : AutoCaliWizardPageCtrl
    {
        /// <summary>
        /// Filled by SetupUI and read by UpdateUI to turn the state's current function into display
        /// text.
        /// </summary>
        private Dictionary<MaintenanceFunctions, string> _maintenanceStrings;

        public MaintenanceAutoCaliCtrl() : 
			base(Resources.MaintenanceAutoCaliWizard, typeof(IMaintenanceAutoCaliState))
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the visibility set in SetupUI applies to controls
            // that already have their designer layout.
            this.InitData();
        }

		public MaintenanceAutoCaliCtrl(System.Drawing.Image iPicture) :
			base(Resources.MaintenanceAutoCaliWizard, typeof(IMaintenanceAutoCaliState), iPicture)
		{
			this.InitializeComponent();
			this.InitData();
		}

        protected override void InitData()
        {
            base.InitData();

            this.SetupUI();

            // With no state, the table stays hidden but is kept, and no progress handler is
            // attached.
            if (this.State != null)
            {
                IMaintenanceAutoCaliState state = this.State as IMaintenanceAutoCaliState;

                this.UpdateTitle(-1);

                // SetupUI must run before this, because it sets mTable.Visible; from here on the
                // field is null.
                this.mTable.Dispose();
                this.mTable = null;

                state.ProgressUpdate += new System.EventHandler<System.EventArgs>(this.OnProgressUpdate);
            }
        }

        private void SetupUI()
        {
            this.mDetailsButton.Visible = false;

            this.CaliStatusInfoVisible = true;
            this.CaliStatusWarningVisible = false;

            this.mTable.Visible = false;
            this.ProgressVisible = true;

            // A fresh dictionary is built on each call, so a repeated SetupUI does not throw on
            // duplicate keys in Add.
            this._maintenanceStrings = new Dictionary<MaintenanceFunctions, string>();

            this._maintenanceStrings.Add(MaintenanceFunctions.No, Resources.MaintencanceFct_No);
            this._maintenanceStrings.Add(MaintenanceFunctions.PrintNozzlePattern, Resources.NozzleTest);
            this._maintenanceStrings.Add(MaintenanceFunctions.CleanPrintHeads, Resources.CleanHeads);
            this._maintenanceStrings.Add(MaintenanceFunctions.PowerCleanPrintHeads, Resources.PowerCleanHeads);
            this._maintenanceStrings.Add(MaintenanceFunctions.AutomaticNozzleClean, Resources.AutoNozzleClean);
            this._maintenanceStrings.Add(MaintenanceFunctions.AlignPrintHeads, Resources.AlignPrintHeads);
            this._maintenanceStrings.Add(MaintenanceFunctions.ColorCalibration, Resources.HPColorCalibration);
            this._maintenanceStrings.Add(MaintenanceFunctions.CalibratePaperFeed, Resources.CalibratePaperAdvance);
            this._maintenanceStrings.Add(MaintenanceFunctions.SmartNozzleClean, Resources.SmartNozzleClean);
        }

        private void UpdateUI()
        {
            IMaintenanceAutoCaliState state = this.State as IMaintenanceAutoCaliState;
            if (state != null)
            {
                string description = string.Empty;

                // A function with no entry gets an empty description instead of a
                // KeyNotFoundException.
                if (this._maintenanceStrings.ContainsKey(state.MaintenanceFct))
                {
                    description = this._maintenanceStrings[state.MaintenanceFct];
                }

                this.UpdateProgress(state, description);
            }
        }

        private void MaintenanceAutoCaliCtrl_Load(object sender, System.EventArgs e)
        {
            this.UpdateUI();
        }

        private void OnProgressUpdate(object sender, System.EventArgs e)
        {
            // True reposts to the UI thread, false updates at once, and null drops the event.
            bool? invokeRequired = InvokeCheck.InvokeRequiredShort(this);
            if (invokeRequired == true)
            {
                // The reposted call re-enters this handler on the UI thread, where the check gives
                // false and UpdateUI runs.
                this.BeginInvoke(new System.EventHandler(this.OnProgressUpdate), sender, e);
            }
            else if (invokeRequired.HasValue)
            {
                this.UpdateUI();
            }
        }

    }
}
