using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.Interfaces.Dialog;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Caching;
using QUARORIO.CPTypes.System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;

namespace QUARORIO.Workflow
{
    /// <summary>
    /// Class to represent a workflow
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class WorkflowDef : SyncItemBase, IWorkflow, IVisited
    {
        /// <summary>
        /// Names the property of the one-bit search modes a change notification is about.
        /// </summary>
        public enum OneBitSearchModesPropertyKeys
        {
            ScreenSetOneBit
        }

        #region Fields
        /// <summary>
        /// Kept as a plain field and copied by the copy constructor, so a clone keeps the same hold
        /// setting.
        /// </summary>
        private bool _putOnHoldConnectJob;

        #endregion

        #region Properties

        /// <summary>
        /// Whether to put on hold connect job
        /// </summary>
        public bool PutOnHoldConnectJob
        {
            get { return _putOnHoldConnectJob; }
            set { _putOnHoldConnectJob = value; }
        }

        /// <summary>
        /// Defaults to millimetres; a workflow that is created new and never given a unit measures
        /// in millimetres.
        /// </summary>
        private QUARORIO.BasicTypes.Types.LengthUnit _unit = QUARORIO.BasicTypes.Types.LengthUnit.mm;

        /// <summary>
        /// The length unit of the workflow
        /// </summary>
        public QUARORIO.BasicTypes.Types.LengthUnit Unit
        {
            get { return _unit; }
            set { _unit = value; }
        }

        /// <summary>
        /// The id of the element
        /// </summary>
        private Guid _ID = Guid.NewGuid();
        /// <summary>
        /// A new workflow gets a fresh Guid, but the copy constructor overwrites it, so a clone
        /// carries the same ID as its source.
        /// </summary>
        public Guid ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        /// <summary>
        /// The name of the workflow
        /// </summary>
        private string _Name = string.Empty;
        public string Name
        {
            set { _Name = value; }
            get { return _Name; }
        }

        /// <summary>
        /// Message for the state of the element
        /// </summary>
        private string _Message = string.Empty;
        public string Message
        {
            set { _Message = value; }
            get { return _Message; }
        }

        /// <summary>
        /// The CurrentWorkflowState of this workflow
        /// </summary>
        private WorkflowState _CurrentWorkflowState = WorkflowState.Process;
        public WorkflowState CurrentWorkflowState
        {
            set
            {
                _CurrentWorkflowState = value;
            }
            get
            {
                return _CurrentWorkflowState;
            }
        }

        /// <summary>
        /// Indicates if this workflow is considered active or not
        /// </summary>
        private bool _IsActive = true;
        public bool IsActive
        {
            set
            {
                _IsActive = value;
            }
            get
            {
                return _IsActive;
            }
        }

        /// <summary>
        /// Guid.Empty means no hotfolder is linked; the copy constructor copies only this Guid, not
        /// the hotfolder object.
        /// </summary>
        private Guid _Hotfolder = Guid.Empty;
        public Guid Hotfolder
        {
            set { _Hotfolder = value; }
            get { return _Hotfolder; }
        }

        /// <summary>
        /// The priority this workflow has. 
        /// </summary>
        private int _Priority = 5;
        /// <summary>
        /// Starts at 5; the setter accepts any int without a range check.
        /// </summary>
        public int Priority
        {
            get
            {
                return _Priority;
            }
            set
            {
                _Priority = value;
            }
        }

        /// <summary>
        /// Not serialized directly; XmlSubset carries the value as an int so the XML holds a number
        /// instead of the enum name.
        /// </summary>
        private Subset _subset;
        [XmlIgnore]
        public Subset Subset
        {
            get
            {
                return _subset;
            }
            set
            {
                _subset = value;
            }
        }

        /// <summary>
        /// Any int read from XML is cast to Subset without checking, so a value that matches no
        /// enum member is still stored as is.
        /// </summary>
        [XmlElement("Subset")]
        public int XmlSubset
        {
            get
            {
                return (int)_subset;
            }
            set
            {
                _subset = (Subset)value;
            }
        }

        /// <summary>
        /// The number of copies set for the workflow
        /// </summary>
        private int _Copies = 1;
        public int Copies
        {
            set { _Copies = value; }
            get { return _Copies; }
        }

        /// <summary>
        /// Whether the job copies are used for the nesting
        /// </summary>
        private bool _jobCopiesForNesting;
        public bool JobCopiesForNesting
        {
            set { _jobCopiesForNesting = value; }
            get { return _jobCopiesForNesting; }
        }

        /// <summary>
        /// The printing time of the workflow
        /// </summary>
        private DateTime _PrintingTime = DateTime.Now;
        /// <summary>
        /// Defaults to the time the object is created; the copy constructor overwrites it with the
        /// source's time.
        /// </summary>
        public DateTime PrintingTime
        {
            set { _PrintingTime = value; }
            get { return _PrintingTime; }
        }

        /// <summary>
        /// Filter settings
        /// </summary>
        private IFilterTemplate _Filter = new FilterTemplate();
        /// <summary>
        /// The interface cannot be written by XmlSerializer, so it is ignored here and written
        /// through FilterSerialize instead.
        /// </summary>
        [XmlIgnore]
        public IFilterTemplate Filter
        {
            set
            {
                _Filter = value;
            }
            get
            {
                return _Filter;
            }
        }
        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("FilterTemplate")]
        [SyncParentIgnore]
        public InterfaceSerializer<IFilterTemplate> FilterSerialize
        {
            // Builds a new wrapper on every read; changes made to the wrapper object never reach
            // the field except through the setter.
            get
            {
                return new InterfaceSerializer<IFilterTemplate>(_Filter);
            }
            set
            {
                // Setting this replaces the whole filter with the deserialized node instead of
                // merging into it.
                _Filter = value.Node;
            }
        }

