/*
 * Lets the user choose a proof standard from the controller's list or load a custom profile file,
 * and shows the chosen standard's file path and paper tint. Initialise must run before UpdateUI or
 * either event handler, because they all read _controller. When the combo box is refilled in code,
 * its SelectedIndexChanged handler is usually detached first, so the refill neither writes back to
 * the controller nor re-enters itself. SelectedStandardChanged is raised after each selection
 * change, whether made in code or by the user. A saved standard ID in the persistence data can
 * restore an earlier choice when the page is first filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QUARORIO.CP.Definitions;
using CPTools.ProductInfo.Boundaries;
using QUARORIO.CPTypes.ProductInfo;
using BasicTools.Help;
using QUARORIO.CP.Wizard.SpotColorIteration.Persistence;
using QUARORIO.Tools.Attributes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.Interfaces;
using QUARORIO.Interfaces.QuarorioResult;
using IQuarorioResult = QUARORIO.CPTypes.QuarorioResult.IQuarorioResult;

namespace QUARORIO.CP.Wizard.SpotColorIteration.Pages
{
    [QUARORIOContextHelp("105")]
    public partial class SelectProofStandardPage : SDK.Controls.StepPage
    {
        #region Members

        /// <summary>
        /// Set only by Initialise, and null until then; every other method dereferences it.
        /// </summary>
        private ISpotColorIterationController _controller;
        /// <summary>
        /// Optional. It must be set through PersistenceData before Initialise for CheckPersistence
        /// to find a saved choice.
        /// </summary>
        private SpotColorIterationPersistenceData _persistenceData;

        /// <summary>
        /// A public delegate field, so it is null when nobody has subscribed; every call site
        /// checks for null before invoking it.
        /// </summary>
        public EventHandler SelectedStandardChanged;
        
        #endregion Members

        #region Constructor

        public SelectProofStandardPage()
        {
            InitializeComponent();

            // The product palette overrides the header and info panel colours set in the designer.
            _headerPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PanelHeaderBackColor);

            if (ProductPalette.Current.UseFlatButtons)
            {
                // Setting the gradient to the same colour as the background gives a solid header
                // when flat buttons are used.
                _headerPanel.GradientColor = ProductPalette.Current.GetColor(ProductColors.PanelHeaderBackColor);
            }

            _infoPanel.BackColor = ProductPalette.Current.GetColor(ProductColors.PanelInformationBackColor);
        }

        public SpotColorIterationPersistenceData PersistenceData { set { _persistenceData = value; } }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Stores the controller, then fills the texts and images, then fills the combo box and
        /// finally the info labels; the later two steps read _controller, so it must be assigned
        /// first.
        /// </summary>
        public void Initialise(ISpotColorIterationController controller)
        {
            _controller = controller;

            _titleLabel.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageMainTitle;
            _descriptionLabel.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageMainDescription;
            _lblMainInfo.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageMainInfo;
            _btnLoadMxProfile.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageLoadMxProfileButton;
            _lblStandardInfo.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageStandardInfo;
            _lblInformation.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageInformation;
            _linkedLblFurtherInformation.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.WizardPageFurtherInformation;
            _pictureLabel.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.wizard_icon;
            _pbTint.Image = global::QUARORIO.CPTools.Controls.Properties.Resources.CP05_icon_i_Information_Enabled;

            // The designer has already attached _cbStandards_SelectedIndexChanged, so a selection
            // made while filling also runs that handler and writes the choice to the controller.
            InitializeProofStandardComboBox();

            DisplayProofStandardInformation();
        }

        public override void UpdateUI()
        {
            // Detached so that clearing and reselecting below only mirror the controller's state
            // instead of writing back to it.
            _cbStandards.SelectedIndexChanged -= _cbStandards_SelectedIndexChanged;

            base.UpdateUI();

            _cbStandards.Items.Clear();
            _cbStandards.Items.AddRange(_controller.Standards.ToArray());
            // An empty list leaves the box disabled.
            _cbStandards.Enabled = _cbStandards.Items.Count > 0;

            _cbStandards.SelectedItem = _controller.SelectedStandard;

            if (SelectedStandardChanged != null)
            {
                SelectedStandardChanged(this, new EventArgs());
            }

            DisplayProofStandardInformation();

            _cbStandards.SelectedIndexChanged += _cbStandards_SelectedIndexChanged;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // F1 opens context help and returns true, so the key is consumed and base processing
            // does not handle it again.
            if (keyData == Keys.F1)
            {
                QuarorioRipHelp.Instance.ShowContextHelp(null, this);
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// A selected standard whose ID is Guid.Empty gets its path label from
        /// _controller.StandardMXFile; any other standard hides that label.
        /// </summary>
        private void DisplayProofStandardInformation()
        {
            //display the selected Mxn/45 file
            if (_controller.SelectedStandard != null && _controller.SelectedStandard.ID == Guid.Empty)
            {
                _lblMxn45File.Visible = true;
                // Long paths keep only their tail: a 100-character path keeps its last 66
                // characters behind "... ", which gives exactly 70.
                int maxLengthMxFileToBeDisplayed = 70;
                string xmlFilesDirectory = _controller.StandardMXFile;

                if (xmlFilesDirectory.Length > maxLengthMxFileToBeDisplayed)
                {
                    xmlFilesDirectory = xmlFilesDirectory.Substring(xmlFilesDirectory.Length - (maxLengthMxFileToBeDisplayed - 4));
                    xmlFilesDirectory = "... " + xmlFilesDirectory;
                }
                _lblMxn45File.Text = xmlFilesDirectory;
            }
            else
            {
                _lblMxn45File.Visible = false;
            }

            //display the Paper Tint
            _lblPaperTint.Text = string.Format(Localized.Resources.Properties.Resources.SciwProofStandardPaperTint, _controller.StandardPaperTint[0], _controller.StandardPaperTint[1], _controller.StandardPaperTint[2], _controller.StandardPaperTint[3]);
        }

        /// <summary>
        /// With no standards, the box is disabled and the info text says none are available.
        /// Otherwise a persisted choice is restored, or failing that the first item is selected.
        /// </summary>
        private void InitializeProofStandardComboBox()
        {
            _cbStandards.Items.Clear();
            if (_controller.Standards.Count > 0)
            {
                _cbStandards.Items.AddRange(_controller.Standards.ToArray());
                // Index 0 is chosen only when CheckPersistence found no matching saved item.
                if (!CheckPersistence() && _cbStandards.Items.Count > 0)
                {
                    _cbStandards.SelectedIndex = 0;

                    if (SelectedStandardChanged != null)
                    {
                        SelectedStandardChanged(this, new EventArgs());
                    }
                }
            }
            else
            {
                _cbStandards.Enabled = false;
                _lblInformation.Text = global::QUARORIO.CPTools.Controls.Properties.Resources.SelectProofStandardPageNoAvailableProofStandards;
                _toolTip.RemoveAll();
                _lblPaperTint.Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns true only when the "ProofStandard" entry parses as a Guid that equals the ID of
        /// an item in the box. A non-empty value that is not a valid GUID makes the Guid
        /// constructor throw.
        /// </summary>
        private bool CheckPersistence()
        {
            if (_persistenceData != null)
            {
                Dictionary<string, string> persistenceData = _persistenceData.IterationWizardPersistenceData;
                if (persistenceData != null && persistenceData.ContainsKey("ProofStandard") && !string.IsNullOrEmpty(persistenceData["ProofStandard"]))
                {
                    Guid proofStandardId = new Guid(persistenceData["ProofStandard"]);

                    foreach (ComboItem item in _cbStandards.Items)
                    {
                        if (item.ID == proofStandardId)
                        {
                            // The designer-attached handler is still active here, so this
                            // selection also updates the controller.
                            _cbStandards.SelectedItem = item;

                            if (SelectedStandardChanged != null)
                            {
                                SelectedStandardChanged(this, new EventArgs());
                            }

                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion Private Methods

        #region Event Handlers

        /// <summary>
        /// Writes the user's choice to the controller first. It then rebuilds the list from
        /// controller.Standards and reselects controller.SelectedStandard while detached from the
        /// box, so the reselection cannot re-enter this handler. Listeners receive the original
        /// event args.
        /// </summary>
        private void _cbStandards_SelectedIndexChanged(object sender, EventArgs e)
        {
            _controller.SelectedStandard = (ComboItem)_cbStandards.SelectedItem;           
            _cbStandards.SelectedIndexChanged -= _cbStandards_SelectedIndexChanged;

            _cbStandards.Items.Clear();
            _cbStandards.Items.AddRange(_controller.Standards.ToArray());
            _cbStandards.Enabled = _cbStandards.Items.Count > 0;

            _cbStandards.SelectedItem = _controller.SelectedStandard;

            _cbStandards.SelectedIndexChanged += _cbStandards_SelectedIndexChanged;

            if (SelectedStandardChanged != null)
            {
                SelectedStandardChanged(this, e);
            }

            DisplayProofStandardInformation();
        }

        /// <summary>
        /// Asks for a profile file and passes its path to the controller. On failure, the result's
        /// UserMessage is shown in an error box and the combo box is left unchanged.
        /// </summary>
        private void _btnLoadMxProfile_Click(object sender, EventArgs e)
        { 
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = Localized.Resources.Properties.Resources.Standard_MX4MX5Filter;

            if(openFileDialog.ShowDialog() == DialogResult.OK)
            {
                IQuarorioResult result = QuarorioResultFactory.GetSuccess();
                
                result = _controller.LoadCustomProfile(openFileDialog.FileName);
                if (result.Succeeded)
                {
                    _cbStandards.SelectedIndexChanged -= _cbStandards_SelectedIndexChanged;

                    _cbStandards.Items.Clear();
                    _cbStandards.Items.AddRange(_controller.Standards.ToArray());
                    
                    // Unlike UpdateUI, the handler is re-attached before SelectedItem is set, so a
                    // changed index runs _cbStandards_SelectedIndexChanged. That handler writes
                    // back to the controller and refreshes the info labels.
                    _cbStandards.SelectedIndexChanged += _cbStandards_SelectedIndexChanged;

                    _cbStandards.SelectedItem = _controller.SelectedStandard;

                    if (SelectedStandardChanged != null)
                    {
                        SelectedStandardChanged(this, new EventArgs());
                    }
                }
                else
                {
                    MessageBox.Show(this, result.UserMessage, Localized.Resources.Properties.Resources.SciwErrorMessageBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion Event Handlers
    }
}
