/*
 * Drives the choice of calibration container in the printer settings workflow, keyed by a printer,
 * a media, a standard detail and a custom flag. Whenever one of these changes, it rebuilds a
 * BindingSource of combo items from the system pools and picks the selection again. Init must run
 * first, since it stores the ICPSystem that the printer setter and the rebuild both read.
 * Guid.Empty is both the ID of the Custom entry and the "nothing selected" value, which is why
 * IsCustom only tests for it. Every assignment to SelectedCaliContainer raises
 * SelectedCaliContainerChanged, so each rebuild that sets a selection notifies listeners.
 */
using System;
using System.Collections.Generic;

using QUARORIO.CP.Standard;
using QUARORIO.CP.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CP.CaliContainers;

using QUARORIO.CPTypes.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Workflow
{
    public class PrinterSettingsWFController : IDisposable
    {
        #region Private Member Fields

        private Guid _printerId = Guid.Empty;
        private Guid _mediaID = Guid.Empty;
        private Guid _stdDetailID = Guid.Empty;
        private Boolean mHasCustom;

        // When mSelectedCaliContainer is set to this value it forces SelectCaliContainer to not change
        // when the list changes
        private Guid mSpecialInitCaliContainer = Guid.NewGuid();

        /// <summary>
        /// Guid.Empty here means either the Custom entry or that no container could be chosen.
        /// </summary>
        private Guid mSelectedCaliContainer = Guid.Empty;

        /// <summary>
        /// Assigned only in Init; the PrinterId setter and UpdateCaliContainers dereference it.
        /// </summary>
        private ICPSystem mCpSystem;

        private Guid _printerTypeID = Guid.Empty;
        private String _printerTypeName = String.Empty;
        #endregion

        #region Public Events

        public event EventHandler SelectedCaliContainerChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// True both when the Custom entry is chosen and when nothing could be selected, because
        /// both cases use Guid.Empty.
        /// </summary>
        public Boolean IsCustom
        {
            get
            {
                Boolean r = false;
                if (mSelectedCaliContainer == Guid.Empty)
                    r = true;
                return r;
            }
        }

        /// <summary>
        /// These two strings name the item properties a list control should use for display and
        /// value when bound to CaliContainers.
        /// </summary>
        public String CaliContainerDisplayMember
        {
            get
            {
                return "Description";
            }
        }

        public String CaliContainerValueMember
        {
            get
            {
                return "ID";
            }
        }

        private System.Windows.Forms.BindingSource mCaliContainers = new System.Windows.Forms.BindingSource();
        public System.Windows.Forms.BindingSource CaliContainers
        {
            get
            {
                return mCaliContainers;
            }
        }

        public Guid SelectedCaliContainer
        {
            get
            {
                return mSelectedCaliContainer;
            }
            // The event is raised even when the value is unchanged, so handlers also see the
            // selection that UpdateCaliContainers confirms again after a rebuild.
            set
            {
                if (mSelectedCaliContainer != value)
                {
                    mSelectedCaliContainer = value;
                }

                if (this.SelectedCaliContainerChanged != null)
                {
                    this.SelectedCaliContainerChanged(this, new EventArgs());
                }
            }
        }

        // we assume that non activated printers are filterd out
        public Guid PrinterId
        {
            get { return _printerId; }
            // Reached only through Init. Only a real change refreshes the printer type ID and name
            // and rebuilds the list; assigning the same ID does nothing.
            private set
            {
                if (_printerId != value)
                {
                    _printerId = value;
                    _printerTypeID = mCpSystem.SystemPools.PrinterPool.GetPrinterTypeID(_printerId);
                    _printerTypeName = mCpSystem.SystemPools.PrinterTypePool.GetPrinterTypeName(_printerTypeID);


                    this.UpdateCaliContainers();
                }
            }
        }

        /// <summary>
        /// Rebuilds only if at least one of the three values differs, so calling again with
        /// identical arguments leaves the list and the selection alone.
        /// </summary>
        public void SetProperties(Boolean hasCustom,
                                  Guid mediaID, Guid stdDetailID)
        {
            if (mHasCustom != hasCustom ||
                _mediaID != mediaID ||
                _stdDetailID != stdDetailID)
            {
                mHasCustom = hasCustom;

                _mediaID = mediaID;
                _stdDetailID = stdDetailID;

                this.UpdateCaliContainers();
            }
        }

        public String PrinterModel
        {
            get { return _printerTypeName; }
        }

        #endregion

        /// <summary>
        /// Order matters: mCpSystem and the item type must be set, and hasCustom and mediaID
        /// stored, before PrinterId is assigned, because that setter triggers the rebuild. If
        /// iPrinterId equals the current ID (initially Guid.Empty), no rebuild happens here.
        /// </summary>
        public void Init(ICPSystem iCpSystem, Guid iPrinterId, bool hasCustom,  Guid mediaID)
        {
            mCpSystem = iCpSystem;

            mCaliContainers.DataSource = typeof(ComboItem);
            mHasCustom = hasCustom;

            this._mediaID = mediaID;
            this.PrinterId = iPrinterId;
        }

        /// <summary>
        /// The two known units map to localized labels; any other value falls back to its enum
        /// member name.
        /// </summary>
        public string GetResolutionUnitDisplayString(QUARORIO.BasicTypes.Types.ResolutionUnit iResolutionUnit)
        {
            string result = string.Empty;
            switch (iResolutionUnit)
            {
                case BasicTypes.Types.ResolutionUnit.PixelPerLength:
                    result = QUARORIO.Localized.Resources.Properties.Resources.PartsPerMillimetre;
                    break;
                case BasicTypes.Types.ResolutionUnit.PixelPerAreaInch:
                    result = QUARORIO.Localized.Resources.Properties.Resources.DotsPerInch;
                    break;
                default:
                    result = iResolutionUnit.ToString();
                    break;
            }
            return result;
        }
        


        /// <summary>
        /// Only detaches the binding source's data source; event subscribers stay attached.
        /// </summary>
        public void Dispose()
        {
            mCaliContainers.DataSource = null;
        }



        #region Private Methods

        private void UpdateCaliContainers()
        {
            // Starts from an empty list each time, and the optional Custom entry goes in first so
            // it stays ahead of the sorted containers.
            mCaliContainers.Clear();

            // Custom is offered only when the caller's flag is set and the custom calibration
            // license is available.
            if (mHasCustom && mCpSystem.ProductInfo.IsLicenseAvailable(Licenses.PPP_WWORK_CUSTOMCALIBRATION))
            {
                mCaliContainers.Add(new ComboItem(Guid.Empty, QUARORIO.Localized.Resources.Properties.Resources.Custom, QUARORIO.Localized.Resources.Properties.Resources.Custom));
            }

            // Without a printer, printer type and media there is nothing to look up, so the
            // selection falls back to Guid.Empty, which matches the Custom entry if it was added.
            if (_printerId == Guid.Empty ||
                _printerTypeID == Guid.Empty ||
                _mediaID == Guid.Empty)
            {
                SelectedCaliContainer = Guid.Empty;
                return;
            }

            CaliContainer.Binding[] iCaliContainerBindings = mCpSystem.SystemPools.CaliContainers.GetCaliContainerBindings(_printerTypeID, _mediaID, string.Empty, string.Empty);

            if (iCaliContainerBindings == null || iCaliContainerBindings.Length == 0)
            {
                SelectedCaliContainer = Guid.Empty;
                return;
            }

            List<IComboItem> containersList = new List<IComboItem>();

            // First get the selected standard detail
            Guid iSelectedStandardID = Guid.Empty;
            String iSelectedStandardName = String.Empty;
            int iSelectedStandardVersion = 0;
            string iSelectedDetailName = string.Empty;
            // Used to turn the standard detail ID into its standard ID; the name, version and
            // detail name outputs are not used further.
            mCpSystem.SystemPools.StdPool.GetStandardDetailInfo(_stdDetailID, out iSelectedStandardID, out iSelectedStandardName, out iSelectedStandardVersion, out iSelectedDetailName);

            // Get the standard that is refered to by the selected standard detail
            Standard.Standard standard = mCpSystem.SystemPools.StdPool.GetStandard(iSelectedStandardID);

            // Get the StandardDetail
            StandardDetail detail = null;
            // If the standard is not found, detail stays null and all matching containers are
            // offered unfiltered.
            if (standard != null)
            {
                detail = standard.GetDetail(_stdDetailID);
            }

            // evaluate all CaliContainer.Binding and only consider those that apply to the printerID,mediaID pair
            foreach (CaliContainer.Binding binding in iCaliContainerBindings)
            {
                CaliContainer caliContainer = binding.ParentCaliContainer;
                // Only Activated or Provisional containers are offered, and when a detail exists
                // they must also appear in its CaliContainerIDs.
                if (caliContainer.ActivationStatus == ActivationStatus.Activated ||
                    caliContainer.ActivationStatus == ActivationStatus.Provisional)
                {
                    if (detail == null)
                    {
                        CaliContainerBindingComboItem bindingItem = new CaliContainerBindingComboItem(binding);
                        containersList.Add(bindingItem);
                    }

                    else
                    {
                        if (detail.CaliContainerIDs.Contains(caliContainer.ID))
                        {
                            CaliContainerBindingComboItem bindingItem = new CaliContainerBindingComboItem(binding);
                            containersList.Add(bindingItem);
                        }
                    }
                }
            }
            // Only the containers are sorted, using CompareComboItemNames, so Custom keeps index
            // 0.
            containersList.Sort(new CompareComboItemNames());
            foreach (IComboItem comboItem in containersList)
            {
                mCaliContainers.Add(comboItem);
            }

            // The previous ID is kept if it is still listed; otherwise the first item is taken
            // (Custom when present), or else Guid.Empty. For example, with the list [Custom, A,
            // B], a previous B stays B, while a previous C becomes Custom's Guid.Empty. A
            // selection equal to mSpecialInitCaliContainer is left untouched.
            if (mSelectedCaliContainer != mSpecialInitCaliContainer)
            {
                int selectedIndex = FindID(mCaliContainers, mSelectedCaliContainer);
                if (selectedIndex == -1)
                {
                    if (mCaliContainers.Count > 0)
                    {
                        SelectedCaliContainer = ((IComboItem)mCaliContainers[0]).ID;
                    }
                    else
                    {
                        SelectedCaliContainer = Guid.Empty;
                    }
                }
                else
                {
                    SelectedCaliContainer = ((IComboItem)mCaliContainers[selectedIndex]).ID;
                }
            }
        }

        /// <summary>
        /// A linear search that returns the index of the first item with a matching ID, or -1;
        /// every item must be an IComboItem, or the cast throws.
        /// </summary>
        private int FindID(System.Windows.Forms.BindingSource iList, Guid iId)
        {
            int result = -1;
            for (int i = 0; i < iList.Count; i++)
            {
                if (((IComboItem)iList[i]).ID == iId)
                {
                    result = i;
                    break;
                }
            }
            return result;
        }


        #endregion
    }
}