        /// <summary>
        /// Separation
        /// </summary>
        private ISeparation _InputSeparation = new Separation();
        [XmlIgnore]
        public ISeparation InputSeparation
        {
            set
            {
                _InputSeparation = value;
            }
            get
            {
                return _InputSeparation;
            }
        }
        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("Separation")]
        [SyncParentIgnore]
        public InterfaceSerializer<ISeparation> ISeparationSerialize
        {
            get
            {
                return new InterfaceSerializer<ISeparation>(_InputSeparation);
            }
            set
            {
                _InputSeparation = value.Node;
            }
        }

        /// <summary>
        /// Like the other interface-typed settings, it is written to XML only through its
        /// InterfaceSerializer companion property.
        /// </summary>
        private IOneBitSearchModes _oneBitSearchModes = new OneBitSearchModes();
        /// <summary>
        /// OneBitModes
        /// </summary>
        [XmlIgnore]
        public IOneBitSearchModes OneBitSearchModes
        {
            set
            {
                _oneBitSearchModes = value;
            }
            get
            {
                return _oneBitSearchModes;
            }
        }

        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("OneBitSearchModes")]
        [SyncParentIgnore]
        public InterfaceSerializer<IOneBitSearchModes> OneBitSearchModesSerialize
        {
            get { return new InterfaceSerializer<IOneBitSearchModes>(_oneBitSearchModes); }
            set { _oneBitSearchModes = value.Node; }
        }

        /// <summary>
        /// Colormanagement properties
        /// </summary>
        private IColorManagement _ColorManagementSettings = ColorManagement.Create();
        [XmlIgnore]
        public IColorManagement ColorManagementSettings
        {
            set
            {
                _ColorManagementSettings = value;
            }
            get
            {
                return _ColorManagementSettings;
            }
        }
        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("ColorManagement")]
        [SyncParentIgnore]
        public InterfaceSerializer<IColorManagement> ColorManagementSettingsSerialize
        {
            get
            {
                return new InterfaceSerializer<IColorManagement>(_ColorManagementSettings);
            }
            set
            {
                _ColorManagementSettings = value.Node;
            }
        }

        /// <summary>
        /// The guid of the nesting Template
        /// </summary>
        private Guid _NestingTemplate = Guid.Empty;
        /// <summary>
        /// Guid.Empty means no nesting template is referenced; only the reference is copied, never
        /// the template itself.
        /// </summary>
        public Guid NestingTemplate
        {
            get
            {
                return _NestingTemplate;
            }

            set
            {
                _NestingTemplate = value;
            }
        }

        /// <summary>
        /// The rip properties
        /// </summary>
        private IRipProperties _RipSettings = new RipProperties();
        [XmlIgnore]
        public IRipProperties RipSettings
        {
            set
            {
                _RipSettings = value;
            }
            get
            {
                return _RipSettings;
            }
        }

        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("RipProperties")]
        [SyncParentIgnore]
        public InterfaceSerializer<IRipProperties> RipSettingsSerialize
        {
            set
            {
                _RipSettings = value.Node;
            }
            get
            {
                return new InterfaceSerializer<IRipProperties>(_RipSettings);
            }
        }


        /// <summary>
        /// Keyed by printer instance ID; written to XML through WFPrinterSettingsDicSerialize
        /// because XmlSerializer cannot write an IDictionary.
        /// </summary>
        private IDictionary<Guid, IWFPrinterProperties> _WFPrinterSettingsDic = new Dictionary<Guid, IWFPrinterProperties>();

        [XmlIgnore]
        public IDictionary<Guid, IWFPrinterProperties> WFPrinterSettings
        {
            set
            {
                _WFPrinterSettingsDic = value;
            }

            get
            {
                return _WFPrinterSettingsDic;
            }
        }

        /// <summary>
        /// Provides a read-only copy of the printer settings dictionary
        /// </summary>
        [XmlIgnore]
        [SyncParentIgnore]
        public IDictionary<Guid, IWFPrinterProperties> ReadOnlyPrinterSettings
        {
            get
            {
                // The lock covers only this copy. Add, Remove and the serializer access the
                // dictionary without taking it, so the lock excludes only other readers of this
                // property.
                lock (_WFPrinterSettingsDic)
                {
                    // Returns a shallow copy: later adds or removes do not show up in it, but the
                    // property objects are the same instances as in the workflow.
                    return new Dictionary<Guid, IWFPrinterProperties>(WFPrinterSettings);
                }
            }
        }

        [XmlElement("WFPrinterSettingsDic")]
        [SyncParentIgnore]
        public WFPrinterSettingsCollectionSerializer WFPrinterSettingsDicSerialize
        {
            set
            {
                // Replaces the whole dictionary with the deserialized one; entries that were there
                // before are dropped.
                _WFPrinterSettingsDic = value.WFPrinterSettingsCollection;
            }

            get
            {
                return new WFPrinterSettingsCollectionSerializer(_WFPrinterSettingsDic);
            }
        }

        /// <summary>
        /// Add WorkflowPrinterProperties
        /// </summary>
        /// <param name="printerInstanceID"></param>
        /// <param name="relatedPrinterProperties"></param>
        public void AddWorkflowPrinterProperties(Guid printerInstanceID, IWFPrinterProperties relatedPrinterProperties)
        {

            // A copy built by the WFPrinterProperties constructor is stored, not the caller's
            // object itself. Removing first avoids the ArgumentException that Dictionary.Add
            // throws on a key that is already present; for a new key Remove does nothing.
            _WFPrinterSettingsDic.Remove(printerInstanceID);
            _WFPrinterSettingsDic.Add(printerInstanceID, new WFPrinterProperties(relatedPrinterProperties));

        }

        /// <summary>
        /// Delete workflow printer properties
        /// </summary>
        /// <param name="printerInstanceID"></param>
        public void RemoveWorkflowPrinterProperties(Guid printerInstanceID)
        {
            // Removing an ID that is not present does nothing and throws no error.
            _WFPrinterSettingsDic.Remove(printerInstanceID);
        }

        /// <summary>
        /// The image processing properties
        /// </summary>
        private IImageProcessing _ImageProcessSettings = new ImageProcessing();
        [XmlIgnore]
        public IImageProcessing ImageProcessSettings
        {
            set
            {
                _ImageProcessSettings = value;
            }
            get
            {
                return _ImageProcessSettings;
            }
        }

        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("ImageProcessing")]
        [SyncParentIgnore]
        public InterfaceSerializer<IImageProcessing> ImageProcessSettingsSerialize
        {
            set
            {
                _ImageProcessSettings = value.Node;
            }
            get
            {
                return new InterfaceSerializer<IImageProcessing>(_ImageProcessSettings);
            }
        }

        /// <summary>
        /// The Preconditions which must be met to execute the workflow
        /// </summary>
        private IDefaultAdditionalJobElements _PrerequisiteJobElements = new DefaultAdditionalJobElements();
        [XmlIgnore]
        public IDefaultAdditionalJobElements PrerequisiteJobElements
        {
            set
            {
                _PrerequisiteJobElements = value;
            }
            get
            {
                return _PrerequisiteJobElements;
            }
        }

        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("DefaultAdditionalJobElements")]
        [SyncParentIgnore]
        public InterfaceSerializer<IDefaultAdditionalJobElements> PrerequisiteJobElementsSerialize
        {
            set
            {
                _PrerequisiteJobElements = value.Node;
            }
            get
            {
                return new InterfaceSerializer<IDefaultAdditionalJobElements>(_PrerequisiteJobElements);
            }
        }

        /// <summary>
        /// Settings of the cleanup process
        /// </summary>
        private ICleanupBackupParams _CleanupSettings = CleanupBackupParams.Create();
        /// <summary>
        /// Settings of the cleanup process
        /// </summary>
        [XmlIgnore]
        public ICleanupBackupParams CleanupSettings
        {
            set
            {
                _CleanupSettings = value;
            }
            get
            {
                return _CleanupSettings;
            }
        }

        /// <summary>
        /// This property is specially for serialization to be used with InterfaceSerializer class
        /// </summary>
        [XmlElement("CleanupBackupParams")]
        [SyncParentIgnore]
        public InterfaceSerializer<ICleanupBackupParams> CleanupSettingsSerialize
        {
            set
            {
                _CleanupSettings = value.Node;
            }
            get
            {
                return new InterfaceSerializer<ICleanupBackupParams>(_CleanupSettings);
            }
        }

        /// <summary>
        /// The order index of the workflow
        /// </summary>
        private int _SequenceOrderIndex;
        /// <summary>
        /// Written to XML and compared by CompareTo, so sorted workflows come out in this order.
        /// </summary>
        [XmlElement("SequenceOrderIndex")]
        [SyncParentIgnore]
        public int SequenceOrderIndex
        {
            set
            {
                _SequenceOrderIndex = value;
            }
            get
            {
                return _SequenceOrderIndex;
            }
        }

        /// <summary>
        /// Paper tint simulation and gapless tint are on by default for a new workflow.
        /// </summary>
        private bool _paperTintSimulation = true;
        public bool PaperTintSimulation
        {
            get { return _paperTintSimulation; }
            set { _paperTintSimulation = value; }
        }

        private bool _gaplessPaperTint = true;
        public bool GaplessPaperTint
        {
            get { return _gaplessPaperTint; }
            set { _gaplessPaperTint = value; }
        }

        private bool _exportJobForRemoteProofing;
        public bool ExportJobForRemoteProofing
        {
            get { return _exportJobForRemoteProofing; }
            set { _exportJobForRemoteProofing = value; }
        }

        private bool _printOnLocalPrinterBeforeExporting;
        public bool PrintOnLocalPrinterBeforeExporting
        {
            get { return _printOnLocalPrinterBeforeExporting; }
            set { _printOnLocalPrinterBeforeExporting = value; }
        }
        
        /// <summary>
        /// Guid.Empty means no remote site is chosen; it goes together with
        /// ExportJobForRemoteProofing.
        /// </summary>
        private Guid _remoteSiteId = Guid.Empty;
        public Guid RemoteSiteId
        {
            get { return _remoteSiteId; }
            set { _remoteSiteId = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default empty constructor
        /// </summary>
        public WorkflowDef()
        {
        }

        /// <summary>
        /// Creates new workflow based on existing one
        /// </summary>
        /// <param name="source">WorkflowDef</param>
        public WorkflowDef(IWorkflow source)
            : this()
        {
            #region Copy IWorkflow

            // The ID is kept, not renewed, so the copy stands for the same workflow; a caller that
            // needs a distinct workflow must set a new ID.
            this.ID = source.ID;

            // Each settings object is rebuilt through its own copy constructor or Create overload,
            // so editing the copy does not change the source.
            this.OneBitSearchModes = new OneBitSearchModes(source.OneBitSearchModes);
            this.CleanupSettings = CleanupBackupParams.Create(source.CleanupSettings);

            this.ColorManagementSettings = ColorManagement.Create(source.ColorManagementSettings);
            this.Copies = source.Copies;
            this.CurrentWorkflowState = source.CurrentWorkflowState;
            this.Filter = new FilterTemplate(source.Filter);
            this.Hotfolder = source.Hotfolder;
            this.Unit = source.Unit;
            this.ImageProcessSettings = new ImageProcessing(source.ImageProcessSettings);
            this.InputSeparation = new Separation(source.InputSeparation);
            this.IsActive = source.IsActive;
            // string.Copy gives a separate string instance; a null source name makes it throw
            // ArgumentNullException.
            this.Name = string.Copy(source.Name);
            this.NestingTemplate = source.NestingTemplate;
            this.PrerequisiteJobElements = new DefaultAdditionalJobElements(source.PrerequisiteJobElements);

            // The dictionary starts empty from the field initializer, so Add cannot hit a
            // duplicate key here. Every entry is copied, so the source's printer settings are not
            // shared.
            foreach (KeyValuePair<Guid, IWFPrinterProperties> printerSettings in source.WFPrinterSettings)
            {
                this.WFPrinterSettings.Add(printerSettings.Key, new WFPrinterProperties(printerSettings.Value));
            }

            this.PrintingTime = source.PrintingTime;
            this.Priority = source.Priority;
            this.Subset = source.Subset;
            // The nested advanced rip properties are replaced separately after the RipProperties
            // copy, so they are never shared with the source.
            this.RipSettings = new RipProperties(source.RipSettings);
            this.RipSettings.AdvancedRipProperties = new AdvancedRipProperties(source.RipSettings.AdvancedRipProperties);
            this.SequenceOrderIndex = source.SequenceOrderIndex;
            this.JobCopiesForNesting = source.JobCopiesForNesting;
            this.PutOnHoldConnectJob = source.PutOnHoldConnectJob;
            // Message is copied by reference; strings cannot change, so the copy and the source
            // cannot affect each other through it.
            this.Message = source.Message;
            this.PaperTintSimulation = source.PaperTintSimulation;
            this.GaplessPaperTint = source.GaplessPaperTint;
            this.ExportJobForRemoteProofing = source.ExportJobForRemoteProofing;
            this.PrintOnLocalPrinterBeforeExporting = source.PrintOnLocalPrinterBeforeExporting;
            this.RemoteSiteId = source.RemoteSiteId;
            #endregion
        }

        #endregion

        #region IVisited Members

        /// <summary>
        /// Deprecated function needed for proxy object support
        /// </summary>
        IQuarorioResult IVisited.Accept(IVisitor visitor)
        {
            // Always throws, so any visitor that reaches a workflow through IVisited fails here.
            throw new Exception("Critical Error: Not longer used because of proxy problems");
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Method to compare a workflow to another one
        /// </summary>
        /// <param name="obj">workflow to compare</param>
        /// <returns>the result of comparing the sequence order indexes</returns>
        public int CompareTo(Object obj)
        {
            // Any object that is not an IWorkflow, including null, throws instead of being ordered
            // first or last.
            IWorkflow userObj = obj as IWorkflow;

            if (userObj == null)
            {
                throw new Exception("Error: Cannot Compare object with IWorkflow");
            }
            else
            {
                // Only SequenceOrderIndex is compared; two workflows with the same index compare
                // as equal even if every other setting differs.
                return this.SequenceOrderIndex.CompareTo(userObj.SequenceOrderIndex);
            }
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Clone goes through the copy constructor, so it is a deep copy of the settings that
            // keeps the same ID.
            return new WorkflowDef(this);
        }

        #endregion
    }
}
