/*
 * Shows the details of the currently selected standard in a side panel with a single tab. The
 * constructor subscribes to Standard selections from the system's selection pool, and each
 * selection passes the id of its first item to RefreshStandard. RefreshStandard resolves the
 * standard detail and the standard, then works out which color-management profiles apply. It
 * pushes the name, version, profiles, calibration container bindings, connection and
 * print-condition text, activation status and owner into the general page. HasSelection reports
 * whether the last selection event carried an item. When the mouse enters the page or its
 * children, focus moves to the page while its form holds focus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using QUARORIO.CP.GUIElements;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.ColorProcessing;
using BasicTools.Logging;

using CPTools.ProductInfo.Boundaries;
using CPTools.ProductInfo.Enums;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Selection;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Controls;

using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Details;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// This control show the details in the fast info area
    /// </summary>
    public class SystemStandardsFastArea : UserControl, IDetailView
    {
        #region Fields

        private QuarorioTabPage _standardsTabPage;
        private SystemStandardsFastAreaGeneral _standardsGeneralPage;

        /// <summary>
        /// Product-specific icon shown as the standard image for details flagged IsQUARORIO.
        /// </summary>
        private Bitmap _image = null;
                
        private Guid _currentStandardID = Guid.Empty;    // an empty guid means : "there is no standard"
        private Guid _currentStdDetailID = Guid.Empty;	// an empty guid means : "there is no detail"

        /// <summary>
        /// Subscription to Standard selections; OnStandardSelection is attached to its
        /// SelectionEvent.
        /// </summary>
        private ISelectionSubscribe<SelectionItem> _subscribeStandard = null;
        /// <summary>
        /// First item of the last non-empty selection, or null after an empty one; HasSelection
        /// reads it.
        /// </summary>
        private SelectionItem _currentSelection = null; 

        private ICPSystem _cpSystem = null;

        private System.ComponentModel.IContainer components = null;
        private QuarorioTabControl tcStandardsFastArea;

        #endregion

        #region Constructors

        public SystemStandardsFastArea(ICPSystem iCpSystem)
        {
            InitializeComponent();
            this.Init();
            this._cpSystem = iCpSystem;
            this._image = this._cpSystem.ProductInfo.GetProductSpecificIcon(ProductSpecificIcons.SmallQUARORIO);
            // SetupTabControl reads _cpSystem.SystemPools, so it must follow the assignment of
            // _cpSystem.
            this.SetupTabControl();

            if (this._cpSystem != null)
            {
                var _selectionPool = this._cpSystem.SystemPools.SelectionPool;
                this._subscribeStandard = _selectionPool.Subscribe(SelectableType.Standard);

                // The handler is attached only when Subscribe returned a subscription.
                if (this._subscribeStandard != null)
                {
                    this._subscribeStandard.SelectionEvent += OnStandardSelection;
                }
            }
        }
        #endregion

        #region Private Functions

        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Init()
        {
            // Only the border and disabled-header colors come from the palette; the other header
            // colors keep the designer values.
            tcStandardsFastArea.BorderColor = ProductPalette.Current.GetColor(ProductColors.FastInfoAreaBorders);
            tcStandardsFastArea.HeaderDisabledColor = ProductPalette.Current.GetColor(ProductColors.FastInfoAreaHeaderDisabledBackground);
        }

        ///<summary>
        /// Setups the system combined control.
        ///</summary>
        private void SetupTabControl()
        {
            _standardsGeneralPage = new SystemStandardsFastAreaGeneral();
            
            // Standards Tab
            _standardsTabPage = new QuarorioTabPage( QUARORIO.Localized.Resources.Properties.Resources.Main_WorkflowModel_Standard, _standardsGeneralPage );
            tcStandardsFastArea.AddNewTab( _standardsTabPage );

            // Only direct children of the general page that exist at this point are hooked; nested
            // controls do not get the handler.
            for (int i = 0; i < _standardsGeneralPage.Controls.Count; i++)
            {
                _standardsGeneralPage.Controls[i].MouseEnter += this.FastAreaMouseEnter;
            }

            _standardsGeneralPage.Init( this._cpSystem.SystemPools );
            _standardsGeneralPage.MouseEnter += this.FastAreaMouseEnter;
        }

        /// <summary>
        /// This method gets called when the mouse enters a control.
        /// </summary>
        /// <param name="sender">the sender of the event</param>
        /// <param name="e">the event arguments</param>
        void FastAreaMouseEnter(object sender, EventArgs e)
        {
            // Focus moves only when the page's form already contains focus, so hovering does not
            // pull focus away from another window.
            if (_standardsGeneralPage.ParentForm.ContainsFocus)
            {
                _standardsGeneralPage.Focus();
            }
        }

        /// <summary>
        /// Refreshs this instance.
        /// </summary>
        private void RefreshStandard( Guid newStandardDetail )
        {
            string caliContainerID;
            int activationStatus;
            string accountName;
            // The detail id is stored before the lookup, and the lookup overwrites
            // _currentStandardID through its out parameter.
            _currentStdDetailID = newStandardDetail;

            IQuarorioResult executeResult = this._cpSystem.SystemPools.StdPool.GetStandardDetailInfo(
                            _currentStdDetailID,
                            out _currentStandardID, 
                            out caliContainerID, 
                            out activationStatus,
                            out accountName);

            // On failure the page keeps showing whatever the previous refresh wrote.
            if (!executeResult.Succeeded)
            {
                return;
            }

            Standard.Standard currentStandard = this._cpSystem.SystemPools.StdPool.GetStandard(_currentStandardID);

            // An unknown standard id shows the custom-standard name and the generic image;
            // description, version and the other fields are left unchanged.
            if (currentStandard == null)
            {
                this._standardsGeneralPage.StandardName = QUARORIO.Localized.Resources.Properties.Resources.Main_Workflows_CustomStandardName;
                this._standardsGeneralPage.StandardImage = QUARORIO.CP.Properties.Resources.Standard_128;
                return;
            }

            // The detail may be null; name and description are still set from the standard.
            StandardDetail currentStdDetail = currentStandard.GetDetail(_currentStdDetailID);

            this._standardsGeneralPage.StandardName = currentStandard.Name;
            this._standardsGeneralPage.Description = currentStandard.Description.ToString();
            
            List<string> myColorManagement = new List<string>();
            if (currentStdDetail != null)
            {
                this._standardsGeneralPage.Version = currentStdDetail.Version;
                this._standardsGeneralPage.StandardImage = currentStdDetail.IsQUARORIO ? _image : null;

                MxProfiles mx = new MxProfiles();
                IccProfiles icc = new IccProfiles();
                MxnProfiles mxn = new MxnProfiles();
                mx.SetXml(currentStdDetail.MX);
                IccProfiles details = new IccProfiles();
                // The ICC XML is parsed first. If its input profile ends with ".mxn" in any letter
                // case, its input, output and InUse values are copied into mxn and icc is left
                // unparsed; otherwise icc and mxn are each read from their own XML.
                details.SetXml(currentStdDetail.ICC);
                if (!string.IsNullOrEmpty(details.InputProfile) && details.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
                {
                    mxn.ContoneProfile = details.InputProfile;
                    mxn.OutputProfile = details.OutputProfile;
                    mxn.InUse = details.InUse;
                }
                else 
                {
                    icc.SetXml(currentStdDetail.ICC);
                    mxn.SetXml(currentStdDetail.MXNProfile);
                }

                // Precedence is MX, then ICC, then MXN; only the first set marked in use is
                // listed. Example: MX in use with only a contone profile at a full path gives one
                // entry, the contone label plus the bare file name, since Path.GetFileName drops
                // the directories.
                if (mx.InUse)
                {
                    if (!string.IsNullOrEmpty(mx.ContoneProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_ContoneProfile, Path.GetFileName(mx.ContoneProfile)));
                    }

                    if (!string.IsNullOrEmpty(mx.DotProofProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_DotProofProfile, Path.GetFileName(mx.DotProofProfile)));
                    }

                    if (!string.IsNullOrEmpty(mx.ICCCharacterizationProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_ICCCharProfile, Path.GetFileName(mx.ICCCharacterizationProfile)));
                    }
                }
                else if (icc.InUse)
                {
                    if (!string.IsNullOrEmpty(icc.InputProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_InputProfile, Path.GetFileName(icc.InputProfile)));
                    }

                    if (!string.IsNullOrEmpty(icc.OutputProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_OutputProfile, Path.GetFileName(icc.OutputProfile)));
                    }

                }
                else if (mxn.InUse)
                {
                    if (!string.IsNullOrEmpty(mxn.ContoneProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_ContoneProfile, Path.GetFileName(mxn.ContoneProfile)));
                    }

                    if (!string.IsNullOrEmpty(mxn.DotProofProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_DotProofProfile, Path.GetFileName(mxn.DotProofProfile)));
                    }

                    if (!string.IsNullOrEmpty(mxn.ICCCharacterizationProfile))
                    {
                        myColorManagement.Add(string.Format(QUARORIO.Localized.Resources.Properties.Resources.ItemValueFormat, QUARORIO.Localized.Resources.Properties.Resources.SystemStandardsFastArea_ICCCharProfile, Path.GetFileName(mxn.ICCCharacterizationProfile)));
                    }
                }
                else if (string.IsNullOrEmpty(currentStdDetail.MXN))
                {
                    // A message is logged only when no profile set is in use and the detail has no
                    // MXN data.
                    Logging.LogMessage("SystemStandardFastArea -> no used profile in standard detail.");
                }
            }

            // Bindings are updated even for a null detail; GetCaliContainerBindings then returns
            // an empty array and the bindings are cleared.
            CaliContainer.Binding[] myBindings = this.GetCaliContainerBindings( currentStdDetail );
            _standardsGeneralPage.UpdateBindings( myBindings );

            // For a null detail, visibility, activation status and owner keep their previous
            // values.
            if (currentStdDetail == null)
            {
                return;
            }

            // Without MXN data the color-management list is shown. With MXN data, connection and
            // print-condition text are taken from the MXN XML instead.
            if (string.IsNullOrEmpty(currentStdDetail.MXN))
            {
                _standardsGeneralPage.IsConnectionVisible = false;
                _standardsGeneralPage.IsPrintConditionVisible = false;
                _standardsGeneralPage.IsAdvancedSettingsVisible = false;

                _standardsGeneralPage.IsColorManagementVisible = true;
                _standardsGeneralPage.ColorManagement = myColorManagement;
            }
            else
            {
                _standardsGeneralPage.IsConnectionVisible = true;
                _standardsGeneralPage.IsPrintConditionVisible = true;
                _standardsGeneralPage.IsAdvancedSettingsVisible = false;

                XmlDocument doc = new XmlDocument();
                // A null XmlResolver keeps the document from resolving external resources while
                // loading.
                doc.XmlResolver = null;
                doc.LoadXml( currentStdDetail.MXN );

                // The MXN XML is expected to have an MXN root with DatabaseConnection and
                // OpenColorProjectName children; SelectSingleNode returns null when a node is
                // absent.
                XmlNode db = doc.SelectSingleNode( "MXN/DatabaseConnection" );
                _standardsGeneralPage.Connection = string.Format( Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_ConnectionDB, db.InnerText );

                XmlNode pcn = doc.SelectSingleNode( "MXN/OpenColorProjectName" );
                _standardsGeneralPage.PrintingConditions = string.Format( Localized.Resources.Properties.Resources.GUIElements_SystemStandardsFastAreaGeneral_OpenColorProject, pcn.InnerText );

                _standardsGeneralPage.IsColorManagementVisible = false;
            }

            // The activation status is shown as the label attached to its enum value; the owner is
            // derived from the account name and the creator.
            _standardsGeneralPage.ActivationStatus = QUARORIOLabelAttribute.GetLabelForEnumItem(currentStdDetail.ActivationStatus);
            _standardsGeneralPage.Owner = AccountNameHelper.CalculateAccount(currentStdDetail.AccountName, currentStdDetail.Creator);
        }

        /// <summary>
        /// Flattens the bindings of every calibration container the detail references. Ids the pool
        /// cannot resolve are skipped, and a binding present in two containers appears twice.
        /// Example: two ids, one resolving to a container with three bindings and one unknown, give
        /// three bindings. A null detail or null id list gives an empty array.
        /// </summary>
        private CaliContainer.Binding[] GetCaliContainerBindings( StandardDetail currentStdDetail )
        {
            List<CaliContainer.Binding> bindingsList = new List<CaliContainer.Binding>();

            if( currentStdDetail == null )
                return bindingsList.ToArray();

            if( currentStdDetail.CaliContainerIDs == null )
                return bindingsList.ToArray();

            foreach( Guid caliContainerGuid in currentStdDetail.CaliContainerIDs )
            {
                CaliContainer caliContainer = this._cpSystem.SystemPools.CaliContainers.Get( caliContainerGuid );
                if( caliContainer != null )
                    foreach( CaliContainer.Binding binding in caliContainer.Bindings )
                        bindingsList.Add( binding );
            }
            return bindingsList.ToArray();
        }

        private void OnStandardSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            // An empty or null event clears the selection but leaves the displayed details as they
            // were.
            if (e == null || e.ItemList == null || e.ItemList.Count == 0)
            {
                this._currentSelection = null;
                return;
            }

            // Only the first selected item is shown when several are selected.
            SelectionItem currentSelection = e.ItemList[0];
            this.RefreshStandard(currentSelection.Guid);

            // Recorded even if RefreshStandard returned early on a failed lookup.
            this._currentSelection = currentSelection;
        }

        #endregion

        #region IDetailView members

        /// <summary>
        /// Gets a value indicating whether this instance has selection.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has selection; otherwise, <c>false</c>.
        /// </value>
        public bool HasSelection
        {
            get { return (this._currentSelection != null); }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Init later replaces the border and disabled-header colors set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tcStandardsFastArea = new QuarorioTabControl();
            this.SuspendLayout();
            // 
            // tcStandardsFastArea
            // 
            this.tcStandardsFastArea.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tcStandardsFastArea.BackColor = Color.Transparent;
            this.tcStandardsFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            this.tcStandardsFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            this.tcStandardsFastArea.Font = new Font("Verdana", 8F);
            this.tcStandardsFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            this.tcStandardsFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            this.tcStandardsFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            this.tcStandardsFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            this.tcStandardsFastArea.HeaderItemHeight = 22;
            this.tcStandardsFastArea.HeaderSelectedColor = Color.White;
            this.tcStandardsFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            this.tcStandardsFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            this.tcStandardsFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.tcStandardsFastArea.Location = new Point(15, 0);
            this.tcStandardsFastArea.Name = "tcStandardsFastArea";
            this.tcStandardsFastArea.Size = new Size(249, 550);
            this.tcStandardsFastArea.TabIndex = 3;
            // 
            // SystemStandardsFastArea
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.Controls.Add(this.tcStandardsFastArea);
            this.Name = "SystemStandardsFastArea";
            this.Size = new Size(283, 553);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
