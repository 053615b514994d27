/*
 * Backs the dialog that changes the paper loaded on one printer. Init saves the printer's status
 * and sets it to 0 unless the dialog is read-only, then clones the printer so every edit lands on
 * the copy. SavePrinter writes the advanced paper settings and the clone back to the pools, and
 * Close restores the saved status. The PaperTypeID, PaperSize, IsPortrait and IsOldNamesInUse
 * setters each change the clone's media, then rebuild the paper and size choice lists and the
 * loaded-media and mismatch flags. That rebuild also re-points the printer-paper settings at the
 * current paper.
 */
using System;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.Attributes;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.PaperSettings;

namespace QUARORIO.CP.Controller
{
    public class PaperChangeDialogController : DialogController, IPaperChangeDialogController
    {
        #region Variables
        private Guid _printerID;
        private QUARORIO.CP.Printer.PrinterBase _printer;
        private QUARORIOPropertyItemCollection _paperSizeCollection;
        private QUARORIOPropertyItemCollection _paperCollection;
        private IPrinterPaper _printerPaper;

        /// <summary>
        /// Status read in Init and written back by Close; Sync applies only until Init runs.
        /// </summary>
        private QueueStatus _sourcePrinterState = QueueStatus.Sync;
        private string _printerName = string.Empty;

        /// <summary>
        /// Cached by UpdatePrinterProperties and refreshed only when the media changes through a
        /// setter.
        /// </summary>
        private bool _isLoadedMediaAvailable;
        private bool _isPaperMismatch;

        /// <summary>
        /// Requested orientation. The PaperSize setter reapplies it, so a newly chosen sheet size
        /// takes this orientation.
        /// </summary>
        private bool _isProtrait;
        #endregion

        #region Constructors
        public PaperChangeDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel)
            : base(factory, dlgAccessLevel, false)
        {
        }
        #endregion

        #region Interface implementation
        public PrinterBase Printer
        {
            get { return _printer; }
        }

        public PaperOrientation PaperOrientation
        {
            get { return _printer.Media.PaperOrientation; }
        }

        public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection PaperSizeCollection
        {
            get { return _paperSizeCollection; }
        }

        public QUARORIO.Tools.Attributes.QUARORIOPropertyItemCollection PaperCollection
        {
            get { return _paperCollection; }
        }

        public IPrinterPaper PrinterPaper
        {
            get { return _printerPaper; }
        }

        public string PrinterName
        {
            get { return _printerName; }
        }

        public bool IsRollPaper
        {
            // Asked of the pool each time from the clone's current size, so the answer changes as
            // soon as PaperSize is set.
            get { return Pools.PaperPool.IsPaperSizeRoll(_printer.Media.PaperSize); }
        }

        public bool IsLoadedMediaAvailable
        {
            get { return _isLoadedMediaAvailable; }
        }

        public bool IsPaperMismatch
        {
            get { return _isPaperMismatch; }
        }

        public Guid PaperTypeID
        {
            get { return _printerPaper.PaperTypeID; }
            set
            {
                // Changing the type also copies that paper type's naming flag onto the media and
                // rebuilds the lists. The getter reads the printer-paper object, which the rebuild
                // has just pointed at the new type.
                _printer.Media.PaperType = value;
                _printer.Media.NewPaperNameInUse = Pools.PaperPool.GetPaperType(_printer.Media.PaperType).NewPaperNameInUse;
                UpdatePrinterProperties();
            }
        }

        public Guid PaperSize
        {
            get { return _printer.Media.PaperSize; }
            set { UpdatePrinterOrientation(value, _isProtrait); }
        }

        public bool IsPortrait
        {
            get { return _isProtrait; }
            set {
                _isProtrait = value;
                UpdatePrinterOrientation(_printer.Media.PaperSize, value);
            }
        }

        public bool IsOldNamesInUse
        {
            // True only when the selected type allows old names, the pool reports it through
            // IsQUARORIOMedia, and the media is currently using old names.
            get { return IsOldNamesInUseEnabled && Pools.PaperPool.IsQUARORIOMedia(PaperTypeID) && _printer.Media.NewPaperNameInUse == false; }
            set { _printer.Media.NewPaperNameInUse = !value; UpdatePrinterProperties(); }
        }

        /// <summary>
        /// Gets a value indicationg if paper is old or new
        /// T - new name
        /// F - old name
        /// </summary>
        public bool IsOldNamesInUseEnabled
        {
            get { return Pools.PaperPool.GetPaperType(_printer.Media.PaperType).NewPaperNameInUse; }
        }
        #endregion

