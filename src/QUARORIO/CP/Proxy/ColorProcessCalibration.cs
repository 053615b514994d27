using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BasicTools.Logging;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Proxy
{
    /// <summary>
    /// The ColorProcessCalibration is the part of the ColorProcess that contains all values for the calibration, used for both Saving and the compare classes.
    /// </summary>
    [Serializable]
    [Log("Calibration")]
    public class ColorProcessCalibration : SyncItemBase, IColorProcessCalibration
    {
        /// <summary>
        /// default printer type if it is not a custom calibration
        /// </summary>
        protected Guid _printerTypeID = Guid.Empty;

        /// <summary>
        /// default paper type if it is not a custom calibration
        /// </summary>
        protected Guid _paperTypeID = Guid.Empty;

        /// <summary>
        /// in case of default calibVar, ID of default CaliContainer
        /// </summary>
        protected Guid _caliContainerID = Guid.Empty;

        /// <summary>
        /// in case of default calibVar, ID of default CalibVar
        /// </summary>
        protected Guid _caliContainerBindingID = Guid.Empty;

        /// <summary>
        /// printer target adjustment
        /// Overwrite the settings set in the printerType
        /// </summary>
        protected string _hardware = string.Empty;

        /// <summary>
        /// printer ink setting adjustment
        /// Overwrite the settings set in the printerType
        /// </summary>
        protected string _settings = string.Empty;

        /// <summary>
        /// paper and/ or printer calibration as string in QUARORIO format
        /// </summary>
        protected string _calibration = string.Empty;

        /// <summary>
        /// profile the printer creats in combination with the calibration
        /// </summary>
        protected string _printerICC = string.Empty;

        /// <summary>
        /// printer job settings
        /// </summary>
        protected string _printerAdvanced = string.Empty;

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorProcessCalibration()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ColorProcessCalibration(IColorProcessCalibration source)
        {
            // The binding ID goes straight to the field. The other members go through setters that
            // only assign on change, so the order of these copies does not matter.
            CaliContainerID = source.CaliContainerID;
            PrinterTypeID = source.PrinterTypeID;
            PaperTypeID = source.PaperTypeID;
            Hardware = source.Hardware;
            Settings = source.Settings;
            PrinterAdvanced = source.PrinterAdvanced;
            Calibration = source.Calibration;
            PrinterICC = source.PrinterICC;
            _caliContainerBindingID = source.CaliContainerBindingID;
        }

        /// <summary>
        /// resets the printer ICC from the current binding and the calibration string for the given printer
        /// </summary>
        /// <param name="caliContainerPool"></param>
        /// <param name="printerPool"></param>
        /// <param name="printerId"></param>
        public void ResetCaliFileAndPrinterICC(ICaliContainerPool caliContainerPool, IPrinterPool printerPool, Guid printerId)
        {
            // The printer ICC is replaced only when the binding is found. The calibration below is
            // always replaced, either by the printer's value or by an empty string.
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "ResetCaliFileAndPrinterICC");

            //use CC binding for printer ICC
            CaliContainer.Binding bi = caliContainerPool.GetCaliContainerBinding(_caliContainerBindingID);
            if (bi != null)
            {
                _printerICC = bi.ParentCaliContainer.PrinterICC;
            }
                    
            //set new calibration for printer
            PrinterCali printerCali;
            // bi may be null here and is passed on as is. Whatever the pool returns for that case
            // decides the calibration.
            if (printerPool.GetPrinterCalibration(printerId, bi, out printerCali))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Verbose, "Set Calibration: " + printerCali.Calibration);
                _calibration = printerCali.Calibration;
            }
            else
            {
                GenericTrace.StaticTrace(this, TraceLevels.Verbose, "Set Calibration: empty");
                _calibration = string.Empty;
            }
        }

        /// <summary>
        /// sets the calibration equal to the source
        /// </summary>
        /// <param name="source"></param>
        public void SetCalibration(IColorProcessCalibration source)
        {
            CaliContainerID = source.CaliContainerID;
            PrinterTypeID = source.PrinterTypeID;
            PaperTypeID = source.PaperTypeID;
            Hardware = source.Hardware;
            Settings = source.Settings;
            PrinterAdvanced = source.PrinterAdvanced;
            Calibration = source.Calibration;
            PrinterICC = source.PrinterICC;
            _caliContainerBindingID = source.CaliContainerBindingID;
        }


        /// <summary>
        /// checks if the current selection is valid set the default selection
        /// </summary>
        /// <param name="printerPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="paperType"></param>
        /// <param name="printerID"></param>
        public IQuarorioResult SetDefaultCalibrationSystemNotDeactivated(IPrinterPool printerPool, ICaliContainerPool caliContainerPool, Guid paperType, Guid printerID)
        {
            // Printer type of the given printer, used to pick the binding in both branches below.
            Guid pTypeID = printerPool.GetPrinterTypeID(printerID);

            CaliContainer.Binding bind = null;
            //simple case when no paper type is selected return the first default binding
            if (paperType == Guid.Empty)
            {
                // Without a paper type, an Activated container is preferred over one that is
                // merely not Deactivated, and the first in pool order wins. The stored container
                // and binding IDs are ignored in this branch.
                CaliContainer defCali = null;
                List<CaliContainer> allCaliConts = caliContainerPool.Get();
                if (allCaliConts.Exists(c => c.ActivationStatus == ActivationStatus.Activated))
                {
                    defCali = allCaliConts.Find(c => c.ActivationStatus == ActivationStatus.Activated);
                }
                if (defCali == null)
                {
                    if (allCaliConts.Exists(c => c.ActivationStatus != ActivationStatus.Deactivated))
                    {
                        defCali = allCaliConts.Find(c => c.ActivationStatus != ActivationStatus.Deactivated);
                    }
                }
                if (defCali != null)
                {
                    // May yield null, which falls through to the error below.
                    bind = defCali.GetDefaultBindingNG(pTypeID);
                }
            }
            else
            {
                //advanced mode try custom cali container first
                if (_caliContainerID != Guid.Empty && _caliContainerBindingID != Guid.Empty)
                {
                    CaliContainer currentCali = caliContainerPool.Get(_caliContainerID);
                    if ( currentCali != null && currentCali.ActivationStatus != ActivationStatus.Deactivated)
                    {
                        bind = currentCali.GetDefaultBindingNG(_caliContainerBindingID, pTypeID, paperType);
                    }
                }

                //no binding found try other available containers
                if (bind == null)
                {
                    List<CaliContainer> allCaliConts = caliContainerPool.Get();
                    allCaliConts = allCaliConts.FindAll(c => c.ActivationStatus != ActivationStatus.Deactivated);
                    // Remaining containers must support both the paper type and the printer type.
                    // The first match in pool order supplies the binding.
                    allCaliConts = allCaliConts.FindAll(c => c.ContainsPaperType(paperType) && c.ContainsPrinterType(pTypeID));
                    if (allCaliConts.Count > 0)
                    {
                        bind = allCaliConts[0].GetDefaultBindingNG(pTypeID, paperType);
                    }
                }
            }

            //no default found should not happen
            if (bind == null)
            {

                GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetDefaultCalibrationSystem: no default binding");
                // Returns before any member is written, so the previous selection stays intact.
                return QuarorioResultFactory.GetCustomError("No calibration containers binding found");
            }

            //assigned data to user settings
            _paperTypeID = bind.PaperType;
            _printerTypeID = bind.PrinterType;
            _hardware = bind.Hardware;
            _settings = bind.Settings;
            _caliContainerBindingID = bind.ID;
            _caliContainerID = bind.ParentCaliContainer.ID;

            PrinterCali printerCali;
            // A failed lookup is only traced and printerCali goes on as the pool left it. A null
            // value makes SetCalibrationBinding clear calibration and ICC and return a warning.
            if (!printerPool.GetPrinterCalibration(printerID, bind, out printerCali))
            {
                GenericTrace.StaticTrace(this, TraceLevels.Warning,
                    "SetDefaultCalibrationSystem: Get Printer Calibration failed");
            }

            return SetCalibrationBinding(bind, printerCali);
        }

        /// <summary>
        /// sets printer type, job settings, hardware and settings from the printer type defaults for the given paper type
        /// </summary>
        /// <param name="pools"></param>
        /// <param name="printerID"></param>
        /// <param name="paperType"></param>
        /// <returns></returns>
        public IQuarorioResult SetPrinterCalibrationSystem(ICPSystemPools pools, Guid printerID, Guid paperType)
        {
            // Only printer type, job settings, hardware and settings change. The CaliContainer
            // IDs, PaperTypeID and Calibration keep their values.
            PrinterBase printer = pools.PrinterPool.GetPrinter(printerID);
            PrinterTypeID = printer.PrinterTypeID;
            PrinterAdvanced = printer.GetJobSettingsXml();

            PrinterCalisetBinding defaults = pools.PrinterTypePool.CreatePrinterCalisetBindingFromType(printer.PrinterTypeID);
            // defaults is local, so the paper type takes effect only through the XML read below.
            // Keep this before GetHardwareXml and GetSettingsXml.
            defaults.Parts.Media.PaperType = paperType;

            Hardware = defaults.GetHardwareXml();
            Settings = defaults.GetSettingsXml();
            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// sets the values of the given custom printer calibration and clears the CaliContainer IDs
        /// </summary>
        /// <param name="printerPool"></param>
        /// <param name="printerCali"></param>
        /// <returns></returns>
        public IQuarorioResult SetCustomCalibrationSystem(IPrinterPool printerPool, PrinterCali printerCali)
        {
            Guid pTypeID = printerPool.GetPrinterTypeID(printerCali.Printer);

            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetCustomCalibrationSystem: Set calibration process: " + printerCali.ID.ToString());
            
            // Clearing both IDs makes IsCustom true. Calibration, PrinterICC and PrinterAdvanced
            // are left untouched.
            CaliContainerBindingID = Guid.Empty;
            CaliContainerID = Guid.Empty;
            PaperTypeID = printerCali.PaperType;
            PrinterTypeID = pTypeID;
            Hardware = printerCali.Hardware;
            Settings = printerCali.Settings;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// sets the first custom printer calibration of the printer, or the printer type defaults if there is none
        /// </summary>
        /// <param name="pools"></param>
        /// <param name="printerID"></param>
        /// <param name="paperType"></param>
        /// <returns></returns>
        public IQuarorioResult SetDefaultCustomCalibrationSystem(ICPSystemPools pools, Guid printerID, Guid paperType)
        {
            PrinterCaliColection printerCalis;
            IQuarorioResult res = pools.PrinterCalibrationPool.GetCustomPrinterCalisForPrinter(printerID, out printerCalis);
            // On failure the pool result is returned and no member has changed.
            if (!res.Succeeded)
            {
                GenericTrace.StaticTrace(this, res);
                return res;
            }

            // With no custom calibration the printer type defaults are used, but merged with the
            // current hardware and settings, unlike SetPrinterCalibrationSystem.
            if (printerCalis == null || printerCalis.Count == 0)
            {
                PrinterBase printer = pools.PrinterPool.GetPrinter(printerID);
                PrinterTypeID = printer.PrinterTypeID;
                PrinterAdvanced = printer.GetJobSettingsXml();

                PrinterCalisetBinding pcb = pools.PrinterTypePool.CreatePrinterCalisetBindingFromType(printer.PrinterTypeID);
                // Loads the current Hardware and Settings first, so the paper type assigned next
                // is the last write to the media part.
                pcb.SetXml(Hardware, Settings);
                pcb.Parts.Media.PaperType = paperType;

                Hardware = pcb.GetHardwareXml();
                Settings = pcb.GetSettingsXml();

                return QuarorioResultFactory.GetSuccess();
            }

            // The first calibration in collection order is used. Unlike
            // SetCustomCalibrationSystem, this path leaves the CaliContainer IDs and
            // PrinterAdvanced unchanged.
            PrinterCali cali = printerCalis[0];

            Guid pTypeID = pools.PrinterPool.GetPrinterTypeID(cali.Printer);

            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetCustomCalibrationSystem: Set calibration process: " + cali.ID.ToString());

            PaperTypeID = cali.PaperType;
            PrinterTypeID = pTypeID;
            Hardware = cali.Hardware;
            Settings = cali.Settings;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// sets printer and paper type and clears the CaliContainer IDs since this is a custom setting
        /// </summary>
        /// <param name="printerType"></param>
        /// <param name="paperType"></param>
        /// <param name="printerID"></param>
        /// <returns></returns>
        public IQuarorioResult SetCustomCalibration(Guid printerType, Guid paperType, Guid printerID)
        {
            // Only the type IDs and the CaliContainer IDs change. With the IDs cleared IsCustom
            // becomes true, while hardware, settings and calibration stay as they were.
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetCustomCalibration");
            _paperTypeID = paperType;
            _printerTypeID = printerType;

            _caliContainerID = Guid.Empty;
            _caliContainerBindingID = Guid.Empty;

            return QuarorioResultFactory.GetSuccess();
        }

        /// <summary>
        /// checks if the current selection is valid set the default selection
        /// </summary>
        /// <param name="pools"></param>
        /// <param name="caliContainer"></param>
        /// <param name="printerType"></param>
        /// <param name="paperType"></param>
        /// <param name="printerID"></param>
        public IQuarorioResult SetDefaultCalibrationCaliContainerSystemNotDeactivated(ICPSystemPools pools, CaliContainer caliContainer, Guid printerType, Guid paperType,
            Guid printerID)
        {
            // A null container means a custom selection.
            if (caliContainer == null)
            {
                return SetCustomCalibration(printerType, paperType, printerID);
            }

            // The requested types are stored before the lookup. On the error below they stay set
            // while the CaliContainer IDs keep their old values.
            _paperTypeID = paperType;
            _printerTypeID = printerType;

            CaliContainer.Binding bind = pools.CaliContainers.GetDefaultCaliContainerBindingNotDeactivated(caliContainer, printerType, paperType);
            if (bind == null)
            {
                GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetDefaultCalibrationCaliContainerSystem: no default binding");
                return QuarorioResultFactory.GetCustomError("SetDefaultCalibrationCaliContainerSystem: no default binding");
            }

            // The binding ID is written by SetCalibrationBinding below, not here.
            _caliContainerID = bind.ParentCaliContainer.ID;

            _paperTypeID = bind.PaperType;
            _printerTypeID = bind.PrinterType;
            _hardware = bind.Hardware;
            _settings = bind.Settings;

            PrinterCali printerCali;
            // The result is ignored. If printerCali comes back null, SetCalibrationBinding returns
            // a warning with empty calibration and ICC.
            pools.PrinterPool.GetPrinterCalibration( printerID, bind, out printerCali);
            return SetCalibrationBinding(bind, printerCali);
        }

        /// <summary>
        /// set the ID's and calibration data
        /// </summary>
        /// <param name="binding"></param>
        /// <param name="printerCali"></param>
        public IQuarorioResult SetCalibrationBinding(CaliContainer.Binding binding, PrinterCali printerCali)
        {
            //we have no calibration, set user ids to binding and empty calibration and printerICC, for old flow this means invalid
            if (printerCali == null)
            {
                _calibration = string.Empty;
                _printerICC = string.Empty;
                if (binding != null)
                {
                    _caliContainerBindingID = binding.ID;

                    _paperTypeID = binding.PaperType;
                    _printerTypeID = binding.PrinterType;
                    _hardware = binding.Hardware;
                    _settings = binding.Settings;

                    // Types, hardware and settings are already copied here and only the binding ID
                    // is reset. _caliContainerID keeps its previous value, so a container can
                    // remain named with no binding (HasBindingUpdate false).
                    if (binding.ParentCaliContainer == null)
                    {
                        _caliContainerBindingID = Guid.Empty;

                        GenericTrace.StaticTrace(this, TraceLevels.Error, "SetCalibrationBinding: CaliContainer is null");
                        return QuarorioResultFactory.GetCustomError("Empty Parent CaliContainer");
                    }
                    _caliContainerID = binding.ParentCaliContainer.ID;
                    _printerICC = binding.ParentCaliContainer.PrinterICC;
                }
                GenericTrace.StaticTrace(this, TraceLevels.Warning, "printerCali is null");
                return QuarorioResultFactory.GetCustomWarning("Empty Printer Cali");
            }
            // A null binding is an error. Both IDs, calibration and ICC are cleared, while types,
            // hardware and settings are kept. IsCustom becomes true.
            if (binding == null)
            {
                _caliContainerBindingID = Guid.Empty;
                _caliContainerID = Guid.Empty;
                _calibration = string.Empty;
                _printerICC = string.Empty;

                GenericTrace.StaticTrace(this, TraceLevels.Error, "binding is null");
                return QuarorioResultFactory.GetCustomError("binding is null");
            }
            // Only the binding ID is cleared on this path. Types, hardware, settings, calibration
            // and ICC keep their previous values.
            if (binding.ParentCaliContainer == null)
            {
                _caliContainerBindingID = Guid.Empty;
                GenericTrace.StaticTrace(this, TraceLevels.Error, "SetCalibrationBinding: CaliContainer is null");
                return QuarorioResultFactory.GetCustomError("Empty Parent CaliContainer");
            }

            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetCalibrationBinding: Set Calibration: " + printerCali.Calibration);

            //user ids are dependent
            _caliContainerBindingID = binding.ID;

            _paperTypeID = binding.PaperType;
            _printerTypeID = binding.PrinterType;
            _hardware = binding.Hardware;
            _settings = binding.Settings;

            _caliContainerID = binding.ParentCaliContainer.ID;
            _printerICC = binding.ParentCaliContainer.PrinterICC;

            // Written last, after all checks, so no error path above sets a new calibration text.
            _calibration = printerCali.Calibration;
            return QuarorioResultFactory.GetSuccess(); 
        }

        /// <summary>
        /// calls SetCalibrationBindingSystemSpec
        /// </summary>
        /// <param name="printerPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="caliContainerBindingID"></param>
        /// <param name="printerID"></param>
        public IQuarorioResult SetCalibrationBindingSystem(IPrinterPool printerPool, ICaliContainerPool caliContainerPool, Guid caliContainerBindingID, Guid printerID)
        {
            // Forwards unchanged; all logic is in SetCalibrationBindingSystemSpec.
            return SetCalibrationBindingSystemSpec(printerPool, caliContainerPool, caliContainerBindingID, printerID);
        }

        /// <summary>
        /// retrieves the necessary objects from the pools and calls SetCalibrationBinding
        /// </summary>
        /// <param name="printerPool"></param>
        /// <param name="caliContainerPool"></param>
        /// <param name="caliContainerBindingID"></param>
        /// <param name="printerID"></param>
        public IQuarorioResult SetCalibrationBindingSystemSpec(IPrinterPool printerPool, ICaliContainerPool caliContainerPool, Guid caliContainerBindingID, Guid printerID)
        {
            GenericTrace.StaticTrace(this, TraceLevels.Verbose, "SetCalibrationBindingSystem");

            CaliContainer.Binding binding = caliContainerPool.GetCaliContainerBinding(caliContainerBindingID);
            GenericTrace.StaticTraceIf(binding == null, TraceLevels.Error, "SetCalibrationBindingSystem: binding not found");

            //clear the Ids and the harware and settings
            if (binding == null)
            {
                // Hardware and settings are cleared only when a non-empty ID was not found, and an
                // empty ID keeps them. Both CaliContainer IDs are cleared either way.
                if (caliContainerBindingID != Guid.Empty)
                {
                    Settings = string.Empty;
                    Hardware = string.Empty;
                }

                CaliContainerID = Guid.Empty;
                CaliContainerBindingID = Guid.Empty;
            }

            //check if the current printer has the necessary calibration for this calibration binding
            PrinterCali printerCali;
            // A null binding is still passed on. If the pool reports success for it,
            // SetCalibrationBinding returns its null-binding error.
            if (!printerPool.GetPrinterCalibration(printerID, binding, out printerCali))
            {
                // On failure calibration and ICC are always cleared and an error is returned. If a
                // binding exists, the selection still moves to that binding.
                _calibration = string.Empty;
                _printerICC = string.Empty;
                //if we did not receive the calibration we reset the values depending on the real state of the binding
                if (binding != null)
                {
                    PrinterTypeID = binding.PrinterType;
                    PaperTypeID = binding.PaperType;
                    Settings = binding.Settings;
                    Hardware = binding.Hardware;
                    CaliContainerID = binding.ParentCaliContainer.ID;
                    CaliContainerBindingID = binding.ID;
                    PrinterICC = binding.ParentCaliContainer.PrinterICC;
                }
                GenericTrace.StaticTrace(this, TraceLevels.Warning, "Get Printer Calibration failed");
                return QuarorioResultFactory.GetCustomError("Get Printer Calibration failed");
            }

            return SetCalibrationBinding(binding, printerCali);
        }

        /// <summary>
        /// Guid of the Printer Type ( used for the list )
        /// </summary>
        public Guid PrinterTypeID
        {
            get { return _printerTypeID; }
            set
            {
                if (_printerTypeID != value)
                {
                    _printerTypeID = value;
                }
            }
        }

        /// <summary>
        /// Guid of the Paper Type ( used for the list )
        /// </summary>
        public Guid PaperTypeID
        {
            get { return _paperTypeID; }
            set
            {
                if (_paperTypeID != value)
                {
                    _paperTypeID = value;
                }
            }
        }

        /// <summary>
        /// Guid of the CaliContainer (empty if user selected own ) 
        /// </summary>
        public Guid CaliContainerID
        {
            get { return _caliContainerID; }
            set { _caliContainerID = value; }
        }

        /// <summary>
        /// Guid of the Binding from the CaliContainer (empty if user selected own) 
        /// </summary>
        public Guid CaliContainerBindingID
        {
            get { return _caliContainerBindingID; }
            set { _caliContainerBindingID = value; }
        }

        /// <summary>
        /// returns true if the CaliContainerID is Guid.Empty
        /// </summary>
        [XmlIgnore]
        public bool IsCustom
        {
            // Only the container ID is checked, so a set binding ID alone does not make the
            // selection non-custom.
            get { return _caliContainerID == Guid.Empty; }
        }

        /// <summary>
        /// returns false if a CaliContainerID is set but the BindingID is Guid.Empty
        /// </summary>
        [XmlIgnore]
        public bool HasBindingUpdate
        {
            get
            {
                // False only for a container without a binding. A custom selection with both IDs
                // empty returns true.
                if (_caliContainerBindingID == Guid.Empty && _caliContainerID != Guid.Empty)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// hardware is copied from the profiles settings so it should be possible to get the printer and paper type independen of the CaliContainer
        /// </summary>
        [XmlIgnore]
        public string Hardware
        {
            get { return _hardware; }
            set
            {
                if (_hardware != value)
                {
                    _hardware = value;
                }
            }
        }

        /// <summary>
        /// printer settings used for selecting the approbriate ink limits from the printer defaults
        /// </summary>
        [XmlIgnore]
        public string Settings
        {
            get { return _settings; }
            set
            {
                if (_settings != value)
                {
                    _settings = value;
                }
            }
        }

        /// <summary>
        /// Left out of XML here; the same text is serialized through ExtraSubXml.
        /// </summary>
        [XmlIgnore]
        public string PrinterAdvanced
        {
            get { return _printerAdvanced; }
            set
            {
                if (_printerAdvanced != value)
                {
                    _printerAdvanced = value;
                }
            }
        }

        /// <summary>
        /// Public read/write without XmlIgnore, so XmlSerializer writes it as a plain element under
        /// this name.
        /// </summary>
        public string Calibration
        {
            get { return _calibration; }
            set
            {
                // The trace is written only when the text actually changes.
                if (_calibration != value)
                {
                    GenericTrace.StaticTrace(this, TraceLevels.Verbose, "Set Calibration: " + value);
                    _calibration = value;
                }
            }
        }

        public string PrinterICC
        {
            get { return _printerICC; }
            set
            {
                if (_printerICC != value)
                {
                    _printerICC = value;
                }
            }
        }

        /// <summary>
        /// Hardware travels in XML through this wrapper. The setter writes the field directly, so
        /// deserializing bypasses the Hardware setter.
        /// </summary>
        [XmlElement("Hardware")]
        public SubXmlString HardwareSubXml
        {
            get
            {
                return new SubXmlString(_hardware);
            }
            set
            {
                _hardware = value.SubXml;
            }
        }

        [XmlElement("Settings")]
        public SubXmlString SettingsSubXml
        {
            get
            {
                return new SubXmlString(_settings);
            }
            set
            {
                _settings = value.SubXml;
            }
        }

        /// <summary>
        /// The element name "Extra" is what ties stored XML to PrinterAdvanced. Changing it means
        /// existing XML no longer fills this value.
        /// </summary>
        [XmlElement("Extra")]
        public SubXmlString ExtraSubXml
        {
            get
            {
                return new SubXmlString(_printerAdvanced);
            }
            set
            {
                _printerAdvanced = value.SubXml;
            }
        }
    }
}
