using System;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Enums;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// This drives the advanced media dialog for one printer type and paper. Init must run before
    /// any other member, and Close should end every session Init begins.
    /// </summary>
    class AdvancedMediaPropertiesController : DialogController, IAdvancedMediaDialogController
    {
        private Guid _printerTypeID;
        private Guid _paperTypeID;
        private Guid _printerID;
        private string _paperName;
        private string _printerTypeName;
        private IPrinterPaper _printerPaper;
        private bool _isAdvancedSettingsReadonly;

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedMediaPropertiesController"/> class.
        /// </summary>
        /// <param name="factory"><see cref="ControllerFactory"/> instance. </param>
        /// <param name="dlgAccessLevel"><see cref="DialogAccessLevel"/>  instance.</param>
        /// <param name="isAdvancedSettingsReadonly">True if the advanced settings are only shown, not edited.</param>
        internal AdvancedMediaPropertiesController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel, bool isAdvancedSettingsReadonly)
            : base(factory, dlgAccessLevel, false)
        {
            _isAdvancedSettingsReadonly = isAdvancedSettingsReadonly;
        }
        #endregion

        #region IAdvancedMediaDialogController Members

        /// <summary>
        /// Gets the original paper name.
        /// </summary>
        public string OrigName
        {
            get
            {
                return _paperName;
            }
        }

        /// <summary>
        /// Gets the printer type name.
        /// </summary>
        public string PrinterTypeName
        {
            get
            {
                return _printerTypeName;
            }
        }

        /// <summary>
        /// Gets whether the advanced settings are read-only.
        /// </summary>
        public bool IsAdvancedSettingsReadonly
        {
            get
            {
                return _isAdvancedSettingsReadonly;
            }
        }

        /// <summary>
        /// Gets the printer paper.
        /// </summary>
        public IPrinterPaper PrinterPaper
        {
            get
            {
                return _printerPaper;
            }
        }

        /// <summary>
        /// Initializes this dialog.
        /// </summary>
        /// <param name="printerTypeId">Id of the current printer type.</param>
        /// <param name="paperTypeId">Id of the current paper name.</param>
        /// <param name="origName">Name of the current paper name.</param>
        public void Init(Guid printerTypeId, Guid paperTypeId, string origName)
        {
            _printerTypeID = printerTypeId;
            _paperTypeID = paperTypeId;
            _paperName = origName;
            // This overload names no specific printer, so Guid.Empty is what reaches the paper
            // pool lookup.
            _printerID = Guid.Empty;

            InitInternal();
        }

        /// <summary>
        /// Initializes this dialog.
        /// </summary>
        /// <param name="printerTypeId">Id of the current printer type.</param>
        /// <param name="paperTypeId">Id of the current paper name.</param>
        /// <param name="printerID">Id of the current printer for which we're going to set the paper</param>
        /// <param name="origName">Name of the current paper name.</param>
        public void Init(Guid printerTypeId, Guid paperTypeId, Guid printerID, string origName)
        {
            _printerTypeID = printerTypeId;
            _paperTypeID = paperTypeId;
            _paperName = origName;
            _printerID = printerID;

            InitInternal();
        }
        #endregion

        #region IAdvancedMediaDialogController Member

        /// <summary>
        /// Before closing the dialog we should stop media configuration from the printer device a close the dialog
        /// </summary>
        public void Close()
        {
            // This pairs with BeginMediaConfiguration in InitInternal. It needs a prior Init call,
            // because _printerPaper stays null until then.
            _printerPaper.EndMediaConfiguration();
        }

        /// <summary>
        /// Reset the paper settings by calling the backend reset function.
        /// </summary>
        public void ResetAdvancedPaperSettings()
        {
            _printerPaper.Reset();
        }

        /// <summary>
        ///  Save the advanced paper settings by calling the backend save function and perform the needed
        ///  actions\checkes if the printer is attached to a spooler.
        /// </summary>
        /// <returns>The status code if an error has occurred</returns>
        public MediaMgtResult SaveAdvancedMediaSettings()
        {
            MediaMgtResult status = MediaMgtResult.Success;

            //1. Save the paper settings
            _printerPaper.Save();

            // The pool lookup takes an array, so the single type id is wrapped.
            Guid[] printerTypesIds = { _printerTypeID };

            PrinterBase[] printersToBeRefreshed = Pools.PrinterPool.GetAllPrinters(printerTypesIds);
            if (printersToBeRefreshed == null)
            {
                // The settings are already saved at this point, so finding no printers still
                // returns Success.
                return status;
            }

            foreach (PrinterBase pInstance in printersToBeRefreshed)
            {
                //1. Check if the current printer supports advanced paper settings.
                if (!pInstance.Model.IsAdvancedPaperSupported())
                {
                    continue;
                }

                //2. Check if the printer is connected to a spooler.
                // This is set afresh for each printer, before the type and media interface checks.
                bool usingSpooler = pInstance.CurrentConnection is PrinterSpoolerConnection;

                IPrinterMediaMgt mediaMgt = pInstance as IPrinterMediaMgt;

                // The pool was queried by printer type, but the model's type is checked again
                // before any post actions run.
                if (mediaMgt == null || pInstance.Model.PrinterTypeID != _printerTypeID)
                {
                    continue;
                }

                //3. Perform the post actions on the printer, telling it whether a spooler is used
                status = mediaMgt.PerformPostAdvancedPaperActions(_paperTypeID, usingSpooler);
                // SpoolerFormatSwitch counts as a non-failure and the loop carries on. Any other
                // result stops the loop. The method returns the last printer's result.
                if (status != MediaMgtResult.Success && status != MediaMgtResult.SpoolerFormatSwitch)
                {
                    break;
                }
            }

            return status;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Generic initialization
        /// </summary>
        private void InitInternal()
        {
            _printerTypeName = Pools.PrinterTypePool.GetPrinterTypeName(_printerTypeID);

            _printerPaper = Pools.PrinterPaperPool.GetPrinterInstancePaper(_paperTypeID, _printerTypeID, _printerID);
            // This must come after the paper instance is fetched. Close ends the configuration
            // started here.
            _printerPaper.BeginMediaConfiguration(); //initialize the printer for media setup
        }

        #endregion
    }
}