        #region Init
        public void Init(Guid iPrinterID)
        {
            _printerID = iPrinterID;
         
            var sourelPrinter = Pools.PrinterPool.GetPrinter(_printerID);

            if (sourelPrinter == null)
                throw new System.NullReferenceException("Printer is null");

            _printerName = sourelPrinter.PrinterName;
            _sourcePrinterState = sourelPrinter.PrinterStatus;

            // Editable dialogs set the live printer's status to 0 while open; Close puts the saved
            // status back.
            if (DialogAccessLvl != DialogAccessLevel.ReadOnly)
                Pools.PrinterPool.SetPrinterStatus(_printerID, 0, string.Empty);

            // Edits go to this clone, and the pool's printer stays unchanged until SavePrinter
            // passes the clone to UpdatePrinterPool.
            _printer = Pools.PrinterPool.ClonePrinter(sourelPrinter.PrinterID);
            // The dialog and the size setter read the flag: it starts from the stored orientation.
            _isProtrait = _printer.Media.PaperOrientation != PaperOrientation.Landscape;

            _printerPaper = Pools.PrinterPaperPool.GetPrinterInstancePaper(
                _printer.Media.PaperType, _printer.PrinterTypeID, _printerID);
            // Set unconditionally, whatever the dialog access level.
            _printerPaper.AccessRight = PrinterPaperAccessRight.ReadWrite;

            UpdatePrinterProperties();

            if (_printer == null)
                throw new NullReferenceException("Printer clone is null");
        }
        #endregion

        #region Interface implementation
        /// <summary>
        /// Check if the current paper type is supported by the chooser for the CurrentPrinter
        /// </summary>
        /// <param name="paperTypeId">The paperTypeId to be checked</param>
        /// <returns>True if the paperTypeId is supported </returns>
        public bool IsPaperTypeSupported(Guid paperTypeId)
        {
            bool result = false;
            if (_printer != null && _printer.Media != null)
                result = _printer.Media.IsPaperTypeSupported(paperTypeId);
            return result;
        }

        public bool IsCustomMedia()
        {
            return Pools.PaperPool.IsCustom(PaperTypeID);
        }

        public void UpdateAdvancedPaperSettings()
        {
            // Points the printer-paper settings at the clone's printer, printer type and current
            // paper type, so a later Save stores them for the selection shown in the dialog.
            _printerPaper.PrinterID = _printer.PrinterID;
            _printerPaper.PrinterTypeID = _printer.PrinterTypeID;
            _printerPaper.PaperTypeID = _printer.Media.PaperType;
        }

        public void ResetPaperAdvancedSettings()
        {
            _printerPaper.Reset();
            UpdateAdvancedPaperSettings();
        }

        public bool IsResetAdvancedSettingsAvailable()
        {
            return _printerPaper.IsResetAvailable();
        }

        public IQuarorioResult SavePrinter()
        {
            try
            {
                // The advanced settings are saved before the printer. A failed pool update is
                // traced and returned; an exception is traced under "SavePrinter" and rethrown.
                _printerPaper.Save();

                var result = Pools.PrinterPool.UpdatePrinterPool(_printer);

                TraceIf(
                    !result.Succeeded, result);

                return result;
            }
            catch (Exception ex)
            {
                Trace(ex, "SavePrinter");
                throw ex;
            }
        }

        public void Close()
        {
            if (DialogAccessLvl != DialogAccessLevel.ReadOnly) // if the dialog is closed we should reset all specifics
                Pools.PrinterPool.SetPrinterStatus(_printerID, (int)_sourcePrinterState, string.Empty);
        }
        #endregion

        #region Controller Methods

        private void UpdatePrinterProperties()
        {
            // With new names in use, the paper list is rebuilt from the activated paper types of
            // this printer type, with their priorities. Otherwise the media supplies its own list.
            // Both are sorted, and the size list, flags and printer-paper IDs are then refreshed
            // from the clone.
            if (_printer.Media.NewPaperNameInUse)
            {
                _paperCollection = new QUARORIOPropertyItemCollection();

                foreach (PaperTypeClass paper in Pools.PaperPool.GetActivatedPaperTypesArrayFilteredByPrinterType(_printer.PrinterTypeID))
                {
                    _paperCollection.Add(paper.Name, paper.ID, paper.Priority);
                }
            }
            else
            {
                _paperCollection = _printer.Media.GetPaperType(null, null);
            }

            _paperCollection.Sort();
            _paperSizeCollection = _printer.Media.GetPaperSize(null, null);
           
            _isLoadedMediaAvailable = _printer.IsLoadedMediaAvailable();
            _isPaperMismatch = _printer.IsPaperMismatch();

            UpdateAdvancedPaperSettings();
        }

        private void UpdatePrinterOrientation(Guid paperSize, bool portrait)
        {
            // Roll paper always gets Rollpaper orientation, whatever the portrait flag; sheet
            // sizes get Portrait or Landscape from it. Example: choosing a roll size with
            // IsPortrait true sets Rollpaper, and switching back to a sheet size sets Portrait
            // again from the kept flag.
            _printer.Media.PaperSize = paperSize;

            if (!IsRollPaper)
            {
                if (portrait && _printer.Media.PaperOrientation != PaperOrientation.Portrait)
                {
                    _printer.Media.PaperOrientation = PaperOrientation.Portrait;
                }
                else if (!portrait && _printer.Media.PaperOrientation != PaperOrientation.Landscape)
                {
                    _printer.Media.PaperOrientation = PaperOrientation.Landscape;
                }
            }
            else if(_printer.Media.PaperOrientation != PaperOrientation.Rollpaper)
            {
                _printer.Media.PaperOrientation = PaperOrientation.Rollpaper;
            }

            UpdatePrinterProperties();
        }
        #endregion
    }
}
