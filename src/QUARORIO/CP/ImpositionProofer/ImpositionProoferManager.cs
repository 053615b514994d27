/*
 * Keeps the number of installed imposition proofers in line with the licences the product reports.
 * Init stores the product info, printer pool and entity updater, and wires the colour, media-size,
 * auto-installer and auto-uninstaller helpers. AddRemoveImpositionProofers then compares the
 * installed proofer IDs with a licence count. That count is the installed proofers the product
 * still accepts plus the spare licences found by probing. It installs the shortfall, first
 * activating the proofer printer and paper types when none are installed. Otherwise it uninstalls
 * the surplus from the end of the sorted printer list and deactivates those types once no licence
 * remains. Init must run first, or AddRemoveImpositionProofers throws.
 */
using System;
using System.Collections.Generic;
using BasicTools.Logging;
using QUARORIO.CP.Controller;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Interfaces.ImpositionProofer;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.Printer;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.Db;
using QUARORIO.Interfaces.QuarorioResult;
using IPaperPool = QUARORIO.CPTypes.System.IPaperPool;
using QUARORIO.BasicTools;

namespace QUARORIO.CP.ImpositionProofer
{
    public class ImpositionProoferManager : ImpositionProoferInstallerBase,
                                                IImpositionProoferManager
    {
        /// <summary>
        /// Feature ID used both to reserve and to free the licence cookies probed in
        /// CheckFreeLicenceSpots.
        /// </summary>
        private const uint ImpositionProoferProductFeatureId = 7002u;

        /// <summary>
        /// Set only by Init; a null value here is how AddRemoveImpositionProofers detects that Init
        /// has not run.
        /// </summary>
        private IProductInfo _productInfo;
        private IEntityUpdate _entityUpdate;

        private readonly ImpositionProoferColorManagement _impositionProoferColorManagement;
        private readonly SpoolerDocumentPropertiesPersistance _spoolerDocumentPropertiesPersistance;
        private readonly ImpositionProoferMediaSizeManagement _impositionProoferMediaSizeManagement;

        private readonly ImpositionProoferAutoInstaller _impositionProoferAutoInstaller;
        private readonly ImpositionProoferAutoUninstaller _impositionProoferAutoUninstaller;

        /// <summary>
        /// The helpers exist from construction, so the interface properties never return null, but
        /// they get their dependencies only in Init.
        /// </summary>
        public ImpositionProoferManager()
        {
            _impositionProoferColorManagement = new ImpositionProoferColorManagement();
            _spoolerDocumentPropertiesPersistance = new SpoolerDocumentPropertiesPersistance();
            _impositionProoferMediaSizeManagement = new ImpositionProoferMediaSizeManagement();

            _impositionProoferAutoInstaller = new ImpositionProoferAutoInstaller();
            _impositionProoferAutoUninstaller = new ImpositionProoferAutoUninstaller();
        }

        public IImpositionProoferColorManagement ImpositionProoferColorManagement
        {
            get { return _impositionProoferColorManagement; }
        }

        public ISpoolerDocumentPropertiesPersistance SpoolerDocumentPropertiesPersistance
        {
            get { return _spoolerDocumentPropertiesPersistance; }
        }

        public IImpositionProoferMediaSizeManagement ImpositionProoferMediaSizeManagement
        {
            get { return _impositionProoferMediaSizeManagement; }
        }

        /// <summary>
        /// The media-size helper gets the same persistance instance that the
        /// SpoolerDocumentPropertiesPersistance property exposes. The installer gets the colour and
        /// media-size helpers, so all of them share these instances. dbGui is passed only to the
        /// uninstaller.
        /// </summary>
        public void Init(IDbGUI dbGui, IProductInfo productInfo, IPrinterPool printerPool, IPaperPool paperPool, IHotfolderPool hotfolderPool, IWorkflowPool workflowPool, IEntityUpdate entityUpdate, IHotfolderController hotfolderController)
        {
            _productInfo = productInfo;
            _printerPool = printerPool;
            _entityUpdate = entityUpdate;

            _impositionProoferColorManagement.Init(printerPool);
            _impositionProoferMediaSizeManagement.Init(_spoolerDocumentPropertiesPersistance);
            _impositionProoferAutoInstaller.Init(printerPool, hotfolderPool, workflowPool, hotfolderController, _impositionProoferColorManagement, paperPool, _impositionProoferMediaSizeManagement);
            _impositionProoferAutoUninstaller.Init(printerPool, paperPool, dbGui, hotfolderPool, workflowPool);
        }

        public void AddRemoveImpositionProofers()
        {
            // Guards against a call before Init, which would otherwise fail later with null
            // references.
            if (_productInfo == null || _printerPool == null || _entityUpdate == null)
            {
                throw new InvalidOperationException("Error - ImpositionProoferManager not initialised");
            }

            List<Guid> installedImpositionProofers = GetImpositionProofers();
            // For example, 3 installed IDs of which the product still accepts 2, plus 1 spare
            // licence, give 3 supported, so nothing is added or removed.
            int numberOfImpositionProofersSupported = GetNumberOfImpositionProofersSupported(installedImpositionProofers);
            int numberOfInstalledImpositionProofers = installedImpositionProofers.Count;

            Trace(TraceLevels.Verbose,
                    "ImpositionProoferManager - Counting imposition proofer(s) Lics: " + numberOfImpositionProofersSupported.ToString() + " Installed: " + numberOfInstalledImpositionProofers.ToString());

            // For example, 4 supported and 2 installed logs 2 and installs two proofers; 1
            // supported and 3 installed removes two.
            if (numberOfImpositionProofersSupported > numberOfInstalledImpositionProofers)
            {
                Trace(TraceLevels.Verbose, "ImpositionProoferManager - installing imposition proofer(s) " + (numberOfImpositionProofersSupported - numberOfInstalledImpositionProofers));
                AddImpositionProofers(numberOfInstalledImpositionProofers, numberOfImpositionProofersSupported);
            }
            else if (numberOfImpositionProofersSupported < numberOfInstalledImpositionProofers)
            {
                Trace(TraceLevels.Verbose, "ImpositionProoferManager - uninstalling imposition proofer(s) " + (numberOfInstalledImpositionProofers - numberOfImpositionProofersSupported));
                RemoveImpositionProofers(numberOfInstalledImpositionProofers, numberOfImpositionProofersSupported);
            }
        }
        
        #region Get Imposition Proofers

        /// <summary>
        /// With no imposition proofer licence the result is 0, which makes
        /// AddRemoveImpositionProofers remove every installed proofer and deactivate the types.
        /// </summary>
        private int GetNumberOfImpositionProofersSupported(List<Guid> impositionProofers)
        {
            int count = 0;

            if (_productInfo.IsImpositionProoferLicenseAvailable())
            {
                count += CheckUsedLicenceSpots(impositionProofers);
                count += CheckFreeLicenceSpots();
            }

            return count;
        }

        /// <summary>
        /// Starts from the installed count and subtracts each ID that CheckPrinter rejects; for
        /// example, 3 IDs with one rejected gives 2.
        /// </summary>
        private int CheckUsedLicenceSpots(List<Guid> impositionProofers)
        {
            int count = impositionProofers.Count;

            foreach (Guid impositionProoferId in impositionProofers)
            {
                if (!_productInfo.CheckPrinter(impositionProoferId))
                {
                    count--;
                }
            }

            return count;
        }

        /// <summary>
        /// Counts spare licences by reserving a cookie under a fresh GUID and claiming it with
        /// CheckAndUsePrinter. This repeats until either step fails, and the reserved cookies are
        /// freed afterwards.
        /// </summary>
        private int CheckFreeLicenceSpots()
        {
            int count = 0;

            List<Guid> reservedIds = new List<Guid>();

            bool getFreeLicence = true;
            while (getFreeLicence)
            {
                // A new GUID on each pass keeps every reservation distinct from the ones already
                // held.
                Guid reserveId = Guid.NewGuid();

                if (_productInfo.ReservePrinterCookie(ImpositionProoferProductFeatureId, reserveId))
                {
                    getFreeLicence = _productInfo.CheckAndUsePrinter(reserveId);
                    if (getFreeLicence)
                    {
                        ++count;
                        reservedIds.Add(reserveId);
                    }
                }
                else
                {
                    getFreeLicence = false;
                }
            }

            // Releasing the probe reservations means the count is measured without keeping the
            // licences occupied.
            foreach (Guid reserveId in reservedIds)
            {
                _productInfo.FreePrinterCookie(ImpositionProoferProductFeatureId, reserveId);
            }

            return count;
        }

        #endregion

        #region Add Proofers

        /// <summary>
        /// Installs one proofer per missing licence; for example, 1 installed and 3 supported make
        /// two installer calls.
        /// </summary>
        private void AddImpositionProofers(int numberOfInstalledImpositionProofers, int numberOfImpositionProofersSupported)
        {
            // The printer and paper types need activating only when no proofer exists yet; if
            // activation fails, nothing is installed.
            if (numberOfInstalledImpositionProofers == 0 && !ActivatePrinterAndPaperType())
            {
                return;
            }

            for (int i = numberOfInstalledImpositionProofers; i < numberOfImpositionProofersSupported; ++i)
            {
                _impositionProoferAutoInstaller.InstallImpositionProofer();
            }
        }

        /// <summary>
        /// Activates the printer type, then the paper type, stopping at the first failure. If the
        /// paper type fails, the printer type stays activated.
        /// </summary>
        private bool ActivatePrinterAndPaperType()
        {
            if (!_entityUpdate.Activation.Activate<PrinterTypeSettings>(ImpositionProoferTypeId).Succeeded)
            {
                Trace(TraceLevels.Info, "Error - imposition Proofer not added");
                return false;
            }

            if (!_entityUpdate.Activation.Activate<PaperTypeClass>(ImpositionProoferConstants.ImpositionProoferPaperTypeId).Succeeded)
            {
                Trace(TraceLevels.Info, "Error - imposition Proofer not added");
                return false;
            }

            return true;
        }

        #endregion

        #region Remove Proofers

        /// <summary>
        /// Uninstalls from the tail of the sorted list, from index Count-1 down to the supported
        /// count. For example, 5 printers with 2 supported removes indices 4, 3 and 2 and keeps the
        /// first two.
        /// </summary>
        private void RemoveImpositionProofers(int numberOfInstalledImpositionProofers, int numberOfImpositionProofersSupported)
        {
            List<PrinterBase> impositionProofers = GetSortedImpositionPrinters();

            for (int i = impositionProofers.Count - 1; i >= numberOfImpositionProofersSupported; --i)
            {
                _impositionProoferAutoUninstaller.UnistallImpositionProofer(impositionProofers[i]);
            }

            // The shared type and media entries are deactivated only when no licence remains; the
            // installed-count parameter does not affect this.
            if (numberOfImpositionProofersSupported == 0)
            {
                DeactivateImpositionProoferTypeAndMedia();
            }
        }

        private void DeactivateImpositionProoferTypeAndMedia()
        {
            _entityUpdate.Activation.Deactivate<PrinterTypeSettings>(new List<Guid> { ImpositionProoferTypeId });
            _entityUpdate.Activation.Deactivate<PaperTypeClass>(new List<Guid> { ImpositionProoferConstants.ImpositionProoferPaperTypeId });
        }

        #endregion
    }
}
