/*
 * Hosts the spot color browser control in a dialog that the caller sets up through Init before
 * showing it, then reads the chosen item through SelectedColorItem or SelectedColorDefinition
 * after an OK result. While the control loads, its start, progress and finish events drive the
 * progress bar and status label. OK and Cancel each set the dialog result and close the form.
 * Every close, however triggered, saves the window location and size to application settings, and
 * Init restores them on the next use.
 */
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.ControlUtilties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using CPTools.ProductInfo.Boundaries;

namespace QUARORIO.Colors.SpotColors.Dialogs
{
    public partial class SpotColorBrowser : Form
    {
        private IProductInfo _productInfo;
        /// <summary>
        /// Shown when the selected item is still not loaded after the single retry in the OK
        /// handler.
        /// </summary>
        private const string SPOTNOTLOADED = "Internal Message: Spotcolor is not loaded. Please press OK again";

        public SpotColorBrowser()
        {
            InitializeComponent();

            // Replaces the colors set by the designer with the product palette color and fixed
            // blue tones.
            _labelLine.BackColor = ProductPalette.Current.GetColor(ProductColors.SpotColorBrowserLineColor);
            _progressBar.BorderColor = Color.DarkBlue;
            _progressBar.GradientColor1 = Color.SkyBlue;
            _progressBar.GradientColor2 = Color.SteelBlue;

            _spotColorBrowserCtrl.StartLoadingEvent += _spotColorBrowserCtrl_StartLoadingEvent;
            _spotColorBrowserCtrl.ProgressChangedEvent += _spotColorBrowserCtrl_ProgressChangedEvent;
            _spotColorBrowserCtrl.FinishedLoadingEvent += _spotColorBrowserCtrl_FinishedLoadingEvent;
            // Picking a spot in the control runs the OK path, so that path's load check also
            // applies to it.
            _spotColorBrowserCtrl.OnSpotSelected += _buttonOK_Click;

            QATools.Namer.ApplyTo(this);
        }

        /// <summary>
        /// When the control's own Init fails, this returns false before any form state, icon or
        /// placement is set.
        /// </summary>
        public Boolean Init(IProductInfo productInfo, ISpotColorCache spotColorCache, ISpotColorPool spotColorPool, IDb3Connector spotDb3Connector,
            ISpotSetTool spotSetTool, IList<ISpotSetItem> spotSetItems, ISpotSetItem preSelectedItem, string spotColorGamutFile, IList<string> managedInkColorDomain,
            IList<string> unmanagedInkColorDomain)
        {
            if (!_spotColorBrowserCtrl.Init(spotColorCache, spotColorPool, spotDb3Connector, spotSetTool, spotSetItems, preSelectedItem, spotColorGamutFile))
            {
                return false;
            }

            if (productInfo != null)
            {
                // Unmanaged ink colors are added only when productInfo is non-null, one of the two
                // licenses is available and the list is non-null.
                if (productInfo.IsLicenseAvailable(Licenses.SpotColorDatabase) ||
                    productInfo.IsLicenseAvailable(Licenses.ColorCompositeEditor))
                {
                    if (unmanagedInkColorDomain != null)
                    {
                        _spotColorBrowserCtrl.ExpandForUnmanagedColors(unmanagedInkColorDomain);
                    }
                }
            }

            _statusLabel.Text = string.Empty;
            _productInfo = productInfo;
            // With a null productInfo the form keeps its current icon, and the OK handler falls
            // back to the form's Text as the message caption.
            Icon = productInfo != null ? productInfo.ProductIcon : Icon;
            Location = QUARORIO.CP.Properties.Settings.Default.SpotDBLocation;
            Size = QUARORIO.CP.Properties.Settings.Default.SpotDBSize;
            return true;
        }

        public QUARORIO.Caching.Interfaces.IColorDefinitionAdmin SelectedColorDefinition
        {
            // Dereferences the control's selected item, so a selection must exist when this is
            // read.
            get { return _spotColorBrowserCtrl.SelectedColorItem.ColorDef; }
        }

        public IColorItem SelectedColorItem
        {
            get { return _spotColorBrowserCtrl.SelectedColorItem; }
        }

        private void _spotColorBrowserCtrl_StartLoadingEvent(object sender, EventArgs e)
        {
            _progressBar.Progress = 0;
            _progressBar.Visible = true;
            _statusLabel.Text = string.Empty;
        }

        private void _spotColorBrowserCtrl_ProgressChangedEvent(object sender, ProgressChangedEventArgs e)
        {
            _progressBar.Progress = e.ProgressPercentage;
            // The control is expected to send a status text as UserState with each progress
            // report.
            _statusLabel.Text = e.UserState.ToString();
        }

        private void _spotColorBrowserCtrl_FinishedLoadingEvent(object sender, EventArgs e)
        {
            _progressBar.Progress = 0;
            _progressBar.Visible = false;
            _statusLabel.Text = string.Empty;
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            // With no selection the dialog closes with OK at once. With a selection that is not
            // loaded, it waits one second, reloads once and checks again.
            if (_spotColorBrowserCtrl.SelectedColorItem != null && !((ILoaded)_spotColorBrowserCtrl.SelectedColorItem).IsLoaded)
            {
                Thread.Sleep(1000);
                _spotColorBrowserCtrl.ReloadSpotColor();
        
                if (!((ILoaded)_spotColorBrowserCtrl.SelectedColorItem).IsLoaded)
                {
                    // If the item is still not loaded, the dialog stays open and the user must
                    // press OK again.
                    MessageBox.Show(SPOTNOTLOADED, _productInfo != null ? _productInfo.ProductCaption : Text);
                    return;
                }
                
            }
            
            DialogResult = DialogResult.OK;
            Close();
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            // Stops the control's work before the dialog closes.
            _spotColorBrowserCtrl.Cancel();

            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Runs on every close path, including OK, Cancel and the title bar button, so placement is
        /// always saved.
        /// </summary>
        private void SpotColorBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            QUARORIO.CP.Properties.Settings.Default.SpotDBLocation = Location;
            QUARORIO.CP.Properties.Settings.Default.SpotDBSize = Size;
            QUARORIO.CP.Properties.Settings.Default.Save();
        }
    }
}
