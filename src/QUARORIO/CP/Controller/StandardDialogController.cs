/*
 * Drives a dialog for creating or editing a standard and one of its details. The constructor sets
 * up the standard access, and Init must run next: it picks a plain or OC detail wrapper, builds
 * the MX, ICC and MXN profile property objects from the detail, and, when an imported standard and
 * detail were given, builds a parallel set of imported objects. The profile properties let the
 * dialog edit these objects, recompute their color spaces and checksums, and raise ParamsChanged
 * on each change. SaveStandard writes everything back to the standard pool but does nothing for
 * imported standards or read-only details. Other members handle proof control templates, duplicate
 * checks, workflow lookups and OC database events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using BasicTools;
using BasicTools.Logging;
using CPTools.Controller;
using QUARORIO.CP.Wizard;
using QUARORIO.CP.Dialogs;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.Standard;
using QUARORIO.CP.CaliContainers.Interfaces;
using QUARORIO.CP.Dialogs.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.ProductInfo;
using QUARORIO.CPTypes.Strip;
using QUARORIO.Util.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Types;

namespace QUARORIO.CP.Controller
{
    /// <summary>
    /// One instance serves the standard, OC standard and import dialog interfaces, so all of them
    /// share the fields below and must follow the same Init-then-use order.
    /// </summary>
    [LogAttribute("Standard")]
    public class StandardDialogController : DialogController, IStandardDialogController, IOCStandardDialogController, IImportStandardDialogController, IDisposable
    {
        #region Members

        /// <summary>
        /// Created in both constructors from the system pools, so it is set from construction on;
        /// it wraps the standard being edited.
        /// </summary>
        private StandardControllerAccess _standard;
        /// <summary>
        /// Null until Init runs; it then holds either a plain detail wrapper or the OC subclass,
        /// and IsOCDetail tells which by testing the runtime type.
        /// </summary>
        private StandardDetailControllerAccess _standardDetail;
        /// <summary>
        /// Set only by Init for a non-OC detail when the standard is not null; otherwise it stays
        /// null and the getters below return an empty string.
        /// </summary>
        private CPTypes.ColorProcessing.IccProperties _iccProperties;
        /// <summary>
        /// Built only when both an imported standard and an imported detail are present and that
        /// detail has no MXN text.
        /// </summary>
        private CPTypes.ColorProcessing.IccProperties _importedIccProperties;
        private CPTypes.ColorProcessing.MxProperties _mxProperties;
        private CPTypes.ColorProcessing.MxProperties _importedMxProperties;
        private CPTypes.ColorProcessing.MxnProperties _mxnProperties;
        private CPTypes.ColorProcessing.MxnProperties _importedMxnProperties;
        /// <summary>
        /// XML returned by the measured strips controller for the default control strip;
        /// CreateProofControlStandard and GetStandardXmlFileName read it.
        /// </summary>
        private string _proofControlStandardTemplate;
        /// <summary>
        /// Filled only for an imported OC detail, meaning one whose MXN text is not empty.
        /// </summary>
        private MxnStandardPropertiesModel _importedMxnStandardModel;
        /// <summary>
        /// Created lazily on the first read of CaliContainersFilter and reused after that.
        /// </summary>
        private CaliContainerFilter _filter;
        /// <summary>
        /// Starts as MxProfile; Init and SetProfileType overwrite it.
        /// </summary>
        private ProfileType _typeOfProfile = ProfileType.MxProfile;
        private ProfileType _importedTypeOfProfile = ProfileType.MxProfile;
        /// <summary>
        /// Null means the license has not been queried yet; after the first read the result is
        /// cached for the life of the controller.
        /// </summary>
        private bool? _dotProofAvailable;
        private bool? _dotProofXGAvailable;
        private Standard.Standard _importedStandard;
        private StandardDetail _importedStandardDetail;
        /// <summary>
        /// Created by Init; MeasuredStrips returns null before that.
        /// </summary>
        private MeasuredJobStripsController _measuredStripsController;
        #endregion
        #region Cons

        /// <summary>
        /// Import constructor; IsImportedStandardAndDetail is true only when both arguments are
        /// non-null, and IsImportedStandard already makes SaveStandard return early.
        /// </summary>
        public StandardDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel, bool isShowDeactivated, CP.Standard.Standard importedStandard, StandardDetail importedStandardDetail)
            : base(factory, dlgAccessLevel, isShowDeactivated)
        {
            _importedStandard = importedStandard;
            _importedStandardDetail = importedStandardDetail;
            _standard = new StandardControllerAccess(CPSystem.SystemPools);
        }

        /// <summary>
        /// Normal editing constructor; the imported fields stay null, so all import branches in
        /// Init are skipped.
        /// </summary>
        public StandardDialogController(ControllerFactory factory, DialogAccessLevel dlgAccessLevel, bool isShowDeactivated)
            : base(factory, dlgAccessLevel, isShowDeactivated)
        {
            _standard = new StandardControllerAccess(CPSystem.SystemPools);
        }

        #endregion

        /// <summary>
        /// Must be called once after construction; most members dereference _standardDetail or the
        /// property objects that this method creates.
        /// </summary>
        public void Init(StandardDetail detail)
        {
            if (detail != null)
            {
                // A detail with empty MXN text gets the plain wrapper and any other detail gets
                // the OC wrapper; the flag passed is true only for the EditBasedOn access level.
                if(string.IsNullOrEmpty(detail.MXN))
                {
                    _standardDetail = new StandardDetailControllerAccess(CPSystem, detail, DialogAccessLvl == DialogAccessLevel.EditBasedOn);
                }
                else
                {
                    _standardDetail = new OCStandardDetailControllerAccess(CPSystem, detail, DialogAccessLvl == DialogAccessLevel.EditBasedOn);
                }
            }
            else
            {
                // With no detail, a plain wrapper is still created so that later members have an
                // object to work on, and its flag is false.
                _standardDetail = new StandardDetailControllerAccess(CPSystem, null, false);
            }

            _measuredStripsController = new MeasuredJobStripsController(CPSystem);
            // The detail is initialised and profile objects are built only when the standard is
            // not null; otherwise the MX, ICC and MXN fields stay null.
            if (!Standard.IsStandardNull)
            {
                _standardDetail.Init();
                if (!IsOCDetail)
                {
                    _iccProperties = _standardDetail.CreateIccProperties();
                    _mxProperties = _standardDetail.CreateMxProperties();
                    _mxnProperties = _standardDetail.CreateMxnProperties();

                    // if no profil peroperties are defined, then set space properties for mx as default
                    if (!_mxProperties.InUse && !_iccProperties.InUse && !_mxnProperties.InUse )
                    {
                        _mxProperties.InUse = true;
                    }
                    // Precedence is ICC, then MXN, then MX. For example, if both ICC and MXN are
                    // flagged InUse, ICC is chosen.
                    _typeOfProfile = ProfileType.MxProfile;
                    if (_iccProperties.InUse)
                    {
                        _typeOfProfile = ProfileType.ICCProfile;
                    }
                    else if (_mxnProperties.InUse)
                    {
                        _typeOfProfile = ProfileType.MxnProfile;
                    }
                    // calculate input/output spaces for profiles
                    _mxProperties.GetContoneColorSpace();
                    // These calls compute color spaces from the profiles that were just loaded, so
                    // the dialog shows them before the user edits anything.
                    _mxProperties.GetDotProofColorSpace();
                    _mxProperties.GetIccCharacterizationColorSpace();
                    _iccProperties.GetInputColorSpace();
                    _iccProperties.GetOutputColorSpace();
                    _mxnProperties.GetContoneColorSpace();
                    _mxnProperties.GetDotProofColorSpace();
                    _mxnProperties.GetIccCharacterizationColorSpace();
                }
                else 
                {
                    // An OC detail reconnects to its database only in a normal edit; when an
                    // imported detail is present this step is skipped.
                    if(_importedStandardDetail == null)
                        (_standardDetail as OCStandardDetailControllerAccess).RefreshDatabaseConnection();
                }
            }

            // Imported objects are built from the imported detail's XML strings, not from the
            // wrappers, and they are kept apart from the edited objects.
            if (IsImportedStandardAndDetail)
            {
                if (string.IsNullOrEmpty(_importedStandardDetail.MXN))
                {
                    _importedMxProperties = new CPTypes.ColorProcessing.MxProperties();
                    _importedIccProperties = new CPTypes.ColorProcessing.IccProperties();
                    _importedMxnProperties = new CPTypes.ColorProcessing.MxnProperties();

                    // MX is parsed straight into the imported object, while ICC is first parsed
                    // into a temporary object so that its input profile can be inspected.
                    _importedMxProperties.SetXml(_importedStandardDetail.MX);
                    CPTypes.ColorProcessing.IccProperties icc = new CPTypes.ColorProcessing.IccProperties();
                    icc.SetXml(_importedStandardDetail.ICC);

                    //because some custom standards are created with importing std from CPTools 5.1 HF0 and lower (in which MXNProfile node was not yet implemented)
                    if (!string.IsNullOrEmpty(icc.InputProfile) && icc.InputProfile.ToLowerInvariant().EndsWith(".mxn"))
                    {
                        // In the legacy layout the ICC node names a profile ending in .mxn,
                        // compared case-insensitively, so "Press.MXN" also matches. Its contone,
                        // output and InUse values move to the MXN object, the imported ICC object
                        // stays as newly constructed, and the MXNProfile node is not read.
                        _importedMxnProperties.ContoneProfile = icc.InputProfile;
                        _importedMxnProperties.OutputProfile = icc.OutputProfile;
                        _importedMxnProperties.InUse = icc.InUse;
                    }
                    else
                    {
                        // When the input profile is not an .mxn file, the ICC and MXNProfile nodes
                        // are each parsed into their own objects.
                        _importedIccProperties.SetXml(_importedStandardDetail.ICC);
                        _importedMxnProperties.SetXml(_importedStandardDetail.MXNProfile);
                    }

                    // if no profil peroperties are defined, then set space properties for mx as default
                    if (!_importedMxProperties.InUse && !_importedIccProperties.InUse && !_importedMxnProperties.InUse)
                    {
                        _importedMxProperties.InUse = true;
                    }
                    // The MX properties require an ICC characterization profile only for details
                    // flagged IsQUARORIO.
                    _importedMxProperties.MustHaveIccChar = _importedStandardDetail.IsQUARORIO;

                    // Uses the same ICC, then MXN, then MX precedence as the edited detail.
                    _importedTypeOfProfile = ProfileType.MxProfile;
                    if (_importedIccProperties.InUse)
                    {
                        _importedTypeOfProfile = ProfileType.ICCProfile;
                    }
                    else if (_importedMxnProperties.InUse)
                    {
                        _importedTypeOfProfile = ProfileType.MxnProfile;
                    }
                    // calculate input/output spaces for profiles
                    _importedMxProperties.GetContoneColorSpace();
                    _importedMxProperties.GetDotProofColorSpace();
                    _importedMxProperties.GetIccCharacterizationColorSpace();
                    _importedIccProperties.GetInputColorSpace();
                    _importedIccProperties.GetOutputColorSpace();
                    _importedMxnProperties.GetContoneColorSpace();
                    _importedMxnProperties.GetDotProofColorSpace();
                    _importedMxnProperties.GetIccCharacterizationColorSpace();
                }
                else    // OC standard detail
                {
                    // An imported OC detail has no profile XML; its model is built from the
                    // MXNProperties connection and keywords, plus a project rebuilt from its name,
                    // id and last change value.
                    _importedMxnStandardModel = new MxnStandardPropertiesModel();

                    _importedMxnStandardModel.DatabaseConnection = _importedStandardDetail.MXNProperties.DatabaseConnection;
                    _importedMxnStandardModel.Keywords = _importedStandardDetail.MXNProperties.Keywords;

                    OpenColorProject ocProject = new OpenColorProject();
                    ocProject.Name = _importedStandardDetail.MXNProperties.OpenColorProjectName;
                    ocProject.Id = _importedStandardDetail.MXNProperties.OpenColorProjectId;
                    ocProject.LastChange = _importedStandardDetail.MXNProperties.OpenColorProjectLastChange;

                    _importedMxnStandardModel.SelectedProject = ocProject;

                    // When the edited detail is also OC, its model gets its own project from
                    // CreateOpenColorProject, so both models have a selected project.
                    if (IsOCDetail)
                    {
                        (_standardDetail as OCStandardDetailControllerAccess).MxnStandardModel.SelectedProject =
                            (_standardDetail as OCStandardDetailControllerAccess).CreateOpenColorProject();
                    }
                }
            }
        }

        public CPTypes.Interfaces.GamutViewer.IGamutViewerSettings GamutViewerSettings
        {
            get { return Factory.CPSystem.GamutViewerSettings; }
        }

        #region Properties

        public ProfileType TypeOfProfile
        {
            get { return _typeOfProfile; }
        }

        public ProfileType ImportedTypeOfProfile
        {
            get { return _importedTypeOfProfile; }
        }

        /// <summary>
        /// Returns false before Init, because a null reference does not match the type test.
        /// </summary>
        public bool IsOCDetail
        {
            get
            {
                return _standardDetail is OCStandardDetailControllerAccess;
            }
        }

        public IEntityUpdateItemPool EntityUpdates
        {
            get
            {
                return CPSystem.EntityUpdate.EntityUpdateItemPool;
            }
        }

        /// <summary>
        /// Checks the license only on the first read; later reads return the cached value even if
        /// licensing changes.
        /// </summary>
        public bool IsDotproofAvailable
        {
            get
            {
                if (!_dotProofAvailable.HasValue)
                {
                    _dotProofAvailable = CPSystem.ProductInfo.IsLicenseAvailable(Licenses.DPCOS4BProduction);
                }
                return _dotProofAvailable.Value;
            }
        }

        /// <summary>
        /// Caches its result the same way as IsDotproofAvailable, but checks a separate license.
        /// </summary>
        public bool IsDotProogXGAvailable
        {
            get
            {
                if (!_dotProofXGAvailable.HasValue)
                {
                    _dotProofXGAvailable = CPSystem.ProductInfo.IsLicenseAvailable(Licenses.DpCos4BSwatches);
                }
                return _dotProofXGAvailable.Value;
            }
        }

       /// <summary>
       /// Returns the same object as Standard, but as the concrete type rather than the interface.
       /// </summary>
       public StandardControllerAccess StandardAccess
        {
            get { return _standard; }
        }

       #region IStandardDialogController Members

       public IStandardControllerAccess Standard
       {
           get { return _standard; }
       }

       public IStandardDetailControllerAccess StandardDetail
       {
           get { return _standardDetail; }
       }

       /// <summary>
       /// The getter and setter both need Init to have run; the setter raises ParamsChanged after
       /// every assignment, even when the value is unchanged.
       /// </summary>
       public string StandardDetailVersion
       {
           get { return _standardDetail.Version; }
           set {
                _standardDetail.Version = value;
                OnParamsChanged();
           }
       }

       /// <summary>
       /// The comparison is exact and does not trim. An equal name returns without raising an
       /// event; a different name is refused when the detail is read-only, and otherwise the
       /// standard is renamed and ParamsChanged is raised.
       /// </summary>
       public void ReplaceNameOrInit(string name)
       {
           if (_standard.Name == name)
           {
               return;
           }
           if (_standardDetail.IsReadOnly)
           {
               throw new ArgumentException("Standard to detail link cannot be changed");
           }

           _standard.SetName(name);
           OnParamsChanged();
       } 

       /// <summary>
       /// A read-only standard ignores the call without any signal. The name is trimmed before the
       /// comparison, so " ABC " matches a current "ABC" and nothing happens. Unlike
       /// ReplaceNameOrInit, this method raises no ParamsChanged.
       /// </summary>
       public void ChangeName(string name)
       {
           if (!_standard.IsReadOnly)
           {
               name = name.Trim();
               if (_standard.Name == name)
               {
                   return;
               }
               if (_standardDetail.IsReadOnly)
               {
                   throw new ArgumentException("Standard to detail link cannot be changed");
               }
               _standard.SetName(name);
           }
       }

       public Standard.Standard ImportedStandard
       {
           get { return _importedStandard; }
       }

       public bool IsImportedStandard { get { return _importedStandard != null; } }

       public bool IsImportedStandardAndDetail { get { return _importedStandard != null && _importedStandardDetail != null; } }

       /// <summary>
       /// Reads the imported detail directly, so it needs a constructor call that supplied one.
       /// </summary>
       public string ImportedStandardDetailVersion { get { return _importedStandardDetail.Version; } }

       /// <summary>
       /// Works on cloned proof controls, so the imported standard is never changed. If the edited
       /// standard is not read-only and any priority is negative, the list is sorted by name and
       /// renumbered from 1; for example, B(-1), A(3), C(5) becomes A=1, B=2, C=3. Otherwise the
       /// list is sorted by priority. For a read-only standard the list comes back in the order the
       /// clone returned.
       /// </summary>
       public List<StandardProofControl> GetFixedImportedStandardProofControls()
       {
           List<StandardProofControl> standardProofControls = ImportedStandard.GetClonedAllProofControlStandards();

           if (!Standard.IsReadOnly)
           {
               if (standardProofControls.Any(x => x.Priority < 0))
               {
                   standardProofControls.Sort(new QUARORIO.CP.Standard.CompareProofStandardsByNames());
                   for (int index = 0; index < standardProofControls.Count; index++)
                   {
                       standardProofControls[index].Priority = index + 1;
                   }
               }
               else
               {
                   standardProofControls.Sort(new QUARORIO.CP.Standard.CompareProofStandardsByPriority());
               }
           }
           return standardProofControls;
       }

       public string DefaultIccProfilePath
       {
           get { return Factory.Settings.Default_ICC_Profiles_path; }
       }

       public string DefaultProofProfilePath
       {
           get { return Factory.Settings.Default_Proof_Profiles_Path; }
       }

       public string ProofControlStandardTemplate
       {
           get { return _proofControlStandardTemplate; }
       }



       /// <summary>
       /// Meaningful only when IsOCDetail is true; for a plain detail the as cast gives null before
       /// the model is read.
       /// </summary>
       public MxnStandardPropertiesModel MxnStandardModel
       {
           get { return (_standardDetail as OCStandardDetailControllerAccess).MxnStandardModel; }
       }

       public MxnStandardPropertiesModel ImportedMxnStandardModel
       {
           get { return _importedMxnStandardModel; }
       }

       public IMeasuredStrips MeasuredStrips
       {
           get { return _measuredStripsController; }
       }

       /// <summary>
       /// The MX and MXN setters recompute the checksum with true after a contone change and with
       /// false after a dot proof change, then recompute the matching color space and raise
       /// ParamsChanged. All of them need the property objects from Init.
       /// </summary>
       public string MxContoneProfile
       {
           get 
           {
               if (_mxProperties == null)
               {
                   return string.Empty;
               }
               return _mxProperties.ContoneProfile; 
           }
           set 
           {
               _mxProperties.ContoneProfile = value;
               _mxProperties.GetChecksum(true);
               _mxProperties.GetContoneColorSpace();
               OnParamsChanged();
           }
       }

       public string MxDotProofProfile
       {
           get
           {
               if (_mxProperties == null)
               {
                   return string.Empty;
               }
               return _mxProperties.DotProofProfile; 
           }
           set 
           {
               _mxProperties.DotProofProfile = value;
               _mxProperties.GetChecksum(false);
               _mxProperties.GetDotProofColorSpace();
               OnParamsChanged();
           }
       }

       /// <summary>
       /// Only the color space is recomputed here; no checksum is touched for the characterization
       /// profile.
       /// </summary>
       public string IccCharacterizationProfile
       {
           get 
           {
               if (_mxProperties == null)
               {
                   return string.Empty;
               }
               return _mxProperties.ICCCharacterizationProfile; 
           }
           set 
           {
               _mxProperties.ICCCharacterizationProfile = value;
               _mxProperties.GetIccCharacterizationColorSpace();
               OnParamsChanged();
           }
       }

       public string MxnContoneProfile
       {
           get
           {
               if (_mxnProperties == null)
               {
                   return string.Empty;
               }
               return _mxnProperties.ContoneProfile;
           }
           set
           {
               _mxnProperties.ContoneProfile = value;
               _mxnProperties.GetChecksum(true);
               _mxnProperties.GetContoneColorSpace();
               // The MXN contone and dot proof setters also recompute the measure mode, because it
               // depends on both profiles.
               _mxnProperties.GetMxnMeasureMode();
               OnParamsChanged();
           }
       }

       public string MxnDotProofProfile
       {
           get
           {
               if (_mxnProperties == null)
               {
                   return string.Empty;
               }
               return _mxnProperties.DotProofProfile;
           }
           set
           {
               _mxnProperties.DotProofProfile = value;
               _mxnProperties.GetChecksum(false);
               _mxnProperties.GetDotProofColorSpace();
               _mxnProperties.GetMxnMeasureMode();
               OnParamsChanged();
           }
       }

       public string MxnIccCharacterizationProfile
       {
           get
           {
               if (_mxnProperties == null)
               {
                   return string.Empty;
               }
               return _mxnProperties.ICCCharacterizationProfile;
           }
           set
           {
               _mxnProperties.ICCCharacterizationProfile = value;
               _mxnProperties.GetIccCharacterizationColorSpace();
               OnParamsChanged();
           }
       }

       /// <summary>
       /// The setter updates only the input color space; the output side is shown through
       /// IccOutputProfile.
       /// </summary>
       public string IccInputProfile
       {
           get 
           {
               if (_iccProperties == null)
               {
                   return string.Empty;
               }
               return _iccProperties.InputProfile; 
           }
           set 
           {
               _iccProperties.InputProfile = value;
               _iccProperties.GetInputColorSpace();
               OnParamsChanged();
           }
       }

       public event EventHandler<EventArgs> ParamsChanged;

        /// <summary>
        /// Raised by every profile setter, by SetProfileType, by the name and version setters, and
        /// by UpdateProperties.
        /// </summary>
        private void OnParamsChanged()
        {
            if (ParamsChanged != null)
            {
                ParamsChanged(this, new EventArgs());
            }
        }

       /// <summary>
       /// Not read from _iccProperties: it is built from the PrinterICC values of the related cali
       /// containers. Distinct values are kept in first-seen order. If there is one, its full path
       /// is shown; otherwise the file names are joined with "; ". For example, C:\a\p1.icc,
       /// D:\b\p1.icc and C:\a\p2.icc give "p1.icc; p2.icc". Without containers the result is
       /// empty.
       /// </summary>
       public string IccOutputProfile
        {
            get 
            {
                StringBuilder sb = new StringBuilder();
                if (_standardDetail.RelatedCaliContainers != null)
                {
                    List<CaliContainer> containers = _standardDetail.RelatedCaliContainers.GetCaliContainers();

                    List<String> iccPrinters = new List<string>();

                    foreach (CaliContainer c in containers)
                    {
                        if (!iccPrinters.Contains(c.PrinterICC))
                        {
                            iccPrinters.Add(c.PrinterICC);
                        }
                    }

                    if (iccPrinters.Count == 1)     //Same ICC PrinterType for all Calibrations
                    {
                        sb.Append(iccPrinters[0]);
                    }
                    else
                    {
                        foreach (string s in iccPrinters)
                        {
                            string s1 = Path.GetFileName(s);

                            if (sb.Length == 0)
                            {
                                sb.Append(s1);
                            }
                            else if (!sb.ToString().Contains(s1))
                            {
                                sb.Append("; ").Append(s1);
                            }
                        }
                    }
                }
                return sb.ToString(); 
            }
            // Assignments are discarded because the value is always derived from the containers.
            set { }
        }

        #endregion

        public CPTypes.ColorProcessing.MxProperties MxProperties
        {
            get { return _mxProperties; }
        }

        public CPTypes.ColorProcessing.MxProperties ImportedMxProperties
        {
            get { return _importedMxProperties; }
        }

        public CPTypes.ColorProcessing.IccProperties IccProperties
        {
            get { return _iccProperties; }
        }

        public CPTypes.ColorProcessing.IccProperties ImportedIccProperties
        {
            get { return _importedIccProperties; }
        }

        public CPTypes.ColorProcessing.MxnProperties MxnProperties
        {
            get { return _mxnProperties; }
        }

        public CPTypes.ColorProcessing.MxnProperties ImportedMxnProperties
        {
            get { return _importedMxnProperties; }
        }

        #endregion
        /// <summary>
        /// Goes through every standard in the pool. Each detail with non-empty MX XML is re-parsed,
        /// both checksums (true and false) are recomputed, and the XML is written back. Each
        /// standard is then written to the pool, even if none of its details had MX data.
        /// </summary>
        public void ChecksumUpdate()
        {
            foreach(Standard.Standard s in CPSystem.SystemPools.StdPool.Get())
            {
                foreach(StandardDetail detail in s.GetDetails())
                {
                    if (!string.IsNullOrEmpty(detail.MX))
                    {
                        MxProperties props = new MxProperties(detail.MX);
                        props.GetChecksum(true);
                        props.GetChecksum(false);
                        detail.MX = props.GetXml();
                    }
                }
                CPSystem.SystemPools.StdPool.UpdateStandardPool(s);
            }
        }
        
        /// <summary>
        /// Forwards to MeasurementData with the same arguments; errors come back through
        /// errorMessage.
        /// </summary>
        public StandardProofControlWrapper SetStandardAndCalculateAverageOfTargetValuesForPatches(List<MeasuredStripsGUIContainer> selectedMeasuredStrips, 
                                                                                                  string ProofControlStandardTemplate,
                                                                                                  string outputFileName, 
                                                                                                  ref string errorMessage)
        {
            return MeasurementData.SetStandardAndCalculateAverageOfTargetValuesForPatches(selectedMeasuredStrips, ProofControlStandardTemplate, outputFileName, ref errorMessage);
        }

        public bool CheckMeasurementData(List<MeasuredStripsGUIContainer> selectedMeasuredStrips, StandardProofControlWrapper standard)
        {
            return MeasurementData.CheckMeasurementData(selectedMeasuredStrips, standard);
        }
        /// <summary>
        /// Uses the template stored by SetProofControlStandardTemplate, so that method should run
        /// first.
        /// </summary>
        public string CreateProofControlStandard(string inputProfile, bool isDotProof = false)
        {
            return Factory.CPSystem.Interop.HFTools.ProfileAccess.CreateProofControlStandard(
                                                                            inputProfile, _proofControlStandardTemplate, isDotProof);
        }

        /// <summary>
        /// Takes the template's directory and its file name without the extension; for example,
        /// C:\t\Strip.xml gives "C:\t" and "Strip". These are passed with the input profile name to
        /// build the file name.
        /// </summary>
        public string GetStandardXmlFileName(string inputProfileName)
        {
            FileInfo fi = new FileInfo(_proofControlStandardTemplate);
            DirectoryInfo dir = fi.Directory;
            string templateName = fi.Name.Replace(fi.Extension, string.Empty);
            
            return Factory.CPSystem.Interop.HFTools.ProfileAccess.GetStandardXmlFileName(dir.FullName, inputProfileName, templateName);
        }

        /// <summary>
        /// Returns false with an empty list when no workflow's proof standard ID matches this
        /// standard; otherwise it returns true and the names of all matching workflows, in pool
        /// order.
        /// </summary>
        public bool TryGetWorkflowNamesUsedByStandard(out List<string> names)
        {
            names = new List<string>();

            IWorkflow[] workflows = CPSystem.SystemPools.WorkflowPool.GetAllWorkflows();
            if (!Array.Exists(workflows, w => w.ColorManagementSettings.ProofStandardID == _standard.ID))
            {
                return false;
            }

            // no errors, just return workflow names
            names = new List<IWorkflow>(workflows).FindAll(w => w.ColorManagementSettings.ProofStandardID == _standard.ID)
                                                  .ConvertAll(w => w.Name);
            return true;
        }

        /// <summary>
        /// Editable only when the file exists, can be translated to a relative standard path, and
        /// is not registered as a QUARORIO standard. Any failure returns false.
        /// </summary>
        public bool IsPCIStandardEditable(string proofStandardFilePath)
        {
            if (!string.IsNullOrEmpty(proofStandardFilePath) && File.Exists(proofStandardFilePath))
            {
                string path = string.Empty;
                PathType pathType = PathType.ProofControlData;

                // The translator fills path and pathType through ref; only the relative path is
                // then checked against the database.
                if (CPSystem.PathTranslator.TranslateToRelativePath(proofStandardFilePath, ref path, ref pathType))
                {
                    return !CPSystem.SystemDB.DBCommon.IsProofStandardXMLFromQUARORIOStandard(path);
                }
            }

            return false;
        }

        /// <summary>
        /// Delegates to the detail, passing the current standard's ID so that the check can leave
        /// this standard out.
        /// </summary>
        public bool HasStandardDuplicate()
        {
            return _standardDetail.HasStandardDuplicate(_standard.ID);
        }

        #region proofControlStandard functions

        /// <summary>
        /// Logs and returns without any change when there is no standard. Otherwise it sets the
        /// default control strip first, because the template is then read for that same strip.
        /// </summary>
        public void SetProofControlStandardTemplate(Guid stripId)
        {
            if (_standard == null)
            {
                global::BasicTools.Logging.Logging.LogMessage("SetProofControlStandardTemplate error - _standard is null");
                return;
            }
            _standard.SetDefaultControlStrip(stripId);
            _proofControlStandardTemplate = _measuredStripsController.GetProofControlStandardTemplateXml(_standard.DefaultControlStrip);
        }

        /// <summary>
        /// Returns true when another standard whose name starts with whitespace and trims to this
        /// standard's trimmed name has a detail with the same version as any of this standard's
        /// details. For example, this "Std" with version 2 and a pool entry " Std" with version 2
        /// give true.
        /// </summary>
        public bool IsExistingDuplicateStandardNameAndDetailVersionCheck()
        {
            if (_standard.IsStandardNull)
            {
                return false;
            }

            IList<Standard.Standard> stdList = GetStandardsWithSameNameAndWhitespaceInName();
            if (stdList.Count > 0)
            {
                foreach (Standard.Standard std in stdList)
                {
                    if (std.ID != _standard.ID)
                    {
                        StandardDetail[] details = std.GetDetails();
                        if (details.Length > 0)
                        {
                            for (int i = 0; i < details.Length; i++)
                            {
                                if (_standard.Standard.GetDetails().Any(x => x.Version == details[i].Version))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        private IList<Standard.Standard> GetStandardsWithSameNameAndWhitespaceInName()
        {
            IList<Standard.Standard> stds = new List<Standard.Standard>();
            Standard.Standard[] all = CPSystem.SystemPools.StdPool.Get();
            String name = _standard.Name.Trim();
            // Only names with leading whitespace match, so "Std " with trailing whitespace alone
            // is never collected here.
            Regex regexAll = new Regex("^\\s+");

            for (int i = 0; i < all.Length; i++)
            {
                if (regexAll.IsMatch(all[i].Name) && all[i].Name.Trim() == name)
                {
                    stds.Add(all[i]);
                }
            }

            return stds;
        }

        /// <summary>
        /// Translates the literal root path as ProofControlData and returns whatever absolute path
        /// the translator writes; the translation's success result is not checked.
        /// </summary>
        public string GetPath()
        {
            PathType type = PathType.ProofControlData;
            string absoluteResult = string.Empty;
            CPSystem.PathTranslator.TranslateToAbsolutePath("C:\\", ref absoluteResult, ref type);
            return absoluteResult;
        }

        #endregion

        /// <summary>
        /// Null-dependent on Init, since it reads the detail wrapper directly.
        /// </summary>
        public ICaliContainerEditableCollection RelatedCaliContainers
        {
            get { return _standardDetail.RelatedCaliContainers; }
        }

        /// <summary>
        /// Related cali containers by imported std. Used also all cali containers (used and not used).
        /// </summary>
        public ICaliContainerEditableCollection RelatedImportedCaliContainers
        {
            // Built on each read from the imported detail and the cali container pool; the as cast
            // gives null if the collection is not editable.
            get { return _importedStandardDetail.GetCaliContainerCollection(Pools.CaliContainers) as ICaliContainerEditableCollection; }
        }

        /// <summary>
        /// The filter is initialised once from the cali containers in the pool at first access;
        /// containers added to the pool later are not reflected.
        /// </summary>
        public ICaliContainerFilter CaliContainersFilter
        {
            get
            {
                if (_filter == null)
                {
                    _filter = new CaliContainerFilter(Pools.PaperPool, Pools.PrinterTypePool);

                    List<CaliContainer> containers = Pools.CaliContainers.Get();
                    _filter.Init(containers);
                }
                return _filter;
            }
        }

        /// <summary>
        /// Clears InUse on all three property objects and then sets the chosen one, so at most one
        /// stays in use. An enum value outside the three cases leaves all three off. This needs the
        /// objects from Init.
        /// </summary>
        public void SetProfileType(ProfileType profileType)
        {
            _typeOfProfile = profileType;
            //Reset all
            _mxProperties.InUse = false;
            _iccProperties.InUse = false;
            _mxnProperties.InUse = false;

            switch (profileType)
            {
                case ProfileType.MxProfile:
                    {
                        _mxProperties.InUse = true;
                        break;
                    }
                case ProfileType.ICCProfile:
                    {
                        _iccProperties.InUse = true;
                        break;
                    }
                case ProfileType.MxnProfile:
                    {
                        _mxnProperties.InUse = true;
                        break;
                    }
            }

            OnParamsChanged();
        }

        #region MXN standards

        /// <summary>
        /// Only raises McpConnectionStringChanged; no state is changed here.
        /// </summary>
        public void UpdateMcpDatabaseConnectionString()
        {
            OnMcpConnectionStringChanged();
        }
        /// <summary>
        /// OC details only: the database connection is refreshed before listeners are told, so that
        /// handlers see the new connection.
        /// </summary>
        public void UpdateMcpDatabaseConnectionProperties()       
        {
            (_standardDetail as OCStandardDetailControllerAccess).RefreshDatabaseConnection();

            OnMcpDatabaseChanged();
        }

        /// <summary>
        /// Refreshes the OC database results and then raises McpProjectChanged.
        /// </summary>
        public void UpdateMcpPrintingConditionsProperties()
        {
            (_standardDetail as OCStandardDetailControllerAccess).RefreshDatabaseResults();

            OnMcpPrintingConditionsChanged();
        }

        public void UpdateProperties()
        {
            OnParamsChanged();
        }

        /// <summary>
        /// Changes the OC project selection without raising any event.
        /// </summary>
        public void UpdateSelectedOpenColorProject(Guid projectId)
        {
            (_standardDetail as OCStandardDetailControllerAccess).UpdateSelectedOpenColorProject(projectId);
        }

        #endregion

        /// <summary>
        /// Order matters here: the detail is moved off its old parent if needed, then the standard
        /// is saved, then the detail is saved against it, and finally the pool is updated.
        /// </summary>
        public void SaveStandard()
        {
            if (IsImportedStandard)
            {
                return;
            }
            if (_standardDetail.IsReadOnly)
            {
                return;
            }
            //Check for changes in the existing detail.
            if (_standardDetail.ParentID != _standard.ID)
            {
                // The detail now belongs to a different standard, for example after
                // ReplaceNameOrInit, so it is removed from the old one and any standard left
                // without details is dropped.
                Standard.Standard oldStd = Pools.StdPool.GetStandard(_standardDetail.ParentID);
                if (oldStd != null)
                {
                    Pools.StdPool.RemoveStandardWithoutValidation(oldStd.ID, _standardDetail.ID);
                    Pools.StdPool.RemoveStandardWithNoDetails();
                }
            }

            // A read-only standard is not saved, but its detail is still saved against it.
            if (!_standard.IsReadOnly)
            {
                _standard.Save();
            }

            if (!IsOCDetail)
            {
                // Both checksums are recomputed before saving so that the stored XML matches the
                // current profile files.
                if (_mxProperties != null)
                {
                    _mxProperties.GetChecksum(false);
                    _mxProperties.GetChecksum(true);
                }                
                if (_mxnProperties != null)
                {
                    _mxnProperties.GetChecksum(false);
                    _mxnProperties.GetChecksum(true);
                    _mxnProperties.GetMxnMeasureMode();
                }
                // The plain detail is saved with all three property objects, including those that
                // are not in use; the OC detail saves only its own model.
                _standardDetail.Save(_standard.Standard, _mxProperties, _iccProperties, _mxnProperties);
            }
            else
            {
                (_standardDetail as OCStandardDetailControllerAccess).Save(_standard.Standard);
            }

            // A failed pool update is only logged; the caller gets no error.
            if (!Pools.StdPool.UpdateStandardPool(_standard.Standard))
            {
                Logging.LogMessage(string.Format("Update of standard not succeeded. Standard ID: {0} Stadnard Name: {1}", _standard.ID.ToString(), _standard.Name));
            }
        }

        #region Events

        /// <summary>
        /// Raised only through UpdateMcpDatabaseConnectionString.
        /// </summary>
        public event EventHandler<EventArgs> McpConnectionStringChanged;
        private void OnMcpConnectionStringChanged()
        {
            if (McpConnectionStringChanged != null)
            {
                McpConnectionStringChanged(this, new EventArgs());
            }
        }

        public event EventHandler<EventArgs> McpDatabaseChanged;
        private void OnMcpDatabaseChanged()
        {
            if (McpDatabaseChanged != null)
            {
                McpDatabaseChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised by OnMcpPrintingConditionsChanged after the OC results are refreshed.
        /// </summary>
        public event EventHandler<EventArgs> McpProjectChanged;
        private void OnMcpPrintingConditionsChanged()
        {
            if (McpProjectChanged != null)
            {
                McpProjectChanged(this, new EventArgs());
            }
        }

        #endregion

         #region Event Handlers

        /// <summary>
        /// Forwards a change in the standard to ParamsChanged listeners.
        /// </summary>
        private void _standard_ParamsChanged(object sender, EventArgs e)
        {
            OnParamsChanged();
        }

        #endregion 

        #region IDisposable Members

        /// <summary>
        /// Only an OC detail wrapper is disposed; a plain detail needs no cleanup here.
        /// </summary>
        public void Dispose()
        {
            if (IsOCDetail)
            {
                (_standardDetail as OCStandardDetailControllerAccess).Dispose();
            }
        } 

        #endregion
    }
}
