/*
 * Lets the user create or edit one remote site, shown as a name text box plus a property editor
 * bound to the site object, and checks the entries again after every change. The constructor
 * stores the site and pool, builds the controls, wires events and runs a first check in Init, then
 * builds the property page. Each property edit rebuilds the page so the shown groups follow the
 * transfer type, color management and password settings, then checks again. The checks fill a
 * shared error observer, and any Error-type warning disables Save. Save writes the site into the
 * pool and closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CPTools.Controls.Properties;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.UIErrorUpdater;
using System.Text.RegularExpressions;
using QUARORIO.Controls;
using Resources = QUARORIO.CPTypes.Properties.Resources;
using System.IO;
using QUARORIO.Localized.Resources;

namespace QUARORIO.CP.Dialogs
{
    public partial class DefineRemoteSiteDlg : QUARORIO.Dialogs.QuarorioPersistentForm
    {
        #region fields

        private readonly IProductInfo _productInfo;
        private readonly IRemoteSitePool _remoteSitePool;
        /// <summary>
        /// The site being edited; the property editor is bound to it, and UpdateWarnings writes an
        /// accepted name straight into it.
        /// </summary>
        private readonly IGMGRemoteSite _quarorioRemoteSite;
        private DbDialogsErrorObserver _errorObserver;
        /// <summary>
        /// Color painted behind the error visualizer's table cell. It starts as the error color and
        /// is reset by UpdateErrorVisualiser on every check.
        /// </summary>
        private Color _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
        /// <summary>
        /// When true, a pool entry whose name matches this site's own current name is not reported
        /// as a duplicate.
        /// </summary>
        private readonly bool _editMode;

        /// <summary>
        /// Each warning is built once in CreateWarnings and added to the observer again on every
        /// check. All of them are Error type, so any one of them disables Save.
        /// </summary>
        private QuarorioWarningDescription _nameAlreadyExist;
        private QuarorioWarningDescription _noRemoteSiteName;
        private QuarorioWarningDescription _missingPassword;
        private QuarorioWarningDescription _passwordMismatch;
        private QuarorioWarningDescription _passwordInvalid;
        private QuarorioWarningDescription _networkLocationMissing;
        private QuarorioWarningDescription _networkLocationInvalid;
        private QuarorioWarningDescription _ftpHostNameMissing;
        private QuarorioWarningDescription _flowMissing;
        private QuarorioWarningDescription _emailAdressInvalidTo;
        private QuarorioWarningDescription _emailAdressInvalidCc;
        private QuarorioWarningDescription _emailAdressInvalidBcc;
        private QuarorioWarningDescription _remoteSiteNameLengthExceed;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new site with edit mode off, so a typed name that already exists anywhere in
        /// the pool counts as a duplicate.
        /// </summary>
        public DefineRemoteSiteDlg(IProductInfo productInfo, IRemoteSitePool remoteSitePool)
            : this(productInfo, remoteSitePool, new QUARORIORemoteSite(), false)
        {
        }

        /// <summary>
        /// Fields are set before InitializeComponent, and Init runs after it, because Init needs
        /// both the controls and the site. SetPropertyPage comes last, so Init's first check runs
        /// before the editor has a page.
        /// </summary>
        public DefineRemoteSiteDlg(IProductInfo productInfo, IRemoteSitePool remoteSitePool, IGMGRemoteSite quarorioRemoteSite, bool editMode)
        {
            _productInfo = productInfo;
            _remoteSitePool = remoteSitePool;
            _quarorioRemoteSite = quarorioRemoteSite;
            _editMode = editMode;
            InitializeComponent();
            Init();
            SetPropertyPage();
        }

        #endregion

        #region Private methods

        private void Init()
        {
            // Colors from the product palette replace the colors set in the designer.
            panel1.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_PanelTitleBackColor);
            propertyEditor1.CategoryBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_PanelTitleBackColor);
            propertyEditor1.PropertyDescriptionBackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_ImageBorder);
            toolStrip.BackColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_FormPanelBackColor);
            defineRemoteSiteToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_EmailMessageText);
            helpToolStripMenuItem.ForeColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(ProductColors.Remote_EmailMessageText);

            _errorObserver = new DbDialogsErrorObserver();
            defineRemoteSiteErrorVisualizer.Init(_errorObserver);

            Icon = _productInfo.ProductIcon;

            CreateWarnings();

            // Removing the handler before adding it keeps this dialog's subscription to a single
            // one.
            _quarorioRemoteSite.RemoteSitesTestInvoked -= _quarorioRemoteSite_RemoteSitesTestInvoked;
            _quarorioRemoteSite.RemoteSitesTestInvoked += _quarorioRemoteSite_RemoteSitesTestInvoked;
            
            propertyEditor1.OnPropertyValueChanged -= propertyEditor1_OnPropertyValueChanged;
            propertyEditor1.OnPropertyValueChanged += propertyEditor1_OnPropertyValueChanged;

            // Setting the text fires TextChanged, and with it a check, only when the text actually
            // changes. The explicit call below covers the case where it stays the same, for
            // example when both are empty.
            textBox1.Text = _quarorioRemoteSite.Name;
            
            UpdateWarnings();
            propertyEditor1.DescriptionSplitterPosition = propertyEditor1.Size.Height;
        }

        /// <summary>
        /// The description and the tooltip carry the same text. The three email warnings fill one
        /// shared message template with the label of the To, Cc or Bcc field.
        /// </summary>
        private void CreateWarnings()
        {
            _nameAlreadyExist = new QuarorioWarningDescription();
            _nameAlreadyExist.Description = QUARORIO.CPTools.Controls.Properties.Resources.RemoteSiteNameAlreadyExist;
            _nameAlreadyExist.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.RemoteSiteNameAlreadyExist;
            _nameAlreadyExist.Type = WarningType.Error;

            _remoteSiteNameLengthExceed = new QuarorioWarningDescription();
            _remoteSiteNameLengthExceed.Description = QUARORIO.CPTools.Controls.Properties.Resources.RemoteSiteNameLengthExceed;
            _remoteSiteNameLengthExceed.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.RemoteSiteNameLengthExceed;
            _remoteSiteNameLengthExceed.Type = WarningType.Error;

            _noRemoteSiteName = new QuarorioWarningDescription();
            _noRemoteSiteName.Description = QUARORIO.CPTools.Controls.Properties.Resources.NoRemoteSiteName;
            _noRemoteSiteName.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.NoRemoteSiteName;
            _noRemoteSiteName.Type = WarningType.Error;

            _missingPassword = new QuarorioWarningDescription();
            _missingPassword.Description = QUARORIO.CPTools.Controls.Properties.Resources.PasswordMissing;
            _missingPassword.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.PasswordMissing;
            _missingPassword.Type = WarningType.Error;

            _passwordMismatch = new QuarorioWarningDescription();
            _passwordMismatch.Description = QUARORIO.CPTools.Controls.Properties.Resources.PasswordMismatch;
            _passwordMismatch.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.PasswordMismatch;
            _passwordMismatch.Type = WarningType.Error;

            _passwordInvalid = new QuarorioWarningDescription();
            _passwordInvalid.Description = Resources.ShortPasswordMsg;
            _passwordInvalid.TooltipText = Resources.ShortPasswordMsg;
            _passwordInvalid.Type = WarningType.Error;

            _networkLocationMissing = new QuarorioWarningDescription();
            _networkLocationMissing.Description = QUARORIO.CPTools.Controls.Properties.Resources.NetworkLocationIsMissing;
            _networkLocationMissing.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.NetworkLocationIsMissing;
            _networkLocationMissing.Type = WarningType.Error;

            _networkLocationInvalid = new QuarorioWarningDescription();
            _networkLocationInvalid.Description = Resources.NetworkPathIsInaccessible;
            _networkLocationInvalid.TooltipText = Resources.NetworkPathIsInaccessible;
            _networkLocationInvalid.Type = WarningType.Error;

            _ftpHostNameMissing = new QuarorioWarningDescription();
            _ftpHostNameMissing.Description = QUARORIO.CPTools.Controls.Properties.Resources.FtpHostNameIsMissing;
            _ftpHostNameMissing.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.FtpHostNameIsMissing;
            _ftpHostNameMissing.Type = WarningType.Error;

            _flowMissing = new QuarorioWarningDescription();
            _flowMissing.Description = QUARORIO.CPTools.Controls.Properties.Resources.FlowIsMissing;
            _flowMissing.TooltipText = QUARORIO.CPTools.Controls.Properties.Resources.FlowIsMissing;
            _flowMissing.Type = WarningType.Error;

            _emailAdressInvalidTo = new QuarorioWarningDescription();
            _emailAdressInvalidTo.Description = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.ToEmailAddesses);
            _emailAdressInvalidTo.TooltipText = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.ToEmailAddesses);
            _emailAdressInvalidTo.Type = WarningType.Error;

            _emailAdressInvalidCc = new QuarorioWarningDescription();
            _emailAdressInvalidCc.Description = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.CcEmailAddesses);
            _emailAdressInvalidCc.TooltipText = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.CcEmailAddesses);
            _emailAdressInvalidCc.Type = WarningType.Error;

            _emailAdressInvalidBcc = new QuarorioWarningDescription();
            _emailAdressInvalidBcc.Description = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.BccEmailAddesses);
            _emailAdressInvalidBcc.TooltipText = string.Format(Resources.RemoteSite_EnterValidEmailAddressMessageBox, Resources.BccEmailAddesses);
            _emailAdressInvalidBcc.Type = WarningType.Error;
        }

        /// <summary>
        /// Builds the lists of property groups to show and to hide. Example: Flow transfer with
        /// Default color management shows Flow settings, Email notification, Export Job Options and
        /// Target location, and hides Security Options, Read only job and Password.
        /// </summary>
        private void SetPropertyPage()
        {
            object[] objects = new object[] { _quarorioRemoteSite };
            string[] visibleItemsArray = null;
            System.Collections.ArrayList itemsList = new System.Collections.ArrayList();
            System.Collections.ArrayList invisible = new System.Collections.ArrayList();

            if (_quarorioRemoteSite.AutomaticTransferType == AutomaticTransferType.Ftp)
            {
                itemsList.Add("Ftp settings");
                itemsList.Add("Security Options");
            }
            else if (_quarorioRemoteSite.AutomaticTransferType == AutomaticTransferType.Flow)
            {
                itemsList.Add("Flow settings");
                invisible.Add("Security Options");
                // Flow turns password protection off. That also hides the Password group below and
                // skips the password checks in UpdateWarnings.
                _quarorioRemoteSite.PasswordProtection = false;
            }
            else
            {
                itemsList.Add("Network settings");
                itemsList.Add("Security Options");
            }

            itemsList.Add("Email notification");
            itemsList.Add("Export Job Options");
            itemsList.Add("Target location");
            itemsList.Add("Read only job");

            string[] invisibleItemsArray = null;

            // Read only job was added above, so it is moved from the visible list to the hidden
            // one here.
            if (_quarorioRemoteSite.ColorManagement == ColorManagementType.Default)
            {
                invisible.Add("Read only job");
                itemsList.Remove("Read only job");
            }

            if (!_quarorioRemoteSite.PasswordProtection)
            {
                invisible.Add("Password");
            }
            else
            {
                itemsList.Add("Password");
            }
            visibleItemsArray = (string[])itemsList.ToArray(typeof(string));
            invisibleItemsArray = (string[])invisible.ToArray(typeof(string));

            // A new page is set on every call. Because property edits call this method, changing
            // the transfer type or password protection swaps the groups at once.
            var page = new QUARORIOPropertyPage(objects, null, null, false, visibleItemsArray, invisibleItemsArray);
            propertyEditor1.PropertyObject = page;
        }

        /// <summary>
        /// Clears the observer and runs every check again from scratch, so warnings never pile up
        /// between calls.
        /// </summary>
        private void UpdateWarnings()
        {
            _errorObserver.CleanUp();

            // The name is trimmed first, so a name made only of spaces counts as missing.
            string name = textBox1.Text.Trim();
            if (!string.IsNullOrEmpty(name))
            {
                IGMGRemoteSite tmpSite = _remoteSitePool.GetRemoteSiteByName(name);
                if (tmpSite != null)
                {
                    // Example: while editing "Site A", typing "Site A" finds the site itself and
                    // its name matches, so there is no error. Typing another site's name gives a
                    // duplicate error, and the site keeps its last accepted name.
                    if (!_editMode || tmpSite.Name != _quarorioRemoteSite.Name)
                    {
                        _errorObserver.AddError(_nameAlreadyExist);
                    }
                }
                else
                {
                    // The limit applies to the trimmed text. A 51-character name is rejected and
                    // is not copied to the site.
                    if (name.Length > 50)
                    {
                        _errorObserver.AddError(_remoteSiteNameLengthExceed);
                    }
                    else
                    {
                        // The name reaches the site object only here: it must be non-empty, not
                        // found in the pool and at most 50 characters.
                        _quarorioRemoteSite.Name = name;
                    }
                }
            }
            else
            {
                _errorObserver.AddError(_noRemoteSiteName);
            }

            Regex rex = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*([,;]\s*\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*)*$");

            if (!string.IsNullOrEmpty(_quarorioRemoteSite.EmailTo) && !rex.IsMatch(_quarorioRemoteSite.EmailTo))
            {
                _errorObserver.AddError(_emailAdressInvalidTo);
            }

            if(!string.IsNullOrEmpty(_quarorioRemoteSite.EmailCc) && !rex.IsMatch(_quarorioRemoteSite.EmailCc))
            {
                _errorObserver.AddError(_emailAdressInvalidCc);
            }

            if(!string.IsNullOrEmpty(_quarorioRemoteSite.EmailBcc) && !rex.IsMatch(_quarorioRemoteSite.EmailBcc))
            {
                _errorObserver.AddError(_emailAdressInvalidBcc);
            }
                
            if(_quarorioRemoteSite.PasswordProtection)
            {
                if (!string.IsNullOrEmpty(_quarorioRemoteSite.Password))
                {
                    // Requires at least four ASCII letters or digits, so "abc" and "ab_12" fail.
                    // The mismatch test runs separately, so both warnings can show at once. An
                    // empty password raises only the missing-password warning.
                    Regex rx = new Regex("^[a-zA-Z0-9]{4,}$");

                    if (!rx.IsMatch(_quarorioRemoteSite.Password))
                    {
                        _errorObserver.AddError(_passwordInvalid);
                    }
                    if (!String.Equals(_quarorioRemoteSite.Password, _quarorioRemoteSite.ConfirmPassword))
                    {
                        _errorObserver.AddError(_passwordMismatch);
                    }
                }
                else
                {
                    _errorObserver.AddError(_missingPassword);
                }
            }
            
            if(_quarorioRemoteSite.AutomaticTransferType == AutomaticTransferType.NetworkLocation)
            {
                if (string.IsNullOrEmpty(_quarorioRemoteSite.NetworkLocation))
                {
                    _errorObserver.AddError(_networkLocationMissing);
                }
                else
                {
                    // Directory.Exists runs on every check, including each keystroke in the name
                    // box, so the result reflects whether the path can be reached at that moment.
                    if (!Directory.Exists(_quarorioRemoteSite.NetworkLocation))
                    {
                        _errorObserver.AddError(_networkLocationInvalid);
                    }
                }
            }

            if(_quarorioRemoteSite.AutomaticTransferType == AutomaticTransferType.Ftp && string.IsNullOrEmpty(_quarorioRemoteSite.FtpServerUrl))
            {
                _errorObserver.AddError(_ftpHostNameMissing);
            }

            if (_quarorioRemoteSite.AutomaticTransferType == AutomaticTransferType.Flow)
            {
                if (string.IsNullOrEmpty(_quarorioRemoteSite.Flow))
                {
                    _errorObserver.AddError(_flowMissing);
                }
                else
                {
                    Guid flowGuid = Guid.Empty;

                    // Flow must parse as a GUID. Text that does not parse raises the same warning
                    // as an empty value.
                    if (!Guid.TryParse(_quarorioRemoteSite.Flow, out flowGuid))
                    {
                        _errorObserver.AddError(_flowMissing);
                    }
                }
            }

            // The Save state and color are updated before observers are told that the list
            // changed.
            UpdateErrorVisualiser();
            _errorObserver.ErrorListChangedFireUp();

        }

        /// <summary>
        /// Scans the warnings. The first Error stops the scan and disables Save, while Request
        /// warnings only change the color. The result is green with no warnings, lemon with only
        /// Request warnings and orange with any Error.
        /// </summary>
        private void UpdateErrorVisualiser()
        {
            var errors = _errorObserver.GetAllErrors();
            bool okButtonEnabled = true;
            bool requestErrorExists = false;

            if (errors != null)
            {
                foreach (var error in errors)
                {
                    if (error.Type == WarningType.Error)
                    {
                        okButtonEnabled = false;
                        break;
                    }
                    else if (error.Type == WarningType.Request)
                    {
                        requestErrorExists = true;
                    }
                }
            }

            saveToolStripButton.Enabled = okButtonEnabled;
            saveToolStripMenuItem.Enabled = okButtonEnabled;
            // The visualizer is reached with Tab only while errors block saving.
            defineRemoteSiteErrorVisualizer.TabStop = !okButtonEnabled;

            if (okButtonEnabled)
            {
                if (requestErrorExists)
                {
                    _errorVisualizerBackColor = Color.LemonChiffon;
                }
                else
                {
                    _errorVisualizerBackColor = Color.FromArgb(187, 255, 184);
                }
            }
            else
            {
                _errorVisualizerBackColor = Color.FromArgb(255, 214, 177);
            }

            // Refresh repaints the table, so CellPaint fills the cell with the new color.
            tableLayoutPanel.Refresh();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// The page is rebuilt before the check so the shown groups match the new values, such as a
        /// changed transfer type.
        /// </summary>
        private void propertyEditor1_OnPropertyValueChanged(object sender, EventArgs e)
        {
            SetPropertyPage();
            UpdateWarnings();
        }

        /// <summary>
        /// Tests the FTP connection first, then the target directory. On failure it shows the
        /// response from whichever step failed. The using block disposes the client on every path.
        /// </summary>
        private void _quarorioRemoteSite_RemoteSitesTestInvoked(object sender, EventArgs e)
        {
            string outResponse;

            using (
                global::BasicTools.Ftp.IFtpClient client =
                    new global::BasicTools.Ftp.QuarorioFtpClient())
            {
                client.Host = _quarorioRemoteSite.FtpServerUrl;
                client.Port = _quarorioRemoteSite.FtpPort;
                client.UserName = _quarorioRemoteSite.FtpUserName;
                client.Password = _quarorioRemoteSite.FtpPassword;

                if (client.TestConnection(out outResponse))
                {
                    if (client.TestRemoteDirectoryPath(_quarorioRemoteSite.FtpTargetDirectory, out outResponse))
                    {
                        MessageBox.Show(QUARORIO.Localized.Resources.Properties.Resources.SystemDiverse_FtpTest_Success);
                    }
                    else
                    {
                        MessageBox.Show(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SystemDiverse_FtpTest_Failed, outResponse));
                    }
                }
                else
                {
                    MessageBox.Show(String.Format(QUARORIO.Localized.Resources.Properties.Resources.SystemDiverse_FtpTest_Failed, outResponse));
                }
            }
        }
        #endregion

        #region Private events

        /// <summary>
        /// Only sets the result and closes. A name already written into the site by UpdateWarnings
        /// stays on it.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Reachable only while Save is enabled, that is, while no Error warning exists. The site
        /// is written into the pool before the dialog closes.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            _remoteSitePool.UpdateRemoteSitePool(_quarorioRemoteSite);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Each keystroke runs the full check, including the pool lookup and the network-path test.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            UpdateWarnings();
        }

       #endregion

        /// <summary>
        /// The toolbar button and the Show Help menu item both use this handler, and F1 opens the
        /// same topic through ProcessCmdKey.
        /// </summary>
        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, "112");
        }

        private void tableLayoutPanel_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Row 2, column 0 holds the error visualizer. Its background is transparent, so this
            // fill shows through as its status color.
            if (e.Column == 0 && e.Row == 2)
            {
                using (SolidBrush backroundBrush = new SolidBrush(_errorVisualizerBackColor))
                {
                    e.Graphics.FillRectangle(backroundBrush, e.CellBounds);
                }
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Catching F1 at form level makes help open whichever control has focus. Returning
            // true stops any further handling of the key.
            if (keyData == Keys.F1)
            {
                global::BasicTools.Help.QuarorioRipHelp.Instance.ShowContextHelp(null, "112");
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
