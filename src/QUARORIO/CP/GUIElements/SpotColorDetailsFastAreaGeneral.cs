using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Details.CaliSet;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// General page of the spot colour details: name, description, database file, version, the
    /// calibrations the spot colour is bound to, activation status and owner.
    /// </summary>
    public class SpotColorDetailsFastAreaGeneral : DetailsFastAreaGeneral
    {
        private readonly Label _description;
        private readonly Label _database;
        private readonly Label _version;
        private readonly PrintSettingsGroupBox _calibration;
        private readonly Label _activationStatus;
        private readonly Label _owner;

        public SpotColorDetailsFastAreaGeneral()
        {
            _description = AddGroup(Resources.GUIElements_SystemStandardsFastAreaGeneral_Description);
            _database = AddGroup(Resources.GUIElements_SystemStandardsFastAreaGeneral_ConnectionDB);
            _version = AddGroup(Resources.GUIElements_SystemStandardsFastAreaGeneral_Version);

            _calibration = new PrintSettingsGroupBox();
            _calibration.Title = Resources.GUIElements_SpotColorDetailsFastAreaGeneral_Calibration;
            _calibration.TitleColor = Color.FromArgb(0, 70, 185);
            _calibration.Margin = new Padding(8, 0, 3, 0);
            _calibration.Width = 245;
            AddControl(_calibration);

            _activationStatus = AddGroup(Resources.FastArea_ActivationStatusGroupBoxTitle);
            _owner = AddGroup("Owner");
        }

        /// <summary>
        /// Gives the calibration group the pools it reads printer and media names from.
        /// </summary>
        public void Init(QUARORIO.CPTypes.System.ICPSystemPools pools)
        {
            _calibration.Init(pools);
        }

        public string SpotColorName
        {
            set { ItemName = value; }
        }

        public string Description
        {
            set { SetValue(_description, value); }
        }

        public string Database
        {
            set { SetValue(_database, value); }
        }

        public string Version
        {
            set { SetValue(_version, value); }
        }

        public void UpdateBindings(QUARORIO.CP.CaliContainers.CaliContainer.Binding[] bindings)
        {
            // Scrolls back to the top first, so the view does not stay offset into replaced content.
            VerticalScroll.Value = 0;
            _calibration.UpdateBindings(bindings);
            _calibration.Open = _calibration.Open;
        }

        public string ActivationStatus
        {
            set { SetValue(_activationStatus, value); }
        }

        public string Owner
        {
            set { SetValue(_owner, value); }
        }
    }
}
