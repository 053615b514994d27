/*
 * Lets the user pick one of the given remote sites and shows whether that site can be reached. The
 * combo box lists the site names in array order, so its index maps straight into _remoteSites.
 * Each selection change passes the site to ShowRemoteSite. That method fills the view control,
 * enables OK only when a site is chosen, and sets the warning text and the view's highlight. The
 * reachability check, including the FTP connection test, runs at once on every selection.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.CPTypes;

using CPV3RemoteSiteTypes = QUARORIO.CPTypes.Interfaces.RemoteProofing;


namespace QUARORIO.CP.Dialogs.RemoteSites
{
    /// <summary>
    /// Picks the remote site that jobs are sent to. The view control shows the chosen site; a
    /// warning tells when no site is defined or the site's folder or FTP host can't be reached.
    /// </summary>
    public class RemoteSiteSendToDlg : Form
    {
        private readonly CPV3RemoteSiteTypes.IGMGRemoteSite[] _remoteSites;
        /// <summary>
        /// DropDownList keeps the user from typing, so the index is always -1 or a valid array
        /// index.
        /// </summary>
        private readonly ComboBox _comboBoxRemoteSites = new ComboBox { Name = "_comboBoxRemoteSites", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly WFRemoteSiteSendToViewCtrl _viewCtrl = new WFRemoteSiteSendToViewCtrl { Name = "_viewCtrl", Dock = DockStyle.Fill };
        private readonly Label _labelWarning = new Label { Name = "_labelWarning", Dock = DockStyle.Bottom, Height = 60, ForeColor = Color.DarkRed };
        private readonly Button _buttonOK = new Button { Name = "_buttonOK", Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button _buttonCancel = new Button { Name = "_buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public RemoteSiteSendToDlg(CPV3RemoteSiteTypes.IGMGRemoteSite[] remoteSites)
        {
            _remoteSites = remoteSites;
            Text = Localized.Resources.Properties.Resources.JobImageDlg_JobImage_SendTo;
            Size = new Size(400, 360);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, Cancel is the rightmost button and OK stands to its left.
            buttons.Controls.AddRange(new Control[] { _buttonCancel, _buttonOK });
            // Docking lays out controls from the end of the collection. The combo box takes the
            // top first, then the buttons and the warning take the bottom, and the view fills what
            // is left.
            Controls.AddRange(new Control[] { _viewCtrl, _labelWarning, buttons, _comboBoxRemoteSites });
            AcceptButton = _buttonOK;
            CancelButton = _buttonCancel;

            foreach (CPV3RemoteSiteTypes.IGMGRemoteSite remoteSite in remoteSites)
                _comboBoxRemoteSites.Items.Add(remoteSite.Name);
            _comboBoxRemoteSites.SelectedIndexChanged += (sender, e) => ShowRemoteSite(RemoteSite);
            // Setting the index raises SelectedIndexChanged, which shows the first site. With no
            // sites nothing would fire, so the empty state is shown directly.
            if (remoteSites.Length > 0)
                _comboBoxRemoteSites.SelectedIndex = 0;
            else
                ShowRemoteSite(null);
        }

        /// <summary>
        /// The chosen remote site, null when none is defined.
        /// </summary>
        public CPV3RemoteSiteTypes.IGMGRemoteSite RemoteSite
        {
            get { return _comboBoxRemoteSites.SelectedIndex < 0 ? null : _remoteSites[_comboBoxRemoteSites.SelectedIndex]; }
        }

        private void ShowRemoteSite(CPV3RemoteSiteTypes.IGMGRemoteSite remoteSite)
        {
            _viewCtrl.Init(remoteSite);
            _buttonOK.Enabled = remoteSite != null;
            _labelWarning.Text = remoteSite == null ? Localized.Resources.Properties.Resources.RemoteSiteSendToDlg_WarningInfo_NoRemoteSiteDefinedWarning : GetUnreachableWarning(remoteSite);
            // Sites with no warning get a white highlight, and the others a light orange one.
            _viewCtrl.HighlightSelectRemoteSite(_labelWarning.Text.Length == 0 ? Color.White : Color.FromArgb(255, 214, 177));
        }

        /// <summary>
        /// Empty when the site's folder exists or its FTP host answers (as the site dialog's test).
        /// </summary>
        private static string GetUnreachableWarning(CPV3RemoteSiteTypes.IGMGRemoteSite remoteSite)
        {
            // A network location counts as reachable when its folder exists.
            if (remoteSite.AutomaticTransferType == AutomaticTransferType.NetworkLocation)
                return Directory.Exists(remoteSite.NetworkLocation) ? string.Empty
                    : string.Format(CPTools.Controls.Properties.Resources.RemoteSiteSendToDlg_WarningInfo_NetworkLocationUnreachable, remoteSite.NetworkLocation);
            // Transfer types other than network location and FTP are not checked and never warn.
            if (remoteSite.AutomaticTransferType != AutomaticTransferType.Ftp)
                return string.Empty;

            string response;
            using (global::BasicTools.Ftp.IFtpClient client = new global::BasicTools.Ftp.QuarorioFtpClient())
            {
                client.Host = remoteSite.FtpServerUrl;
                client.Port = remoteSite.FtpPort;
                client.UserName = remoteSite.FtpUserName;
                client.Password = remoteSite.FtpPassword;
                // The connection test blocks the UI thread each time an FTP site is selected, and
                // its response text is not used. The using block disposes the client after the
                // test.
                return client.TestConnection(out response) ? string.Empty
                    : string.Format(CPTools.Controls.Properties.Resources.RemoteSiteSendToDlg_WarningInfo_FtpUnreachable, remoteSite.FtpServerUrl);
            }
        }
    }
}
