/*
 * A wizard page that shows a container server address and a checkbox whose state is kept in the
 * current user's registry. Init loads the stored flag into the checkbox. Every later change of the
 * checkbox writes the flag back and raises AutoInstallChanged with the new state. The address can
 * only be read and written through SearchPath, because the designer leaves its text box disabled.
 */
using System;
using System.Windows.Forms;

using BasicTools.Logging;
using QUARORIO.SDK.Controls;
using QUARORIO.Tools.Registry;

namespace QUARORIO.CP.Wizard.UpdateCenter.Pages
{
    /// <summary>
    /// Wizard page which asks for the search path.
    /// </summary>
    public partial class ContainerServerPage : StepPage, ISourcePage
    {
        #region Constants

        private const string RegPath = @"Software\QUARORIO\UpdateCenter";
        private const string RegKeyName = "AutoInstallFromContainerServer";
        #endregion

        #region Events

        /// <summary>
        /// Is fired after the user changed the source path.
        /// </summary>
        public event EventHandler<SourceChangedEventArgs> SourceChanged;
        public event EventHandler<CheckedChangedEventArgs> AutoInstallChanged;
        #endregion

        #region Create

        public ContainerServerPage()
        {
            InitializeComponent();
            _titleLabel.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_TitleContainerServer;
            _descriptionLabel.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_DescriptionContainerServer;
            _labelDatabaseLocation.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_ContainerServerAddress;
            _cbAutoInstall.Text = Localized.Resources.Properties.Resources.FileUpdateWizard_AutomaticallyInstalUpdates;
        }

        #endregion
        /// <summary>
        /// Must be called after construction, because the constructor only localizes the texts and
        /// never reads the registry.
        /// </summary>
        public void Init()
        {
            ReadAutoInstallFromRegistry();
        }
        #region Properties
        /// <summary>
        /// Reads and writes the disabled address box directly, so setting it is the only way a
        /// value gets there.
        /// </summary>
        public string SearchPath
        {
            get
            {
                return _textBoxContainerServerAddress.Text;
            }
            set
            {
                _textBoxContainerServerAddress.Text = value;
            }
        }
     
        #endregion
        #region Update RegistryKeys

        private void SaveAutoInstallToRegistry()
        {
            bool value = _cbAutoInstall.Checked;
            try
            {
                // A failed write is logged and swallowed, and the checkbox keeps the state the
                // user gave it either way.
                RegTool.WriteRegistryObjectCurrentUser(RegPath, RegKeyName, value);
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
        }

        private void ReadAutoInstallFromRegistry()
        {
            bool value = false;
            try
            {
                // The default "false" applies when the value is missing. Boolean.Parse ignores
                // case and surrounding white space, so "True" gives true. Any other text, such as
                // "1", throws; the exception is logged and value stays false.
                value = Boolean.Parse(RegTool.ReadRegistryStringCurrentUser(RegPath, RegKeyName, "false"));
            }
            catch (Exception exc)
            {
                Logging.LogException(exc);
            }
            // If value is true, this changes the initially unchecked box, so CheckedChanged fires,
            // writes the same flag back and raises AutoInstallChanged(true).
            _cbAutoInstall.Checked = value;
        }
        #endregion

        #region UI actions
        private void _cbAutoInstall_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is persisted before listeners are told, so a handler that reads the
            // registry sees the new state.
            SaveAutoInstallToRegistry();
            if (AutoInstallChanged != null)
            {
                AutoInstallChanged(this, new CheckedChangedEventArgs(_cbAutoInstall.Checked));
            }
        }
        #endregion

        #region Events

        private void OnSourceChanged(string source)
        {
            if (SourceChanged != null)
            {
                SourceChanged(this, new SourceChangedEventArgs(source));
            }
        }
        #endregion
    }
}
