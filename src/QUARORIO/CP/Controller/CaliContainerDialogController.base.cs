using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Common;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// Provide all functions which are needed by the <see cref="ICaliContainerDialog"/>.
    /// </summary>
    internal class CaliContainerDialogController : DialogController, ICaliContainerDialog
    {
        #region Members
        /// <summary>
        /// Is the calibration container new or a duplicate.
        /// </summary>
        bool _isNew;

        /// <summary>
        /// The calibration container to manage.
        /// </summary>
        private CaliContainer _caliContainer;

        /// <summary>
        /// The specified calibration type.
        /// </summary>
        private CaliType? _currentCaliType;

        /// <summary>
        /// The paper type which is needed to generate a measure value.
        /// </summary>
        private Guid _paperTypeID = Guid.Empty;

        /// <summary>
        /// The printer type which is needed to generate a measure value.
        /// </summary>
        private Guid _printerTypeID = Guid.Empty;

        #endregion Members

        /// <summary>
        /// Constructs a new instance of a CaliContainerDialogController.
        /// This class controls the caliContainerDialog.
        /// </summary>
        /// <param name="factory">controllerFactory</param>
        /// <param name="dlgAccessLevel">dialog Access Level</param>
        /// <param name="isShowDeactivated">is this dialogController instance dependent in a preference page</param>
        internal CaliContainerDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel,
                                               bool isShowDeactivated)
            : base(factory, dlgAccessLevel, isShowDeactivated)
        {
        }

        /// <summary>
        /// The caliContainer to edit or create new.
        /// </summary>
        public CaliContainer Container
        {
            get
            {
                return _caliContainer;
            }
            set
            {
                _caliContainer = value;
            }
        }

        /// <summary>
        /// Returns if the CaliContainer is a QUARORIO CaliContainer
        /// </summary>
        public bool IsQuarorioCaliContainer
        {
            get
            {
                if (_caliContainer == null)
                    return true;

                return _caliContainer.IsQUARORIOCaliContainer;
            }
        }

        /// <summary>
        /// Get or set the specified calibration type. The specified calibration type need to be set to get the correct measure values.
        /// </summary>
        public CaliType? CurrentCaliType
        {
            get
            {
                return _currentCaliType;
            }
            set
            {
                _currentCaliType = value;
            }
        }

        /// <summary>
        /// Guid of the currently printer type.
        /// </summary>
        public Guid PrinterTypeID
        {
            get
            {
                return _printerTypeID;
            }
            set
            {
                _printerTypeID = value;
            }
        }

        /// <summary>
        /// Guid of the currently paper type.
        /// </summary>
        public Guid PaperTypeID
        {
            get
            {
                return _paperTypeID;
            }
            set
            {
                _paperTypeID = value;
            }
        }

        #region Methods

        /// <summary>
        /// Initializes the controller for a new or an existing container.
        /// </summary>
        /// <param name="isNew"></param>
        public void Init(bool isNew)
        {
            // A new container gets its binding names generated straight away; an existing
            // container keeps its stored names until UpdateBindings is called.
            _isNew = isNew;
            if (_isNew)
            {
                UpdateBindings();
            }
        }

        /// <summary>
        /// Only sets the flag. Unlike Init, it never regenerates binding names, so a duplicated
        /// container keeps the names copied from its source.
        /// </summary>
        public void InitDuplicate(bool duplicate)
        {
            _isNew = duplicate;
        }

        /// <summary>
        /// Resolves the printer-side calibration set of a binding against the system printer type
        /// pool. A null binding gives null rather than an exception.
        /// </summary>
        public PrinterCalisetBinding CreateHelperPrinter(CaliContainer.Binding binding)
        {
            if (binding == null)
                return null;

            return binding.GetPrinterCalisetBinding(CPSystem.SystemPools.PrinterTypePool);
        }

        /// <summary>
        /// Check if the calibration container has duplicate entries.
        /// </summary>
        /// <returns>True if a duplicate exists, Otherwise false</returns>
        public bool HasCaliContainerDuplicates()
        {
            // A container that fails validation is reported as having no duplicate, so callers
            // have to check validity on their own before treating false as "unique".
            if (!_caliContainer.Validate())
                return false;

            return Pools.CaliContainers.HasDuplicate(_caliContainer);
        }

        /// <summary>
        /// Check if the bindings of the calibration container has duplicate entries.
        /// </summary>
        /// <returns></returns>
        public bool HasCaliContainerDuplicateBindings()
        {
            // Compares pairs of bindings by index. The outer index stops one short of the end and
            // the inner index starts at 1. A pair is reported as soon as any two different
            // positions match in IsBindingsEqual.
            for (int n = 0; n < _caliContainer.Bindings.Length - 1; n++)
            {
                for (int i = 1; i < _caliContainer.Bindings.Length; i++)
                {
                    //skip the same binding
                    if (n == i)
                        continue;

                    //check for duplicate entries
                    if (IsBindingsEqual(_caliContainer.Bindings[n], _caliContainer.Bindings[i]))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks if the binding is a completely duplicate of another binding.
        /// </summary>
        /// <param name="binding1">The binding to check.</param>
        /// <param name="binding2">The binding to check.</param>
        /// <returns>Duplicates: True, Differences: False, Error: False</returns>
        public bool IsBindingsEqual(CaliContainer.Binding binding1, CaliContainer.Binding binding2)
        {
            // Two bindings count as equal only when the parent container, printer type, paper type
            // and name all match. A null on either side always yields false.
            if ((binding1 != null) && (binding2 != null))
            {
                //are the containers different
                if (binding1.ParentCaliContainer != binding2.ParentCaliContainer)
                    return false;

                //are the printer or paper different
                if (binding1.PrinterType != binding2.PrinterType)
                    return false;
                if (binding1.PaperType != binding2.PaperType)
                    return false;

                //are the names diffeerent
                if (binding1.Name != binding2.Name)
                    return false;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Check if every calibration type of CaliContainer.Bindings is the same. 
        /// </summary>
        /// <returns></returns>
        public bool IsBindingCaliTypeEqual()
        {
            // The first binding sets the reference type, even when its required type is null.
            // Later bindings without a type are skipped. With no bindings the result is true.
            CaliType? calibrationType = default(CaliType?);

            foreach (var binding in _caliContainer.Bindings)
            {
                var bindingType = binding.GetRequiredCalibrationType(CPSystem.SystemPools.PrinterTypePool);

                // While the reference is still null, each binding takes its place in turn. A
                // leading binding without a type therefore never makes the check fail.
                if (!calibrationType.HasValue)
                {
                    calibrationType = bindingType;
                    continue;
                }

                if (!bindingType.HasValue)
                    continue;

                if (calibrationType != bindingType)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Bindings without a required type are ignored. The first typed binding becomes the
        /// reference, and any later typed binding that differs makes the result false.
        /// </summary>
        public bool IsBindingCaliTypeCorrect()
        {
            CaliType? calibrationType = default(CaliType?);

            foreach (var binding in _caliContainer.Bindings)
            {
                var bindingType = binding.GetRequiredCalibrationType(CPSystem.SystemPools.PrinterTypePool);

                if (bindingType == null)
                    continue;

                if (!calibrationType.HasValue)
                    calibrationType = bindingType;

                if (calibrationType != bindingType)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Set all binding IsMaster to true if the have a unique printer paper combination.
        /// </summary>
        public void SetDefaultMasterBindings()
        {
            // Key is the (printer type, paper type) pair. The value records whether a master has
            // already been seen for that pair.
            var tempPrinterTypePaperTypeCombinations = new Dictionary<KeyValuePair<Guid, Guid>, bool>();
            foreach (var binding in Container.Bindings)
            {
                var printerPaperTypeCombination = new KeyValuePair<Guid, Guid>(binding.PrinterType, binding.PaperType);
                // The first binding of a pair records its own IsMaster state.
                if (!tempPrinterTypePaperTypeCombinations.ContainsKey(printerPaperTypeCombination))
                {
                    tempPrinterTypePaperTypeCombinations.Add(printerPaperTypeCombination, binding.IsMaster);
                }
                else if (!tempPrinterTypePaperTypeCombinations[printerPaperTypeCombination] && binding.IsMaster)
                {
                    tempPrinterTypePaperTypeCombinations[printerPaperTypeCombination] = true;
                }
                else if (tempPrinterTypePaperTypeCombinations[printerPaperTypeCombination] && binding.IsMaster)
                {
                    binding.IsMaster = false;
                }
            }

            // Second pass: every pair that still has no master gets one. The first binding of that
            // pair in Bindings order is promoted. Example: bindings A(P1,X) and B(P1,X), neither
            // master, ends with A as master and B unchanged.
            foreach (KeyValuePair<KeyValuePair<Guid, Guid>, bool> printerPaperTypeValue in tempPrinterTypePaperTypeCombinations)
            {
                if (!printerPaperTypeValue.Value)
                {
                    foreach (var binding in Container.Bindings)
                    {
                        var printerPaperTypeCombination = new KeyValuePair<Guid, Guid>(binding.PrinterType, binding.PaperType);
                        if (printerPaperTypeCombination.Key == printerPaperTypeValue.Key.Key &&
                            printerPaperTypeCombination.Value == printerPaperTypeValue.Key.Value)
                        {
                            binding.IsMaster = true;
                            break;
                        }
                    }
                }
            }
        }

        public bool HasContainerWhiteInkColorDomain(CaliContainer container)
        {
            var hasWhiteInkDomain = false;
            if (container != null)
            {
                foreach (var binding in container.Bindings)
                {
                    // Bindings with an unset printer or paper type are skipped, because no
                    // calibration set can be resolved for them.
                    if (binding.PrinterType != Guid.Empty && binding.PaperType != Guid.Empty)
                    {
                        var helperPrinter = PrinterUtil.GetPrinterCalisetBinding(Pools.PrinterTypePool, binding);
                        if (helperPrinter != null)
                        {
                            // Stops at the first binding whose chosen ink colour domain contains
                            // white. Null container or no bindings gives false.
                            if (helperPrinter.CurrentPrintmodeConfigurationForCaliset.CurrentChoosenInkColorDomain.IsWhiteInInkColorDomain())
                            {
                                hasWhiteInkDomain = true;
                                break;
                            }
                        }
                    }
                }
            }

            return hasWhiteInkDomain;
        }

        /// <summary>
        /// Update the binding names to reflect the printer type and paper type.
        /// </summary>
        public void UpdateBindings()
        {
            //Editable Admin or Supplier
            if (DialogAccessLvl != DialogAccessLevel.Denied)
            {
                // Names are regenerated for every binding unless access is Denied, which
                // overwrites any name set by hand. A read-only dialog leaves the names untouched.
                foreach (var binding in _caliContainer.Bindings)
                {
                    //Generate a new name should be seted if the combination of printer type and paper type is changed.
                    binding.Name = binding.GenerateCaliBindingName(Pools.PrinterTypePool);
                }
            }
        }

        #region Refresh of dependent standards and spot colors

        /// <summary>
        /// To call when a caliContainer is saved.
        /// All standards which use the caliContainer are refreshed.
        /// </summary>
        public void CheckStandardCalis()
        {
            // A standard can hold several details that use this container. The GUID list makes
            // sure each parent standard is refreshed only once.
            List<Standard.StandardDetail> stdDetails = this.CPSystem.SystemPools.StdPool.DetailsUseCaliContainer(this.Container.ID);
            List<Guid> stdGUIDs = new List<Guid>();

            foreach (Standard.StandardDetail detail in stdDetails)
            {
                if (!stdGUIDs.Contains(detail.ParentID))
                {
                    Standard.Standard std = this.CPSystem.SystemPools.StdPool.GetStandard(detail.ParentID);

                    // A detail can point at a standard the pool cannot return. That case is logged
                    // and skipped, so the remaining standards still get refreshed.
                    if (std == null)
                    {
                        this.Trace(global::BasicTools.Logging.TraceLevels.Error, "Standard is null. Pool maybe not refreshed."); continue;
                    }

                    // The refresh uses the system container pool, so the saved container must
                    // already be in that pool before this runs.
                    std.RefreshHelperLists(this.CPSystem.SystemPools.CaliContainers, null);
                    stdGUIDs.Add(detail.ParentID);
                }
            }
        }

        /// <summary>
        /// Refreshes every spot colour that uses this container, each parent only once. The spot
        /// colour returned by the pool is used without a null check.
        /// </summary>
        public void CheckSpotColorCalis()
        {
            List<SpotColors.SpotColorDetail> scDetails = this.CPSystem.SystemPools.SpotColorPool.DetailsUseCaliContainer(this.Container.ID);
            List<Guid> scGUIDs = new List<Guid>();

            foreach (SpotColors.SpotColorDetail detail in scDetails)
            {
                // Several details can share one parent spot colour. The GUID list prevents
                // refreshing it again.
                if (!scGUIDs.Contains(detail.ParentID))
                {
                    this.CPSystem.SystemPools.SpotColorPool.GetSpotColor(detail.ParentID).RefreshHelperLists(this.CPSystem.SystemPools.CaliContainers);
                    scGUIDs.Add(detail.ParentID);
                }
            }
        }

        #endregion Refresh of dependent standards and spot colors

        /// <summary>
        /// Get the version string of the caliContainer to edit or create.
        /// </summary>
        /// <param name="containers">CaliContainers which are already available</param>
        /// <returns></returns>
        public string GetVersionString(List<CaliContainer> containers)
        {
            // Builds a "copy of" version for the current container that does not clash with the
            // versions in the given list.
            return GetVersionString(Container, containers);
        }

        /// <summary>
        /// Get the version string for the newContainer.
        /// Check weather a container exists with this version string.
        /// If true get the version for this containr and so on...
        /// </summary>
        /// <param name="newContainer"></param>
        /// <param name="containers"></param>
        /// <returns></returns>
        private string GetVersionString(CaliContainer newContainer, List<CaliContainer> containers)
        {
            // Wraps the version in the localized copy-of text. If a container in the list already
            // has that version, the method recurses from that container, so the copy prefix is
            // applied again until no version matches.
            string versionStr = CPHelper.GetCopyOfString(newContainer.Version, Localized.Resources.Properties.Resources.Main_CopyOfString);
            foreach (CaliContainer container in containers)
            {
                if (container.Version == versionStr)
                {
                    // The recursion ends only when the produced string is absent from the list.
                    // With an empty list the first wrapped version is returned.
                    return GetVersionString(container, containers);
                }
            }
            return versionStr;
        }
        #endregion Methods
    }
}
