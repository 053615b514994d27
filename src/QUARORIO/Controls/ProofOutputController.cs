/*
 * ComboController builds the binding sources behind the ProofOutput panel's standard, rendering
 * intent, proof type, version and embedded-profile combo boxes. The caller sets SystemPools and
 * the licence flags first: SetAvailableProofTypeAndVersions always needs the pools, and
 * SetStandard needs them whenever the printer type is not empty. SetStandard filters pool
 * standards by printer type, paper and calibration set. SetAvailableProofTypeAndVersions turns the
 * chosen standard's activated details into _detList, from which SetProofType and SetVersion
 * rebuild their lists. Each rebuild suspends binding and list-change events and then fires a
 * single reset, so bound combos refresh once. StdComparer orders the standards by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;

using QUARORIO.CP.Boundaries;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Tools.Attributes;
using QUARORIO.CP.Definitions;
using QUARORIO.Tools.UI;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Printer;
using System.Collections;
using QUARORIO.CPTypes;
using QUARORIO.CP.QuarorioComboBoxes;
using QUARORIO.CPTypes.Xml;
using System.Data.SqlClient;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CP.CaliContainers;
using QUARORIO.Controls.ImageLayout;
using QUARORIO.Types;
using QUARORIO.CP.UIChecking;
using QUARORIO.CP.Validation;
using QUARORIO.Util;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.ColorProcessing;

namespace QUARORIO.Controls
{
    public partial class ProofOutput
    {
        /// <summary>
        /// Owns the binding sources behind the panel's combo boxes and rebuilds them only when
        /// their inputs change.
        /// </summary>
        private class ComboController : IDisposable
        {            
            #region Members
            
            /// <summary>
            /// Pools for standards and printer types. SetStandard (with a non-empty printer type)
            /// and SetAvailableProofTypeAndVersions throw NullReferenceException while this is
            /// null.
            /// </summary>
            private ICPSystemPools _systemPools;
            /// <summary>
            /// Licence flag for MX details. It is read only while details are typed and proof types
            /// are listed, so a change takes effect only on the next call that actually rebuilds.
            /// </summary>
            private bool _dotProofLicened;
            /// <summary>
            /// Licence flag for MXN details, used the same way as the MX flag.
            /// </summary>
            private bool _dotProofOpenColorLicened;
            /// <summary>
            /// ComboItem entries for the standard combo. Only SetStandard clears and refills this
            /// list.
            /// </summary>
            private BindingSourceResetable _standards;
            /// <summary>
            /// Together with the next two fields, this is the cache key of SetStandard. All three
            /// start as Guid.Empty, so a first call with three empty IDs returns at once and leaves
            /// the list empty, which is its starting state anyway.
            /// </summary>
            private Guid _printerTypeID;
            private Guid _paperTypeID;
            private Guid _caliContainerID;
            /// <summary>
            /// Read by SetStandard to decide whether context standards are added. It is not part of
            /// that method's cache key, so changing it alone does not rebuild the list while the
            /// three IDs stay the same.
            /// </summary>
            private bool _isEmbedded;
            /// <summary>
            /// Set to true by SetStandard when any listed standard gets a glyph image.
            /// </summary>
            private bool _hasGlyph;
            /// <summary>
            /// Filled once in the constructor with one item per ICCRenderingIntent member and never
            /// rebuilt.
            /// </summary>
            private BindingSource _intent;

            #region Fields for avaiable proof types and versions

            /// <summary>
            /// One entry per activated detail of the selected standard that matches the job's
            /// calibration set. It is refilled on every rebuild, stays empty for user-defined
            /// settings, and feeds both the proof type list and the version list.
            /// </summary>
            List<StandardDetailInfo> _detList;
            /// <summary>
            /// Hardware, settings, standard, calibration set and one-bit flag from the last rebuild
            /// of SetAvailableProofTypeAndVersions. Together they form that method's cache key.
            /// </summary>
            private string _hardware;
            private string _settings;
            private bool _isOneBit;
            private Guid _stdID;
            private Guid _caliContainerIDVersion;
            /// <summary>
            /// Each item's value is a OneBitProofType cast to int. Its tag is the detail to apply
            /// when that item is chosen.
            /// </summary>
            private BindingSourceResetable _proofType;
            /// <summary>
            /// Each item's value is a detail ID, its text is that detail's version, and its tag is
            /// the StandardDetailInfo itself.
            /// </summary>
            private BindingSourceResetable _version;

            #endregion Fields for avaiable proof types and versions

            /// <summary>
            /// ComboItem&lt;bool&gt; entries, where true is the embedded profile and false is the
            /// defined profile.
            /// </summary>
            private BindingSourceResetable _embedded;

            #endregion Members

            #region Constructor

            /// <summary>
            /// The intent list is filled once from the enum; the embedded list starts with only the
            /// "defined profile" entry (false), and SetEmbedded inserts the embedded entry at index
            /// 0.
            /// </summary>
            public ComboController()
            {
                _detList = new List<StandardDetailInfo>();

                _standards = new BindingSourceResetable();
                // Setting DataSource to a Type gives the binding source an empty list of that
                // type, so Add accepts items before any real data exists.
                _standards.DataSource = typeof(ComboItem);

                _intent = new BindingSource();
                _intent.DataSource = typeof(ComboItem<ICCRenderingIntent>);
                // GetNames and GetValues list the enum members in the same order, so index i pairs
                // each name with its value.
                string[] names = Enum.GetNames(typeof(ICCRenderingIntent));
                Array values = Enum.GetValues(typeof(ICCRenderingIntent));
                for (int i = 0; i < names.Length; i++)
                {
                    // The display text for each intent is looked up by the member's name, not
                    // built from the value.
                    _intent.Add(new ComboItem<ICCRenderingIntent>((ICCRenderingIntent)values.GetValue(i), QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(ICCRenderingIntent), names[i])));
                }

                _proofType = new BindingSourceResetable();
                _proofType.DataSource = typeof(ComboItemTag<int, StandardDetailInfo>);

                _version = new BindingSourceResetable();
                _version.DataSource = typeof(ComboItemTag<Guid, StandardDetailInfo>);

                _embedded = new BindingSourceResetable();
                _embedded.DataSource = typeof(ComboItem<bool>);
                // Until SetEmbedded runs, this is the only entry, so SetEmbedded takes Count > 1
                // to mean that an embedded entry exists.
                _embedded.Add(new ComboItem<bool>(false, Localized.Resources.Properties.Resources.EmbeddedICC_DefinedProfile));
            }

            #endregion Constructor

            #region Properties

            /// <summary>
            /// Property names used by data binding, which looks them up by string. They must match
            /// properties of the item types in the lists.
            /// </summary>
            public string StandardDisplayMember
            {
                get
                {
                    return "Description";
                }
            }

            public string GenericDisplayMember
            {
                get
                {
                    return "Name";
                }
            }

            public string StandardValueMember
            {
                get
                {
                    return "ID";
                }
            }

            public ICPSystemPools SystemPools
            {
                get { return _systemPools; }
                set { _systemPools = value; }
            }

            /// <summary>
            /// Stored only. Set it before the next rebuild, because cached calls return early and
            /// do not re-read it.
            /// </summary>
            public bool IsDotProofLicenend
            {
                get { return _dotProofLicened; }
                set { _dotProofLicened = value; }
            }

            public bool IsDotProofOpenColorLicened
            {
                get { return _dotProofOpenColorLicened; }
                set { _dotProofOpenColorLicened = value; }
            }

            public BindingSource Standards
            {
                get
                {
                    return _standards;
                }
            }

            public bool IsEmbedded
            {
                get { return _isEmbedded; }
                set { _isEmbedded = value; }
            }

            /// <summary>
            /// Once true, it stays true for the life of the controller, even after the list is
            /// rebuilt without glyph standards.
            /// </summary>
            public bool HasGlyph
            {
                get
                {
                    return _hasGlyph;
                }
            }

            public BindingSource RenderingIntent
            {
                get
                {
                    return _intent;
                }
            }

            public BindingSource ProofType
            {
                get
                {
                    return _proofType;
                }
            }

            public BindingSource Version
            {
                get
                {
                    return _version;
                }
            }

            public BindingSource Embedded
            {
                get
                {
                    return _embedded;
                }
            }

            #endregion Properties

            #region Methods

            /// <summary>
            /// Skips the rebuild when the printer type, paper and calibration set are unchanged.
            /// Otherwise it lists "User defined" (empty GUID) first, then sorted standards that
            /// have an activated detail for the paper and the calibration set. Context standards
            /// are added only for embedded jobs and only when not listed already. Events are
            /// suspended during the rebuild and one reset is fired at the end.
            /// </summary>
            public void SetStandard(Guid printerType, Guid paperType, Guid caliContainerID)
            {
                // For example, a second call with the same printer type, paper and calibration set
                // returns here even if the pool's standards have changed since the first call.
                if (printerType == _printerTypeID && paperType == _paperTypeID && caliContainerID == _caliContainerID)
                {
                    return;
                }
                _printerTypeID = printerType;
                _paperTypeID = paperType;
                _caliContainerID = caliContainerID;
                // The try/finally below makes sure binding resumes and a reset fires even when the
                // method throws partway through the rebuild.
                _standards.SuspendBinding();
                _standards.RaiseListChangedEvents = false;
                try
                {
                    _standards.Clear();
                    // An empty printer type leaves the list empty, so not even "User defined" can
                    // be chosen.
                    if (_printerTypeID != Guid.Empty)
                    {
                        if (_systemPools == null)
                        {
                            // This is thrown inside the try, so the finally block still resumes
                            // binding on the now-cleared list.
                            throw new NullReferenceException("No system pools");
                        }

                        // Guid.Empty as the value is what SetAvailableProofTypeAndVersions later
                        // treats as user-defined settings.
                        _standards.Add(new ComboItem(Guid.Empty, Localized.Resources.Properties.Resources.UserDefined, Localized.Resources.Properties.Resources.UserDefined));
                        Standard[] stds = _systemPools.StdPool.GetStandards(_printerTypeID);
                        Standard[] contextStds = null;
                        // Context standards are queried only for embedded jobs.
                        if (_isEmbedded)
                        {
                            contextStds = _systemPools.StdPool.GetContextStandards(_printerTypeID);
                        }
                        List<Standard> showStds = new List<Standard>();
                        if (stds != null)
                        {
                            foreach (Standard std in stds)
                            {
                                //check for correct std details regarding caliContainer and PaperTypes
                                StandardDetail[] details = std.GetActivatedDetails(Guid.Empty, paperType);
                                // A standard is listed once at least one activated detail names
                                // the requested calibration set. The added flag ends both loops
                                // after the first match.
                                if (details != null)
                                {
                                    bool added = false;
                                    foreach (StandardDetail detail in details)
                                    {
                                        foreach (Guid caliId in detail.CaliContainerIDs)
                                        {
                                            if (caliId == caliContainerID && detail.ActivationStatus == ActivationStatus.Activated)
                                            {
                                                showStds.Add(std);
                                                added = true;
                                                break;
                                            }
                                        }
                                        if (added)
                                            break;
                                    }
                                }
                            }
                        }

                        if (contextStds != null)
                        {
                            foreach (Standard std in contextStds)
                            {
                                //check for correct std details regarding caliContainer and PaperTypes
                                StandardDetail[] details = std.GetActivatedDetails(Guid.Empty, paperType);
                                if (details != null)
                                {
                                    bool added = false;
                                    foreach (StandardDetail detail in details)
                                    {
                                        foreach (Guid caliId in detail.CaliContainerIDs)
                                        {
                                            // Skips context standards that the regular list has
                                            // already collected, so a standard appears at most
                                            // once.
                                            if (caliId == caliContainerID && detail.ActivationStatus == ActivationStatus.Activated && !showStds.Contains(std))
                                            {
                                                showStds.Add(std);
                                                added = true;
                                                break;
                                            }
                                        }
                                        if (added)
                                            break;
                                    }
                                }
                            }
                        }
                        // Sorting comes after both lists are merged, so context standards are
                        // placed among the others by name. "User defined" stays first because it
                        // was added to _standards before this loop.
                        showStds.Sort(new StdComparer());

                        foreach (Standard std in showStds)
                        {
                            // The standard's ID becomes the item's value, and its name is used for
                            // both text arguments. The Standard object is kept as the tag.
                            ComboItem item = new ComboItem(std.ID, std.Name, std.Name);
                            item.Tag = std;
                            // The glyph marks MXN standards in colour and standards that mix in
                            // MXN details in grey. Proof style 0 picks the MXD image. _hasGlyph is
                            // never reset to false.
                            if (std.IsMxnStandard)
                            {
                                //multi mxd or mx5
                                if (std.GetFirstDetail().ProofStyle == 0)
                                {
                                    _hasGlyph = true;
                                    item.Image = CPTools.Controls.Properties.Resources.MultiMxdImage_12x12;
                                }
                                else
                                {
                                    _hasGlyph = true;
                                    item.Image = CPTools.Controls.Properties.Resources.MultiMxnImage_12x12;
                                }
                            }
                            else if (std.GetDetails().Any(delegate(StandardDetail det)
                            {
                                if (!string.IsNullOrEmpty(det.MXNProfile))
                                    return true;
                                return false;
                            }))
                            {
                                //Mix
                                if (std.GetFirstDetail().ProofStyle == 0)
                                {
                                    _hasGlyph = true;
                                    item.Image = Helper.ConvertToGrayscale(CPTools.Controls.Properties.Resources.MultiMxdImage_12x12) as Bitmap;
                                }
                                else
                                {
                                    _hasGlyph = true;
                                    item.Image = Helper.ConvertToGrayscale(CPTools.Controls.Properties.Resources.MultiMxnImage_12x12) as Bitmap;
                                }
                            }

                            _standards.Add(item);
                        }
                    }
                }
                finally
                {
                    // ResumeBinding runs before events are re-enabled, and the explicit reset then
                    // refreshes bound combos once for the whole rebuild.
                    _standards.ResumeBinding();
                    _standards.RaiseListChangedEvents = true;
                    _standards.FireListResetEvent();
                }
            }
            
            /// <summary>
            /// isPDF hides form proof. The cached hardware, settings, standard, calibration set and
            /// one-bit state let repeated calls return early; a user-defined one-bit image always
            /// rebuilds because the MX5 and MXD flags may differ per image.
            /// </summary>
            public void SetAvailableProofTypeAndVersions(Guid stdID, IJob job, int setProofType, bool isOneBit, bool isMx5, bool isMxd, bool isPDF)
            {
                // Checked before the cache test, so missing pools throw even for a call that would
                // otherwise return early.
                if (_systemPools == null)
                {
                    throw new NullReferenceException("No system pools");
                }

                //Comparing last input values to detect if these fields were correctly  filled
                if (!(stdID == Guid.Empty && isOneBit) && (_hardware == job.ColorProcess.Hardware &&
                    _settings == job.ColorProcess.Settings && _stdID == stdID &&
                    _caliContainerIDVersion == job.ColorProcess.CaliContainerID && _isOneBit == isOneBit))
                {
                    // For example, two calls with the same hardware, settings, standard,
                    // calibration set and one-bit flag return here, but user-defined settings with
                    // a one-bit image never do. job and job.ColorProcess are read directly and
                    // must not be null.
                    return;
                }

                // Both flags stay false when no calibration binding can be built, so then neither
                // dot proof nor form proof is offered.
                bool dotProofFLG = false;
                bool formProofFLG = false;
                // The standard and calibration set parts of the cache key are stored only after
                // the detail list is built.
                _hardware = job.ColorProcess.Hardware;
                _settings = job.ColorProcess.Settings;
                _isOneBit = isOneBit;

                PrinterCalisetBinding caliset = PrinterUtil.BuildPrinterCalisetBinding(_systemPools.PrinterTypePool, job.ColorProcess.PrinterTypeID, job.ColorProcess);
                if (caliset != null)
                {
                    dotProofFLG = caliset.CurrentPrintmodeConfigurationForCaliset.IsDotProofAvailable();
                    // isPDF removes form proof only; it does not affect whether dot proof is
                    // available.
                    formProofFLG = (caliset.CurrentPrintmodeConfigurationForCaliset.IsFormProofAvailable() && !isPDF);
                }

                // Cleared on each rebuild, so details of a previously selected standard never
                // remain. User-defined settings leave it empty.
                _detList.Clear();
                bool dotProofDevicelinkProfile = false;
                bool openColorDotProofDevicelinkProfile = false;

                if (stdID != Guid.Empty)
                {
                    // The regular pool is searched first, and the context pool only when the
                    // regular pool has no standard with this ID.
                    Standard std = _systemPools.StdPool.GetStandard(stdID) ?? _systemPools.StdPool.GetContextStandard(stdID);
                    if (std != null)
                    {
                        StandardDetail[] details = std.GetDetails();
                        Guid jobCaliContainerID = job.ColorProcess.CaliContainerID;
                        foreach (StandardDetail det in details)
                        {
                            // An empty calibration set on the job accepts details for any
                            // calibration set.
                            if (det.ActivationStatus == ActivationStatus.Activated && det.CaliContainerIDs.Exists(caliId => caliId == jobCaliContainerID || jobCaliContainerID == Guid.Empty))
                            {
                                // MX type
                                if (!string.IsNullOrEmpty(det.MX))
                                {
                                    // For example, an MX detail with a DotProof node becomes dot
                                    // proof for a one-bit image when the print mode allows it and
                                    // the licence is set. With a non-one-bit image and no Contone
                                    // node, the same detail goes to the proof-style branch.
                                    bool dotProof = ContainsDotProofNode(det.MX);
                                    bool contone = ContainsContoneNode(det.MX);

                                    // Each detail gets one proof type in this order of precedence:
                                    // dot proof when it has a DotProof node, the image is one-bit,
                                    // the print mode allows dot proof and the licence is present;
                                    // then contone when a Contone node exists; then form proof for
                                    // one-bit; otherwise the detail's proof style, falling back to
                                    // contone without the licence.
                                    if (dotProof && isOneBit && dotProofFLG && _dotProofLicened)
                                    {
                                        // Records that a dot proof MX profile exists. SetProofType
                                        // needs this together with a one-bit image and the licence
                                        // to offer dot proof.
                                        dotProofDevicelinkProfile = true;
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.DotProof, det.Version));
                                    }
                                    else if (contone)
                                    {
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.Descreening, det.Version));
                                    }
                                    else if (formProofFLG && isOneBit)
                                    {
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.FormProof, det.Version));
                                    }
                                    else
                                    {
                                        // For example, ProofStyle equal to DotProof without the
                                        // licence gives Descreening. With the licence it gives
                                        // DotProof even for a non-one-bit image, and that also
                                        // sets the flag below.
                                        int proofType = ((det.ProofStyle == (int)OneBitProofType.DotProof) && _dotProofLicened) ? (int)OneBitProofType.DotProof : (int)OneBitProofType.Descreening;
                                        dotProofDevicelinkProfile = dotProofDevicelinkProfile || proofType == (int)OneBitProofType.DotProof;
                                        _detList.Add(new StandardDetailInfo(det.ID, proofType, det.Version));
                                    }
                                }
                                // MXN type
                                else if (!string.IsNullOrEmpty(det.MXNProfile) || !string.IsNullOrEmpty(det.MXN))
                                {
                                    // When only MXN is set and MXNProfile is empty, both checks
                                    // return false, so the detail falls through to form proof or
                                    // to its proof style.
                                    bool dotProof = ContainsDotProofNode(det.MXNProfile);
                                    bool contone = ContainsContoneNode(det.MXNProfile);

                                    if (dotProof && isOneBit && dotProofFLG && _dotProofOpenColorLicened)
                                    {
                                        // This flag becomes mxdProfileInUse in SetProofType, which
                                        // also drops contone from the proof type list, even if
                                        // other details are contone.
                                        openColorDotProofDevicelinkProfile = true;
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.DotProof, det.Version));
                                    }
                                    else if (contone)
                                    {
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.Descreening, det.Version));
                                    }
                                    else if (formProofFLG && isOneBit)
                                    {
                                        _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.FormProof, det.Version));
                                    }
                                    else
                                    {
                                        int proofType = det.ProofStyle == (int)OneBitProofType.DotProof && _dotProofOpenColorLicened ? (int)OneBitProofType.DotProof : (int)OneBitProofType.Descreening;
                                        openColorDotProofDevicelinkProfile = openColorDotProofDevicelinkProfile || proofType == (int)OneBitProofType.DotProof;
                                        _detList.Add(new StandardDetailInfo(det.ID, proofType, det.Version));
                                    }
                                }
                                else
                                {
                                    // Details with neither MX nor MXN data always count as
                                    // contone.
                                    _detList.Add(new StandardDetailInfo(det.ID, (int)OneBitProofType.Descreening, det.Version));
                                }
                            }
                        }
                    }
                }
                else
                {
                    // For user-defined settings, the profile file alone decides whether dot proof
                    // is offered.
                    dotProofDevicelinkProfile = isMx5;
                    // isMxd plays the same role for MXN as isMx5 does for MX profiles.
                    openColorDotProofDevicelinkProfile = isMxd;
                }

                _stdID = stdID;
                _caliContainerIDVersion = job.ColorProcess.CaliContainerID;
                // SetProofType reads _stdID through the GetFirst helpers, so _stdID must be stored
                // before it runs. SetVersion reads only _detList.
                SetProofType(dotProofFLG, formProofFLG, isOneBit, dotProofDevicelinkProfile, openColorDotProofDevicelinkProfile);
                SetVersion();
            }

            /// <summary>
            /// Keeps the embedded entry at index 0 and the defined-profile entry last. It rebuilds
            /// only when the text changes, replacing the old embedded entry if there is one.
            /// </summary>
            public void SetEmbedded(string embeddedProfileName)
            {
                // The comparison below uses this formatted text, so the same profile name always
                // gives the same entry text.
                string text = string.Format(Localized.Resources.Properties.Resources.ProofOutput_EmbeddedProfile, embeddedProfileName);
                // For example, the first call sees Count 1 and inserts. A repeat with the same
                // name returns here. A new name removes the old entry at index 0 and inserts the
                // new one there.
                if (_embedded.Count > 1 && (_embedded[0] as ComboItem<bool>).Name == text)
                {
                    return;
                }
                _embedded.SuspendBinding();
                _embedded.RaiseListChangedEvents = false;
                if (_embedded.Count > 1)
                {
                    _embedded.RemoveAt(0);
                }
                _embedded.Insert(0, new ComboItem<bool>(true, text));
                _embedded.ResumeBinding();
                _embedded.RaiseListChangedEvents = true;
                _embedded.FireListResetEvent();
            }
            
            /// <summary>
            /// Parses the profile XML and looks for a non-empty Contone node; malformed XML throws
            /// here.
            /// </summary>
            private bool ContainsContoneNode(string profileXml)
            {
                if (string.IsNullOrEmpty(profileXml))
                {
                    return false;
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(profileXml);
                if (doc.DocumentElement == null)
                {
                    return false;
                }
                string contoneNode = XmlTool.ReadXmlNode(doc.DocumentElement, "Contone");
                if (string.IsNullOrEmpty(contoneNode))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Works like ContainsContoneNode but looks for a non-empty DotProof node. LoadXml
            /// throws on malformed XML, and the exception propagates out of
            /// SetAvailableProofTypeAndVersions.
            /// </summary>
            private bool ContainsDotProofNode(string profileXml)
            {
                if (string.IsNullOrEmpty(profileXml))
                {
                    return false;
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(profileXml);
                if (doc.DocumentElement == null)
                {
                    return false;
                }
                string dotProofNode = XmlTool.ReadXmlNode(doc.DocumentElement, "DotProof");
                if (string.IsNullOrEmpty(dotProofNode))
                {
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Offers dot proof only when the print mode allows it and a matching profile is
            /// licensed. Contone is offered unless an MXD profile is in use, and form proof only
            /// when allowed and the image is one-bit. Each entry carries the first detail of its
            /// type, or null when there is none.
            /// </summary>
            private void SetProofType(bool dotProofFLG, bool formProofFLG, bool isOnebit, bool mx5ProfileInUse, bool mxdProfileInUse)
            {
                _proofType.SuspendBinding();
                _proofType.RaiseListChangedEvents = false;
                _proofType.Clear();
                // Names are indexed by enum value below, which only lines up while
                // OneBitProofType's values run 0, 1, 2 and so on without gaps.
                string[] names = Enum.GetNames(typeof(OneBitProofType));
                // Enum.GetNames never returns null; this early return would also leave binding
                // suspended.
                if (names == null)
                {
                    return;
                }
                // Each of these can be null when the standard has no detail of that type, so an
                // entry may carry a null tag. For user-defined settings, they are placeholders
                // with an empty detail ID.
                StandardDetailInfo contoneDetail = GetFirstContoneDetail();
                StandardDetailInfo dotProofDetail = GetFirstDotProofDetail();
                StandardDetailInfo formProofDetail = GetFirstFormProofDetail();

                if (dotProofFLG)
                {
                    // For example, when the print mode allows dot proof and a user-defined MX5
                    // profile is used with a one-bit image and the licence is set, dot proof is
                    // offered. The MXD branch does not require a one-bit image.
                    if ((mx5ProfileInUse && isOnebit && this._dotProofLicened) || (mxdProfileInUse && this._dotProofOpenColorLicened))
                    {
                        _proofType.Add(new ComboItemTag<int, StandardDetailInfo>((int)OneBitProofType.DotProof, QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(OneBitProofType), names[(int)OneBitProofType.DotProof]), dotProofDetail));
                    }
                }
                // Entries are added in the order dot proof, contone, form proof. With an MXD
                // profile in use, no dot proof allowed and no one-bit form proof, the list ends up
                // empty.
                if (!mxdProfileInUse)
                {
                    _proofType.Add(new ComboItemTag<int, StandardDetailInfo>((int)OneBitProofType.Descreening, QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(OneBitProofType), names[(int)OneBitProofType.Descreening]), contoneDetail));
                   
                }
                if (formProofFLG && isOnebit)
                {
                    _proofType.Add(new ComboItemTag<int, StandardDetailInfo>((int)OneBitProofType.FormProof, QUARORIOPropertyItemCollection.GetLabelForEnum(typeof(OneBitProofType), names[(int)OneBitProofType.FormProof]), formProofDetail));
                }

                _proofType.ResumeBinding();
                _proofType.RaiseListChangedEvents = true;
                _proofType.FireListResetEvent();
            }

            /// <summary>
            /// User-defined settings get a placeholder with an empty detail ID, so selecting the
            /// proof type never applies a standard.
            /// </summary>
            private StandardDetailInfo GetFirstContoneDetail()
            {
                if (_stdID == Guid.Empty)                           
                    return new StandardDetailInfo(Guid.Empty, (int)QUARORIO.CPTypes.Types.OneBitProofType.Descreening, string.Empty);
                else
                {

                    // Returns the first match in _detList order, which is the order the standard's
                    // details were read in.
                    foreach (StandardDetailInfo info in _detList)
                    {
                        if (info.ProofTypeEnum == OneBitProofType.Descreening)
                        {
                            return info;
                        }
                    }
                } 
                // Null when no detail has this type, which includes the case where the standard
                // was not found in either pool.
                return null;
            }

            /// <summary>
            /// Same pattern as GetFirstContoneDetail, but for dot proof details.
            /// </summary>
            private StandardDetailInfo GetFirstDotProofDetail()
            {
                if (_stdID == Guid.Empty)
                    return new StandardDetailInfo(Guid.Empty, (int)QUARORIO.CPTypes.Types.OneBitProofType.DotProof, string.Empty);
                else
                {

                    foreach (StandardDetailInfo info in _detList)
                    {
                        if (info.ProofTypeEnum == OneBitProofType.DotProof)
                        {
                            return info;
                        }
                    }
                }
                return null;
            }


            /// <summary>
            /// Same pattern as GetFirstContoneDetail, but for form proof details.
            /// </summary>
            private StandardDetailInfo GetFirstFormProofDetail()
            {
                if (_stdID == Guid.Empty)
                    return new StandardDetailInfo(Guid.Empty, (int)QUARORIO.CPTypes.Types.OneBitProofType.FormProof, string.Empty);
                else
                {
                    foreach (StandardDetailInfo info in _detList)
                    {
                        if (info.ProofTypeEnum == OneBitProofType.FormProof)
                        {
                            return info;
                        }
                    }
                }
                return null;
            }
           
            /// <summary>
            /// Lists every detail in _detList regardless of its proof type, so user-defined
            /// settings leave the version list empty.
            /// </summary>
            private void SetVersion()
            {
                _version.SuspendBinding();
                _version.RaiseListChangedEvents = false;
                _version.Clear();
                foreach (StandardDetailInfo info in _detList)
                {
                    _version.Add(new ComboItemTag<Guid, StandardDetailInfo>(info.StandardDetail, info.Version, info));
                }

                _version.ResumeBinding();
                _version.RaiseListChangedEvents = true;
                _version.FireListResetEvent();     
        
            }

            #endregion Methods

            #region IDisposable Members

            /// <summary>
            /// Each binding source is disposed once and then set to null, so a second Dispose does
            /// nothing. After Dispose, the list properties return null and the Set methods must not
            /// be called.
            /// </summary>
            public void Dispose()
            {
                if (_standards != null)
                {
                    _standards.Dispose();
                    _standards = null;
                }
                if (_intent != null)
                {
                    _intent.Dispose();
                    _intent = null;
                }
                
                if(_proofType != null)
                {
                    _proofType.Dispose();
                    _proofType = null;
                }
                if (_version != null)
                {
                    _version.Dispose();
                    _version = null;
                }
                if (_embedded != null)
                {
                    _embedded.Dispose();
                    _embedded = null;
                }
            }

            #endregion

           #region Helper class

            /// <summary>
            /// Holds one detail's ID, its proof type as an int, and its version string. It is used
            /// as the tag on proof type and version items.
            /// </summary>
            internal class StandardDetailInfo
            {
                #region Members

                private Guid _stdDetail;
                private int _proofType;
                private string _version;

                #endregion Members

                #region Constructor

                public StandardDetailInfo(Guid stdDetail, int proofType, string version)
                {
                    _stdDetail = stdDetail;
                    _proofType = proofType;
                    _version = version;
                }

                #endregion Constructor

                #region Properties

                public Guid StandardDetail
                {
                    get { return _stdDetail; }
                    set { _stdDetail = value; }
                }

                public int ProofType
                {
                    get { return _proofType; }
                    set { _proofType = value; }
                }

                /// <summary>
                /// A plain cast, so an int with no matching member still converts without error.
                /// </summary>
                public OneBitProofType ProofTypeEnum
                {
                    get{ return (OneBitProofType)_proofType; }
                }

                public string Version
                {
                    get { return _version; }
                    set { _version = value; }
                }

	            #endregion Properties
            }
            #endregion Helper class
        }

        /// <summary>
        /// Names are compared culture-sensitively; an unnamed first standard counts as equal and an
        /// unnamed second one sorts after, so order with unnamed standards is not consistent.
        /// </summary>
        internal class StdComparer : IComparer<Standard>
        {
            public int Compare(Standard std1, Standard std2)
            {
                if (std1 == null || string.IsNullOrEmpty(std1.Name))
                {
                    return 0;
                }
                if (std2 == null || string.IsNullOrEmpty(std2.Name))
                {
                    // Returning -1 here places a named first standard before an unnamed or null
                    // second one.
                    return -1;
                }
                return std1.Name.CompareTo(std2.Name);
            }
        }
    }
}
