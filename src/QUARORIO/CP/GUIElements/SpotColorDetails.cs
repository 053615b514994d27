/*
 * Shows details of the spot color picked in the system's selection pool, in a single tab that
 * hosts a general fast-area page. The constructor that takes the system builds that tab,
 * subscribes to spot-color selections and makes the page take focus on mouse entry. Each selection
 * event keeps the first item and calls RefreshSpotColor, which looks the detail up in the spot
 * color pool and fills the page field by field. A failed lookup stops the refresh, and fields not
 * yet written keep their earlier values.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QUARORIO.Controls;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Details;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes.System;
using QUARORIO.Interfaces.QuarorioResult;
using QUARORIO.Selection;
using QUARORIO.Tools.Attributes;

namespace QUARORIO.CP.GUIElements
{
    public class SpotColorDetails : UserControl, IDetailView
    {
        #region Fields

        /// <summary>
        /// The tab page and its hosted page are created only by SetupTabControl, so the
        /// parameterless constructor leaves both null.
        /// </summary>
        private QuarorioTabPage _spotColorsTabPage;
        private SpotColorDetailsFastAreaGeneral _spotColorsGeneralPage;

        private ICPSystem _cpSystem;
        private ISelectionSubscribe<SelectionItem> _SubscribeSpotColor;
        /// <summary>
        /// Holds the first item of the latest non-empty selection; even when several items are
        /// selected, only that one is shown.
        /// </summary>
        private SelectionItem _CurrentSelection;

        private IContainer components;
        private QuarorioTabControl tcSpotColorsFastArea;

        #endregion Fields

        #region Properties
        /// <summary>
        /// True while a selected item is held, even if the refresh that followed returned early.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                bool hasSelection = false;
                if (_CurrentSelection != null) hasSelection = true;
                return hasSelection;
            }
        }

        #endregion Properties
        public SpotColorDetails()
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the tab control exists before the tab is
        /// added. SetupTabControl reads _cpSystem.SystemPools and so needs a non-null system, while
        /// a null system only skips the subscription.
        /// </summary>
        public SpotColorDetails(ICPSystem iCpSystem) : this()
        {
            _cpSystem = iCpSystem;
            SetupTabControl();

            if (_cpSystem != null)
            {
                ISelectionPool selectionPool = _cpSystem.SystemPools.SelectionPool;
                _SubscribeSpotColor = selectionPool.Subscribe(Selection.SelectableType.SpotColor);
                if (_SubscribeSpotColor != null)
                {                   
                    _SubscribeSpotColor.SelectionEvent += OnSpotColorSelection;
                }
            }

            // Only the page and its direct children get the handler; controls nested deeper do not
            // trigger focus.
            for (int i = 0; i < _spotColorsGeneralPage.Controls.Count; i++)
            {
                _spotColorsGeneralPage.Controls[i].MouseEnter += FastAreaMouseEnter;
            }

            _spotColorsGeneralPage.MouseEnter += FastAreaMouseEnter;
        }

        private void Init()
        {
            this.tcSpotColorsFastArea.BorderColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ProductEnclosingLineColor);
            tcSpotColorsFastArea.HeaderDisabledColor = global::CPTools.ProductInfo.Boundaries.ProductPalette.Current.GetColor(QUARORIO.CPTypes.ProductInfo.ProductColors.ControlTabSelectionHighLightBGColor);
            
        }

        private void FastAreaMouseEnter(object sender, EventArgs e)
        {
            // Takes focus only when the form already contains it, so hovering does not pull focus
            // from another window.
            if (_spotColorsGeneralPage.ParentForm.ContainsFocus) _spotColorsGeneralPage.Focus();
        }

        private void SetupTabControl()
        {
            _spotColorsGeneralPage = new SpotColorDetailsFastAreaGeneral();
            _spotColorsGeneralPage.Init(_cpSystem.SystemPools);

            _spotColorsTabPage = new QuarorioTabPage(QUARORIO.Localized.Resources.Properties.Resources.SpotSet1, _spotColorsGeneralPage);
            tcSpotColorsFastArea.AddNewTab(_spotColorsTabPage);
        }

        private void OnSpotColorSelection(object sender, SelectionEventArgs<SelectionItem> e)
        {
            // An empty, null or missing item list clears the selection but leaves the page showing
            // the last spot color.
            if (e == null || e.ItemList == null || e.ItemList.Count == 0)
            {
                _CurrentSelection = null;
                return;
            }

            _CurrentSelection = e.ItemList[0];
            RefreshSpotColor(_CurrentSelection.Guid);
        }

        private void RefreshSpotColor(Guid selectedSpotColorDetailID)
        {
            Guid spotColorId;
            string spotColorDetailName;
            int iSpotIndex;

            // Resolves the detail id through out parameters into its parent spot color id and the
            // detail's name; on failure the page is not changed.
            IQuarorioResult result = _cpSystem.SystemPools.SpotColorPool.GetSpotColorDetailInfo(selectedSpotColorDetailID,
                                                                                           out spotColorId,
                                                                                           out spotColorDetailName,
                                                                                           out iSpotIndex);
            if (!result.Succeeded)
                return;

            SpotColor spotColor = _cpSystem.SystemPools.SpotColorPool.GetSpotColor(spotColorId);
            if (spotColor == null)
                return;

            // Name and description are written before the detail lookup, so if the detail is
            // missing they are updated while the other fields keep their earlier values.
            _spotColorsGeneralPage.SpotColorName = (string.IsNullOrEmpty(spotColorDetailName) ? string.Empty : spotColorDetailName);
            _spotColorsGeneralPage.Description = (string.IsNullOrEmpty(spotColor.Description) ? string.Empty : spotColor.Description);

            SpotColorDetail detail = spotColor.GetDetail(selectedSpotColorDetailID);
            if (detail == null)
                return;

            _spotColorsGeneralPage.Database = RetrieveFileName(detail.InputPath);
            _spotColorsGeneralPage.Version = (string.IsNullOrEmpty(detail.Version) ? string.Empty : detail.Version);
            CaliContainer.Binding[] caliContainerBindings = GetCaliContainerBindings(detail);
            _spotColorsGeneralPage.UpdateBindings(caliContainerBindings);
            _spotColorsGeneralPage.ActivationStatus = QUARORIOLabelAttribute.GetLabelForEnumItem(detail.ActivationStatus);
            _spotColorsGeneralPage.Owner = AccountNameHelper.CalculateAccount(detail.AccountName, detail.Creator);
        }

        /// <summary>
        /// Flattens the bindings of every listed container into one array in list order. Unknown
        /// container ids are skipped and duplicates are kept. A null detail or id list gives an
        /// empty array.
        /// </summary>
        private CaliContainer.Binding[] GetCaliContainerBindings(SpotColorDetail currentStdDetail)
        {
            var list = new System.Collections.Generic.List<CaliContainer.Binding>();

            if (currentStdDetail == null)
                return list.ToArray();

            if (currentStdDetail.CaliContainerIDs == null)
                return list.ToArray();

            foreach (Guid caliContainerId in currentStdDetail.CaliContainerIDs)
            {
                CaliContainer caliContainer = _cpSystem.SystemPools.CaliContainers.Get(caliContainerId);
                if (caliContainer == null)
                    continue;

                foreach (CaliContainer.Binding binding in caliContainer.Bindings)
                {
                    list.Add(binding);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// Walks up from the file's folder to the root and returns only the file name if any
        /// folder's attributes equal exactly Hidden plus Directory. A hidden folder that also has
        /// another flag, such as System, does not match. Otherwise, or on any exception such as a
        /// null or invalid path, the input is returned unchanged.
        /// </summary>
        private string RetrieveFileName(string inputName)
        {
            string result = inputName;

            try
            {
                bool containHidden = false;
                FileInfo fileInfo = new FileInfo(inputName);
                for (DirectoryInfo parent = fileInfo.Directory; parent != null; parent = parent.Parent)
                {
                    if (parent.Attributes == (FileAttributes.Hidden | FileAttributes.Directory))
                    {
                        containHidden = true;
                        break;
                    }
                }

                if (containHidden)
                    result = fileInfo.Name;
            }
            catch (Exception)
            {
            }

            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources sets the tab control's layout from the resources. The header and border
        /// colors set here are partly replaced by Init.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SpotColorDetails));
            tcSpotColorsFastArea = new QuarorioTabControl();
            SuspendLayout();

            resources.ApplyResources(tcSpotColorsFastArea, "tcSpotColorsFastArea");
            tcSpotColorsFastArea.BackColor = Color.Transparent;
            tcSpotColorsFastArea.BorderColor = Color.FromArgb(181, 203, 224);
            tcSpotColorsFastArea.BorderDisabledColor = Color.FromArgb(219, 219, 219);
            tcSpotColorsFastArea.HeaderColor = Color.FromArgb(207, 226, 243);
            tcSpotColorsFastArea.HeaderDisabledColor = Color.FromArgb(239, 239, 239);
            tcSpotColorsFastArea.HeaderDisabledTextColor = Color.FromArgb(219, 219, 219);
            tcSpotColorsFastArea.HeaderHoverColor = Color.FromArgb(237, 244, 251);
            tcSpotColorsFastArea.HeaderItemHeight = 22;
            tcSpotColorsFastArea.HeaderSelectedColor = Color.White;
            tcSpotColorsFastArea.HeaderSelectedTextColor = Color.FromArgb(0, 70, 185);
            tcSpotColorsFastArea.HeaderTextColor = Color.FromArgb(0, 70, 185);
            tcSpotColorsFastArea.HeaderTextFont = new Font("Verdana", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            tcSpotColorsFastArea.Name = "tcSpotColorsFastArea";

            BackColor = Color.White;
            Controls.Add(tcSpotColorsFastArea);
            Name = "SpotColorDetails";
            resources.ApplyResources(this, "$this");
            ResumeLayout(false);
        }
    }
}
