using System.Windows.Forms;

using QUARORIO.Shared.Measurement.Controls.Properties;

namespace QUARORIO.Shared.Measurement.Controls
{
    /// <summary>
    /// The measure control of the calibration wizard: the measurement of the wizard's chart and,
    /// on a second tab, the maintenance control of the device.
    /// </summary>
    public class QuarorioCaliMeasureControl : QUARORIOMeasureControl
    {
        private readonly TabControl _tabs;
        private readonly TabPage _maintenancePage;

        public QuarorioCaliMeasureControl()
        {
            _maintenancePage = new TabPage(Resources.QuarorioCaliMeasureControl_MaintenanceTab_Header);
            TabPage measurePage = new TabPage(Resources.QUARORIOMeasureControl_ChartPageTab_Text);
            while (Controls.Count > 0)
            {
                measurePage.Controls.Add(Controls[0]);
            }
            _tabs = new TabControl { Dock = DockStyle.Fill };
            _tabs.TabPages.Add(measurePage);
            Controls.Add(_tabs);
        }

        /// <summary>
        /// The wizard whose chart is measured.
        /// </summary>
        public ICaliWizardBaseController CaliWizard { get; set; }

        /// <summary>
        /// Shows the maintenance control of the device on its own tab, when the device has one.
        /// </summary>
        protected override void OnDeviceChanged()
        {
            base.OnDeviceChanged();
            if (_tabs == null)
            {
                return;
            }
            _maintenancePage.Controls.Clear();
            Control maintenance = Device == null ? null : Device.MaintenanceControl;
            if (maintenance != null)
            {
                maintenance.Dock = DockStyle.Fill;
                _maintenancePage.Controls.Add(maintenance);
                if (!_tabs.TabPages.Contains(_maintenancePage))
                {
                    _tabs.TabPages.Add(_maintenancePage);
                }
            }
            else if (_tabs.TabPages.Contains(_maintenancePage))
            {
                _tabs.TabPages.Remove(_maintenancePage);
            }
        }
    }
}
