/*
 * Checks the strip settings held by a StripsCtrl and reports every problem it finds as a list of
 * warning descriptions. The constructor builds a fixed set of description objects once, then
 * subscribes to the control's ParamsChange event. Each params change, or an explicit Validate
 * call, rebuilds the list from scratch and raises MessagesChanged. The checks run in a fixed
 * order: name, measurement device, strip type, import files, proof control definition and
 * screenings. The same description instances are reused on every run, so a problem shows up again
 * as the same object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.Types;
using QUARORIO.Tools.XML;
using QUARORIO.Controls;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Shared;
using QUARORIO.CPTypes.Strip;
using XmlTool = QUARORIO.Tools.XML.XmlTool;

namespace QUARORIO.CP.Strip
{
    class StripsCtrlValidator
    {
        /// <summary>
        /// Compared case-insensitively with the extension of a single import file, so "a.TIF"
        /// passes but "a.tiff" does not, because its extension is ".tiff".
        /// </summary>
        const string TIF_FILE_EXTENSION = ".tif";
        /// <summary>
        /// The second extension accepted for a single import file, checked the same way as the TIF
        /// one.
        /// </summary>
        public const string QUARORIO_FILE_EXTENSION = ".quarorio";
        private const string FILENAME_EXTENSION_FORMAT = "{0}{1}";
        /// <summary>
        /// Character class of the characters Windows forbids in file names; a match anywhere in the
        /// trimmed name is enough, so "Strip:A" is flagged.
        /// </summary>
        private const string FORBIDDEN_CHARACTERS_REGEX = @"[<>:""/\\|?*]+";
        private const string SEVENTY_ONE_STR = "71";

        private readonly StripsCtrl _stripsCtrl;

        /// <summary>
        /// Set only in the constructor; while it is false, every validation run adds the screen-set
        /// warning.
        /// </summary>
        private bool _screensAreDefined;

        public StripsCtrlValidator(StripsCtrl stripsCtrl, bool screensAreDefined)
        {
            if (stripsCtrl == null)
            {
                throw new ArgumentNullException("stripsCtrl");
            }

            // The descriptions must exist before the ParamsChange subscription below, because
            // UpdateWarningDisplay does nothing while they are null.
            CreateWarnings();
          
            _stripsCtrl = stripsCtrl;
            _screensAreDefined = screensAreDefined;
            // From here on, any params change re-validates synchronously on the thread that raised
            // the event.
            _stripsCtrl.ParamsChange += _stripsCtrl_ParamsChange;
        }


        public IWarningDescription NoImportWarning
        {
            get { return _noImportWarning; }
        }

        public IWarningDescription SameNameWarning
        {
            get { return _sameNameWarning; }
        }

        /// <summary>
        /// Same work as a params change; lets callers get an initial list before anything has
        /// changed.
        /// </summary>
        public void Validate()
        {
            UpdateWarningDisplay();
        }

        /// <summary>
        /// A new list is built on each call, so a problem that has been fixed is gone from the next
        /// published list, not merely hidden. The null guard passes once the constructor has run
        /// CreateWarnings.
        /// </summary>
        private void UpdateWarningDisplay()
        {
            if (_noImportWarning != null && _noStripNameWarning != null)
            {
                var theMessages = new List<IWarningDescription>();

                // A name made only of whitespace counts as empty. Because of the else-if, the
                // forbidden-character and duplicate checks are skipped in edit mode and when the
                // name is empty.
                if (String.IsNullOrEmpty(_stripsCtrl.StripName.Trim()))
                {
                    theMessages.Add(_noStripNameWarning);
                }
                else if(!_stripsCtrl.ParamsStrip.IsEditMode)
                {
                    Regex regex = new Regex(FORBIDDEN_CHARACTERS_REGEX);

                    if (regex.IsMatch(_stripsCtrl.StripName.Trim()))
                    {
                        theMessages.Add(_stripNameContainsForbiddenCharactersWarning);
                    }

                    // Both the forbidden-character and the duplicate warning can be added for the
                    // same name.
                    var strips = _stripsCtrl.StripPool.GetStrips();
                    foreach (var strip in strips)
                    {
                        // Names match case-insensitively against the trimmed input, but a match
                        // only counts when the measurement device is also the same. For example,
                        // "Proof" against an existing "proof" on another device gives no warning.
                        if (strip.name.Equals(_stripsCtrl.StripName.Trim(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            Guid deviceID = _stripsCtrl.ParamsStrip.MeasurementDeviceID;
                            // An existing strip whose description has no readable device ID yields
                            // Guid.Empty, so it only clashes when the current device ID is also
                            // Guid.Empty.
                            Guid existingDeviceID = GetDeviceID(strip.description);

                            if (deviceID == existingDeviceID)
                            {
                                theMessages.Add(_stripNameExistsWarning);
                                // Stops after the first clash, so the warning is added at most
                                // once.
                                break;
                            }
                        }
                    }
                }

                // Covers both null and an empty selection string.
                if (String.IsNullOrEmpty(_stripsCtrl.MeasurementDevices))
                {
                    theMessages.Add(_noMeasurementDeviceWarning);
                }
               
                if (String.IsNullOrEmpty(_stripsCtrl.StripType))
                {
                    theMessages.Add(_noStripTypeWarning);
                }

                // At most one import warning is added, tested in this order: no files, files not
                // found, one file of the wrong extension, several files that
                // StripDefinitions.IsOneBitStrip rejects.
                if (_stripsCtrl.ImportStripFiles.Length == 0)
                {
                    theMessages.Add(_noImportStripImageWarning);
                }
                else
                {
                    if (!_stripsCtrl.ImportStripExists)
                    {
                        theMessages.Add(_noImportStripImegeWrongPathWarning);
                    }
                    else if (_stripsCtrl.ImportStripFiles.Length == 1 &&
                             (!String.Equals(Path.GetExtension(_stripsCtrl.ImportStripFiles[0].Trim()), TIF_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase) && !String.Equals(Path.GetExtension(_stripsCtrl.ImportStripFiles[0].Trim()), QUARORIO_FILE_EXTENSION, StringComparison.OrdinalIgnoreCase)))
                    {
                        // Only reached when the files exist and exactly one was given; multiple
                        // files are judged by the one-bit test instead.
                        theMessages.Add(_noImportStripImageWrongTypeWarning);
                    }
                    else if (_stripsCtrl.ImportStripFiles.Length > 1 && !StripDefinitions.IsOneBitStrip(_stripsCtrl.ImportStripFiles))
                    {
                        theMessages.Add(_noImportStripImageWrongOneBitWarning);
                    }
                }

                // A missing definition is only of type Warning, while a definition that doesn't
                // exist or doesn't load is an Error.
                if (String.IsNullOrEmpty(_stripsCtrl.ProofControlDefinitionFile))
                {
                    theMessages.Add(_noProofControlDefinitionFileWarning);
                }
                else
                {
                    if (!_stripsCtrl.ProofControlDefinitionFileExists)
                    {
                        theMessages.Add(_proofControlDefinitionFileNotExistWarning);
                    }
                    else
                    {
                        StripProofControlWrapper stripProofControlWrapper = new StripProofControlWrapper();
                        string errorMessage;
                        // The loaded content comes from
                        // ParamsStrip.ImportParams.ProofControlDefinition rather than from the
                        // path string tested above. Only the boolean result is used, and
                        // errorMessage is discarded.
                        if (!stripProofControlWrapper.LoadWedge(_stripsCtrl.ParamsStrip.ImportParams.ProofControlDefinition, out errorMessage))
                        {
                            theMessages.Add(_proofControlDefinitionFileNotValidWarning);
                        }
                    } 
                }

                // The screening collection is read while holding the control's ParamsLock. The
                // screen-set flag check sits inside the same block.
                lock (_stripsCtrl.ParamsLock)
                {
                    if (!_screensAreDefined)
                    {
                        theMessages.Add(_screenSetNotDefinedWarning);
                    }

                    // A null Screenings collection skips the CMYK check entirely. A non-null empty
                    // one fails it and adds the warning.
                    if (_stripsCtrl.ParamsStrip.Screenings != null)
                    {
                        // Needs at least one screening for each of the four channels; extra or
                        // repeated channels do not matter.
                        if (!_stripsCtrl.ParamsStrip.Screenings.Any(x => x.ChannelType == ChannelType.Magenta) ||
                            !_stripsCtrl.ParamsStrip.Screenings.Any(x => x.ChannelType == ChannelType.Yellow) ||
                            !_stripsCtrl.ParamsStrip.Screenings.Any(x => x.ChannelType == ChannelType.Black) ||
                            !_stripsCtrl.ParamsStrip.Screenings.Any(x => x.ChannelType == ChannelType.Cyan))
                        {
                            theMessages.Add(_stripTiffFilesMissingWarning);
                        }
                    }
                }
                
                // Raised even when the list is empty, so subscribers can clear a previous display.
                // It is called after the lock is released.
                OnMessagesChanged(theMessages);
            }
        }
        
        /// <summary>
        /// Reads the device ID that a stored strip keeps in its description XML; input that is
        /// null, empty or cannot be parsed gives Guid.Empty.
        /// </summary>
        private Guid GetDeviceID(string paramsStrip)
        {
            Guid deviceID = Guid.Empty;
            if (!String.IsNullOrEmpty(paramsStrip))
            {
                try
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    xmlDocument.LoadXml(paramsStrip);

                    XmlElement xmlRootElement = xmlDocument.DocumentElement;
                    // The path is read relative to the document root, so the root must hold a
                    // Params child that holds a MeasurementDeviceID element.
                    string deviceIDString = XmlTool.ReadXmlNode(xmlRootElement, "Params/MeasurementDeviceID");

                    // Any failure from parsing, reading or GUID conversion falls into the empty
                    // catch, leaving deviceID at Guid.Empty.
                    deviceID = XmlConvert.ToGuid(deviceIDString);                    
                }
                catch { }
            }

            return deviceID;
        }

        /// <summary>
        /// Created once in CreateWarnings and added by reference to each published list.
        /// </summary>
        private IWarningDescription _noStripNameWarning;
        private IWarningDescription _stripNameExistsWarning;
        private IWarningDescription _noImportStripImageWarning;
        private IWarningDescription _noImportStripImageWrongTypeWarning;
        private IWarningDescription _noImportStripImageWrongOneBitWarning;
        private IWarningDescription _noImportStripImegeWrongPathWarning; 
        private IWarningDescription _noMeasurementDeviceWarning;
        private IWarningDescription _noStripTypeWarning;
        private IWarningDescription _noImportWarning;
        private IWarningDescription _sameNameWarning;
        private IWarningDescription _noProofControlDefinitionFileWarning;
        private IWarningDescription _proofControlDefinitionFileNotExistWarning;
        private IWarningDescription _proofControlDefinitionFileNotValidWarning;
        private IWarningDescription _stripNameContainsForbiddenCharactersWarning;
        private IWarningDescription _stripTiffFilesMissingWarning;
        private IWarningDescription _screenSetNotDefinedWarning;

        /// <summary>
        /// Each description uses the same localized string for Description and TooltipText. All are
        /// of type Error except the missing proof-control-definition and undefined screen-set ones,
        /// which are of type Warning.
        /// </summary>
        private void CreateWarnings()
        {
            _noStripNameWarning = new QuarorioWarningDescription();
            _noStripNameWarning.Description = Resources.Dialogs_Strip_Import_NoNameTip;
            _noStripNameWarning.TooltipText = Resources.Dialogs_Strip_Import_NoNameTip;
            _noStripNameWarning.Type = WarningType.Error;

      
            _stripNameExistsWarning = new QuarorioWarningDescription();
            _stripNameExistsWarning.Description = Resources.Dialogs_Strip_Import_SameNameTip;
            _stripNameExistsWarning.TooltipText = Resources.Dialogs_Strip_Import_SameNameTip;
            _stripNameExistsWarning.Type = WarningType.Error;

            _noImportStripImageWarning = new QuarorioWarningDescription();
            _noImportStripImageWarning.Description = Resources.Dialogs_Strip_NoImportStripImageTip;
            _noImportStripImageWarning.TooltipText = Resources.Dialogs_Strip_NoImportStripImageTip;
            _noImportStripImageWarning.Type = WarningType.Error;

            _noImportStripImageWrongTypeWarning = new QuarorioWarningDescription();
            _noImportStripImageWrongTypeWarning.Description = Resources.Dialogs_Strip_NoImportStripImageWrongTypeTip;
            _noImportStripImageWrongTypeWarning.TooltipText = Resources.Dialogs_Strip_NoImportStripImageWrongTypeTip;
            _noImportStripImageWrongTypeWarning.Type = WarningType.Error;

            _noImportStripImageWrongOneBitWarning = new QuarorioWarningDescription();
            _noImportStripImageWrongOneBitWarning.Description = Resources.Dialogs_Strip_NoImportStripImageWrongOneBitTip;
            _noImportStripImageWrongOneBitWarning.TooltipText = Resources.Dialogs_Strip_NoImportStripImageWrongOneBitTip;
            _noImportStripImageWrongOneBitWarning.Type = WarningType.Error;

            _noImportStripImegeWrongPathWarning = new QuarorioWarningDescription();
            _noImportStripImegeWrongPathWarning.Description = Resources.Dialogs_Workflow_NoImportStripImegeWrongPath;
            _noImportStripImegeWrongPathWarning.TooltipText = Resources.Dialogs_Workflow_NoImportStripImegeWrongPath;
            _noImportStripImegeWrongPathWarning.Type = WarningType.Error;

            _noMeasurementDeviceWarning = new QuarorioWarningDescription();
            _noMeasurementDeviceWarning.Description = Resources.Dialogs_Strip_NoMeasurementDeviceTip;
            _noMeasurementDeviceWarning.TooltipText = Resources.Dialogs_Strip_NoMeasurementDeviceTip;
            _noMeasurementDeviceWarning.Type = WarningType.Error;

            _noStripTypeWarning = new QuarorioWarningDescription();
            _noStripTypeWarning.Description = Resources.Dialogs_Strip_NoStripTypeTip;
            _noStripTypeWarning.TooltipText = Resources.Dialogs_Strip_NoStripTypeTip;
            _noStripTypeWarning.Type = WarningType.Error;

            _noImportWarning = new QuarorioWarningDescription();
            _noImportWarning.Description = Resources.Dialogs_Strip_NoImportTip;
            _noImportWarning.TooltipText = Resources.Dialogs_Strip_NoImportTip;
            _noImportWarning.Type = WarningType.Error;

            _sameNameWarning = new QuarorioWarningDescription();
            _sameNameWarning.Description = Resources.Dialogs_Strip_SameNameTip;
            _sameNameWarning.TooltipText = Resources.Dialogs_Strip_SameNameTip;
            _sameNameWarning.Type = WarningType.Error;

            _noProofControlDefinitionFileWarning = new QuarorioWarningDescription();
            _noProofControlDefinitionFileWarning.Description = Resources.Dialogs_Strip_Import_NoDefinitionFile_ErrorMessage;
            _noProofControlDefinitionFileWarning.TooltipText = Resources.Dialogs_Strip_Import_NoDefinitionFile_ErrorMessage;
            _noProofControlDefinitionFileWarning.Type = WarningType.Warning;

            _proofControlDefinitionFileNotExistWarning = new QuarorioWarningDescription();
            _proofControlDefinitionFileNotExistWarning.Description = Resources.Dialogs_Strip_Import_DefinitionFileNotExist_ErrorMessage;
            _proofControlDefinitionFileNotExistWarning.TooltipText = Resources.Dialogs_Strip_Import_DefinitionFileNotExist_ErrorMessage; ;
            _proofControlDefinitionFileNotExistWarning.Type = WarningType.Error;

            _proofControlDefinitionFileNotValidWarning = new QuarorioWarningDescription();
            _proofControlDefinitionFileNotValidWarning.Description = Resources.Dialogs_Strip_Import_DefinitionFileNotValid_ErrorMessage;
            _proofControlDefinitionFileNotValidWarning.TooltipText = Resources.Dialogs_Strip_Import_DefinitionFileNotValid_ErrorMessage; ;
            _proofControlDefinitionFileNotValidWarning.Type = WarningType.Error;

            _stripNameContainsForbiddenCharactersWarning = new QuarorioWarningDescription();
            _stripNameContainsForbiddenCharactersWarning.Description = Resources.Dialogs_Strip_StripNameContainsForbiddenCharacters_ErrorMessage;
            _stripNameContainsForbiddenCharactersWarning.TooltipText = Resources.Dialogs_Strip_StripNameContainsForbiddenCharacters_ErrorMessage;
            _stripNameContainsForbiddenCharactersWarning.Type = WarningType.Error;

            _stripTiffFilesMissingWarning = new QuarorioWarningDescription();
            _stripTiffFilesMissingWarning.Description = Resources.Dialogs_Strip_CMYKChannelTifsMissing_ErrorMessage;
            _stripTiffFilesMissingWarning.TooltipText = Resources.Dialogs_Strip_CMYKChannelTifsMissing_ErrorMessage;
            _stripTiffFilesMissingWarning.Type = WarningType.Error;

            _screenSetNotDefinedWarning = new QuarorioWarningDescription();
            _screenSetNotDefinedWarning.Description = Resources.WrnMsg_NoScreeningParametersDefined;
            _screenSetNotDefinedWarning.TooltipText = Resources.WrnMsg_NoScreeningParametersDefined; 
            _screenSetNotDefinedWarning.Type = WarningType.Warning;
        }

        /// <summary>
        /// Receives the complete current list of problems, not the changes since the last call.
        /// </summary>
        public delegate void MessagesChangedDelegate(IList<IWarningDescription> theMessages);

        public event MessagesChangedDelegate MessagesChanged;

        /// <summary>
        /// Does nothing when no handler is attached; the list is passed on as built, without
        /// copying.
        /// </summary>
        private void OnMessagesChanged(IList<IWarningDescription> updatedDescriptionsList)
        {
            if (MessagesChanged != null)
            {
                MessagesChanged(updatedDescriptionsList);
            }
        }

        /// <summary>
        /// Sender and arguments are ignored; any params change triggers a full re-check.
        /// </summary>
        private void _stripsCtrl_ParamsChange(object sender, EventArgs e)
        {
            UpdateWarningDisplay();
        }
    }
}
