/*
 * Models one print job as a serializable object that holds its printer, paper, colour and state
 * settings plus an ordered list of child job elements. The copy constructor builds a deep copy: it
 * copies the settings, clones the paper settings, colour calibration, layout, channels and spot
 * sets, and clones each child through ICloneable. The child list is the one piece of shared state.
 * The public add and remove methods take a lock on it, the side-job and layer-job interface views
 * filter it by type, and the private RemoveNode helpers remove direct children by reference or by
 * ID. Interface-typed members are hidden from XML and written through wrapper properties that
 * convert them on the way out and back in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation; 



namespace QUARORIO.Caching.JobElements
{
	/// <summary>
	/// Binary-serializable, and it also carries XML serializer attributes. Members typed as
	/// interfaces are marked XmlIgnore and are written through InterfaceSerializer or SubXmlString
	/// wrapper properties under fixed element names.
	/// </summary>
	[Serializable()]
    public class Job : QUARORIO.CP.Proxy.SyncItemBase, QUARORIO.Caching.Interfaces.IVisited, QUARORIO.Caching.Interfaces.ISideJobsAccess, QUARORIO.Caching.Interfaces.IJob, QUARORIO.Caching.Interfaces.IJobElement, QUARORIO.Caching.Interfaces.IElement, QUARORIO.Caching.Interfaces.IChilds, System.ICloneable, IJobElementOperation, QUARORIO.Caching.Interfaces.IComposite, QUARORIO.CPTypes.Layers.ILayerJobsAccess
    {
		protected bool _isExported;
        private bool _readOnlyImport = false;
        private string _jobStatusEmailSettingsXml;
        #region Members

		protected QUARORIO.Caching.Interfaces.ILayout _layout = null;
		protected bool _autoplacement = false;
		protected string _serialNr;
		protected System.Guid _paperSizeID = System.Guid.Empty;
		protected string _message;
		protected string _comment;
		protected QUARORIO.CPTypes.PrintStatus _state;
		protected QUARORIO.BasicTypes.States.WaitForUserActionUseCase _waitForUserActionState;
		protected System.DateTime _lastPrinted;
		protected int _progress = 0;
		protected bool _isImported = false;
		protected bool _isEmbedded = false;
		protected long _lastUpdate = 0;
		protected QUARORIO.CPTypes.Types.ChangeResource _originalChangeSource;
		protected QUARORIO.CPTypes.PrintJobPurpose _purpose;
		protected long _dongleSerialNumber;
		protected QUARORIO.CPTypes.Interfaces.Dialog.Subset _workflowPagesSubset;
        /// <summary>
        /// An empty import path and enabled paper-tint options are what a new job starts with. The
        /// copy constructor overwrites all three with the source's values.
        /// </summary>
        private string _importPath = string.Empty;
        private bool _paperTintSimulation = true;
        private bool _gaplessPaperTint = true;
        #endregion

        /// <summary>
        /// Left out of binary serialization. A deserialized instance does not run field
        /// initializers, so SetOperation and DoOperation create it again when it is null.
        /// </summary>
        [NonSerialized()]
        protected JobElementOperation _jobOperation = new JobElementOperation();

        #region QUARORIO.Caching.Interfaces.IJobElement Members

        /// <summary>
        /// Each new instance gets a fresh ID, but the copy constructor sets ID from the source, so
        /// a clone shares its source's identity.
        /// </summary>
        protected System.Guid _id = System.Guid.NewGuid();

        protected string _filePathName = string.Empty;

        /// <summary>
        /// Starts as an empty list. The copy constructor replaces it only when the source's
        /// Channels is not null, so a null source collection leaves the clone with an empty one.
        /// </summary>
        protected System.Collections.Generic.ICollection<QUARORIO.Caching.Interfaces.IChannel> _channels = new List<QUARORIO.Caching.Interfaces.IChannel>();

        #endregion

        #region QUARORIO.Caching.Interfaces.IJob Members

        protected string _name = System.String.Empty;

		protected System.Guid _printer = System.Guid.Empty;

		/// <summary>
		/// A new job prints one copy at priority 5 and finishes automatically until these are set.
		/// </summary>
		protected System.Int32 _copies = 1;

        protected int _priority = 5;

        protected bool _autoFinish = true;

		protected QUARORIO.Caching.Interfaces.IJobPaperSettings _paperSettings = new JobPaperSettings();

		protected QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration _colorProcess = new QUARORIO.CP.Proxy.ColorProcessCalibration();

		/// <summary>
		/// Local time at construction. The copy constructor overwrites it with the source's Created
		/// value.
		/// </summary>
		protected System.DateTime _created = DateTime.Now;

		protected System.Guid _contextId = Guid.Empty;

        #endregion

        #region QUARORIO.Caching.Interfaces.IChilds Members

		/// <summary>
		/// Direct children of the job, kept in insertion order. The list object is also the lock
		/// used by ReadOnlyChildsList, AddChild, AddChilds, RemoveChild, RemoveChilds and
		/// RemoveAll.
		/// </summary>
		protected System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobElement> _childsList = new List<QUARORIO.Caching.Interfaces.IJobElement>();
		protected System.Guid _nestingTemplateID = System.Guid.Empty;
        private System.Collections.Generic.IEnumerable<QUARORIO.CP.SpotColors.ISpotSetItem> _spotSetItems = new List<QUARORIO.CP.SpotColors.ISpotSetItem>();

        #endregion

        #region Ctors

        public Job() { }
        
        /// <summary>
        /// Deep-copy constructor used by Clone. Reference-typed settings get fresh copies rather
        /// than shared references. If any child does not implement ICloneable, an
        /// InvalidCastException leaves the constructor and no copy is returned.
        /// </summary>
        public Job(QUARORIO.Caching.Interfaces.IJob source)
            : this()
        {
			this.Name = source.Name;
			this.Printer = source.Printer;
			this.Copies = source.Copies;
            this.PaperTintSimulation = source.PaperTintSimulation;
            this.GaplessPaperTint = source.GaplessPaperTint;
            this.Priority = source.Priority;
			this.PaperSizeID = source.PaperSizeID;
			this.JobType = source.JobType;
			this._paperSettings = new JobPaperSettings(source.PaperSettings);
			this.AutoPlacement = source.AutoPlacement;
			this.AutoFinish = source.AutoFinish;
			this.SerialNumber = source.SerialNumber;
			this._colorProcess = new QUARORIO.CP.Proxy.ColorProcessCalibration(source.ColorProcess);
			this.Message = source.Message;
			this.Comment = source.Comment;
			this.State = source.State;
			this.WaitForUserActionState = source.WaitForUserActionState;
			this.Created = source.Created;
			this.LastPrinted = source.LastPrinted;
			this.Progress = source.Progress;
			this.LastUpdate = source.LastUpdate;
            // Spot sets are cloned here, whereas the SpotSetItems setter stores whatever reference
            // it is given.
            this._spotSetItems = QUARORIO.Controls.SpotSetItem.Clone(source.SpotSetItems); 
			this.IsImported = source.IsImported;
			this.IsEmbedded = source.IsEmbedded;
			this.ContextID = source.ContextID;

			//IJobElement part
			this.ID = source.ID;
			this.FilePathName = source.FilePathName;
			this.Layout = new QUARORIO.Caching.JobElements.Layout(source.Layout);

            this.JobStatusEmailSettingsXml = source.JobStatusEmailSettingsXml;

			
			if(source.Channels != null)
			{
				List<QUARORIO.Caching.Interfaces.IChannel> list = new List<QUARORIO.Caching.Interfaces.IChannel>();

				foreach(QUARORIO.Caching.Interfaces.IChannel channel in source.Channels)
				{
					list.Add(new Channel(channel));
				}
				this.Channels = list;
			}

			//IChilds part
			foreach(QUARORIO.Caching.Interfaces.IJobElement element in source.ReadOnlyChildsList)
			{
				System.ICloneable clone = element as ICloneable;
				if(clone != null)
				{
					this._childsList.Add( (QUARORIO.Caching.Interfaces.IJobElement)clone.Clone() );
				}
				else
				{
					throw new System.InvalidCastException();
				}
			}
			this.NestingTemplateID = source.NestingTemplateID;
			this.ReadOnlyImport = source.ReadOnlyImport;
            IsExported = source.IsExported;
            ImportPath = source.ImportPath;
            OriginalChangeSource = source.OriginalChangeSource;
            Purpose = source.Purpose;
		    WorkflowPagesSubset = source.WorkflowPagesSubset;
        }
        #endregion

        #region QUARORIO.Caching.Interfaces.IChilds Members

        /// <summary>
        /// Returns a new list copied under the lock. Callers can enumerate or change the copy
        /// without affecting the job or racing with the locked add and remove methods.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
		[SyncParentIgnore()]
		public System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.IJobElement> ReadOnlyChildsList
		{
			get
			{
				System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobElement> list = null;
				lock( this._childsList)
				{
                    list = new System.Collections.Generic.List<QUARORIO.Caching.Interfaces.IJobElement>(this._childsList);
				}
				return list;
			}
		}

		/// <summary>
		/// Returns a read-only wrapper over the live list, not a snapshot, so later changes to the
		/// children show through it. It does not take the lock.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.IJobElement> ChildsList
		{
			get
			{
				return this._childsList.AsReadOnly();
			}
		}

		/// <summary>
		/// Always returns true. List.Add accepts duplicates and null, unlike ISideJobsAccess.Add
		/// and ILayerJobsAccess.Add, which reject an element that is already present.
		/// </summary>
		public bool AddChild(QUARORIO.Caching.Interfaces.IJobElement jobElement)
		{
			lock(this._childsList)
			{
				this._childsList.Add( jobElement );
			}			
            return true;
		}
		/// <summary>
		/// Adds the whole list in one locked step. A null argument makes AddRange throw
		/// ArgumentNullException.
		/// </summary>
		public bool AddChilds(System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.IJobElement> childs)
		{
			lock(this._childsList)
			{
				this._childsList.AddRange( childs );
			}			
            return true;
		}
		/// <summary>
		/// List.Remove takes out only the first element that Equals the argument and returns false
		/// when none does.
		/// </summary>
		public bool RemoveChild(QUARORIO.Caching.Interfaces.IJobElement jobElement)
		{
			bool removed = false;
			lock(this._childsList)
			{
				removed = this._childsList.Remove( jobElement );
			}			
            return removed;
		}
		/// <summary>
		/// Stops at the first element that cannot be removed, and elements removed before it stay
		/// removed. For children [a,b,c] and input [a,x,b], a is removed, the loop stops at x, b
		/// stays, and the result is false. An empty input also returns false.
		/// </summary>
		public bool RemoveChilds(System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.IJobElement> childs)
		{
			bool removed = false;
			lock(this._childsList)
			{
				foreach(QUARORIO.Caching.Interfaces.IJobElement element in childs)
				{
					removed = this._childsList.Remove( element );
					if(!removed)
						break;
				}
			}			
            return removed;
		}
		/// <summary>
		/// Clears every child and always returns true.
		/// </summary>
		public bool RemoveAll()
		{
			lock(this._childsList)
			{
				this._childsList.Clear();
			}			
            return true;
		}

		#endregion

        #region ISideJobsAccess Members
        /// <summary>
        /// Builds a new list each time from the children that implement ISideJob, in child order.
        /// Adding to it does not change the job, and the setter always throws
        /// NotImplementedException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        [SyncParentIgnore()]
        System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.ISideJob> QUARORIO.Caching.Interfaces.ISideJobsAccess.SideJobCollection
        {
            get
            {
                System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.ISideJob> sides = new System.Collections.Generic.List<QUARORIO.Caching.Interfaces.ISideJob>();
                foreach (QUARORIO.Caching.Interfaces.IJobElement child in _childsList)
                {
                    QUARORIO.Caching.Interfaces.ISideJob side = child as QUARORIO.Caching.Interfaces.ISideJob;
                    if (side != null)
                    {
                        sides.Add(side);
                    }
                }

                return sides;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }
        /// <summary>
        /// Rejects a child already in the list (by Contains) and returns false. Otherwise it
        /// appends the child without taking the lock.
        /// </summary>
        bool QUARORIO.Caching.Interfaces.ISideJobsAccess.Add(QUARORIO.Caching.Interfaces.ISideJob child)
        {
            if (_childsList.Contains(child))
            {
                return false;
            }
            else
            {
                _childsList.Add(child);
                return true;
            }
        }
        /// <summary>
        /// Removes only a direct child that is the same reference.
        /// </summary>
        bool QUARORIO.Caching.Interfaces.ISideJobsAccess.Remove(QUARORIO.Caching.Interfaces.ISideJob child)
        {
            return this.RemoveNode(child);
        }
        #endregion

        /// <summary>
        /// Builds a new list each time from the children that implement ILayerJob, in child order.
        /// The setter always throws NotImplementedException.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.ILayerJob> QUARORIO.CPTypes.Layers.ILayerJobsAccess.LayerJobCollection
        {
            get
            {
                System.Collections.Generic.IList<QUARORIO.Caching.Interfaces.ILayerJob> layerJobs = new System.Collections.Generic.List<QUARORIO.Caching.Interfaces.ILayerJob>();
                foreach (QUARORIO.Caching.Interfaces.IJobElement child in _childsList)
                {
                    QUARORIO.Caching.Interfaces.ILayerJob layerJob = child as QUARORIO.Caching.Interfaces.ILayerJob;
                    if (layerJob != null)
                    {
                        layerJobs.Add(layerJob);
                    }
                }

                return layerJobs;
            }
            set
            {
                throw new System.NotImplementedException();
            }
        }
        /// <summary>
        /// The same duplicate check as the side-job Add: an element already present gives false and
        /// is not added again.
        /// </summary>
        bool QUARORIO.CPTypes.Layers.ILayerJobsAccess.Add(QUARORIO.Caching.Interfaces.ILayerJob child)
        {
            if (_childsList.Contains(child))
            {
                return false;
            }
            else
            {
                _childsList.Add(child);
                return true;
            }
        }
        /// <summary>
        /// First removes each direct child whose ID is listed in RelatedLayers. Guid.Empty entries
        /// and IDs not found are skipped silently. Then it removes the layer job itself. The return
        /// value reflects only that last removal.
        /// </summary>
        bool QUARORIO.CPTypes.Layers.ILayerJobsAccess.Remove(QUARORIO.Caching.Interfaces.ILayerJob child)
        {
            foreach(System.Guid layerID in child.RelatedLayers)
            {
                this.RemoveNode(layerID);
            }
            return this.RemoveNode(child);
        }
        /// <summary>
        /// Looks up the first child with the given ID. If none exists, or that child is not an
        /// ILayerJob, it returns false and nothing is removed. Otherwise it goes through the
        /// layer-job Remove, so related layers are removed too.
        /// </summary>
        bool QUARORIO.CPTypes.Layers.ILayerJobsAccess.RemoveLayer(System.Guid layerID)
        {
            QUARORIO.Caching.Interfaces.ILayerJob layerJob = _childsList.FirstOrDefault(x => x.ID == layerID) as QUARORIO.Caching.Interfaces.ILayerJob;
            return layerJob != null && ((QUARORIO.CPTypes.Layers.ILayerJobsAccess)this).Remove(layerJob);
        }
        #region QUARORIO.Caching.Interfaces.IJobElement Members

		public System.Guid ID
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}


		[System.Xml.Serialization.XmlIgnore()]
		public string FilePathName
		{
			get
			{
				return _filePathName;
			}
			set
			{
				_filePathName = value;
			}
		}

	    [System.Xml.Serialization.XmlIgnore()]
        public QUARORIO.Caching.Interfaces.ILayout Layout
		{
			get
			{
				return _layout;
			}
			set
			{
				_layout = value;
			}
		}

        [System.Xml.Serialization.XmlIgnore()]
		public System.Collections.Generic.ICollection<QUARORIO.Caching.Interfaces.IChannel> Channels
		{
			get
			{
				return _channels;
			}
			set
			{
				_channels = value;
			}
		}
		
		/// <summary>
		/// Always true for a job.
		/// </summary>
		public bool Active
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Delegates the test to the job's layout, so Layout must be set. A null _layout throws
		/// NullReferenceException.
		/// </summary>
		public bool Intersects(QUARORIO.Caching.Interfaces.IJobElement elem)
		{
			return _layout.Intersects(elem.Layout);
		}

		#endregion

	
		/// <summary>
		/// Writes the ILayout-typed layout under an XML element named Layout, because the Layout
		/// property itself is XmlIgnore. On read, the setter takes the wrapper's Node as the new
		/// layout.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="Layout")]
		[SyncParentIgnore()]
		public QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.Caching.Interfaces.ILayout> LayoutSerialize
		{
			get
			{
				return new QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.Caching.Interfaces.ILayout>(this._layout);
			}
			set
			{
				this._layout = value.Node;
			}
		}

		public QUARORIO.CPTypes.JobType JobType { get; set; }

	    public bool IsExported
	    {
	        get { return _isExported; }
	        set { _isExported = value; }
	    }

        public string ImportPath 
        {
            get { return _importPath; }
            set { _importPath = value; }
        }

        #region IJob Members

		/// <summary>
		/// XmlSerializer leaves the element out when the value equals this default, and the field
		/// then keeps its false initializer on read.
		/// </summary>
		[DefaultValue(false)]
        public bool ReadOnlyImport
		{
			get
			{
				return _readOnlyImport;
			}
			set
			{
				_readOnlyImport = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public System.Guid Printer
		{
			get
			{
				return _printer;
			}
			set
			{
				_printer = value;
			}
		}

		public System.Int32 Copies
		{
			get
			{
				return _copies;
			}
			set
			{
				_copies = value;
			}
		}

        /// <summary>
        /// Defaults to 5. No range is checked here.
        /// </summary>
        public System.Int32 Priority
        {
            get
            {
                return this._priority;
            }
            set
            {
                _priority = value;
            }
        }

		public bool AutoPlacement
		{
			get
			{
				return _autoplacement;
			}
			set
			{
				_autoplacement = value;
			}
		}

        /// <summary>
        /// The lazy creation here and in DoOperation means both calls always reach the same
        /// JobElementOperation instance held in _jobOperation, including after binary
        /// deserialization.
        /// </summary>
        public void SetOperation(JobElementOperationDelegate method, SetInfoDelegate info, System.Collections.Generic.List<UpdateGroup> additionalOperationGroups, params object[] args)
        {
            (this._jobOperation ?? (this._jobOperation = new JobElementOperation())).SetOperation(method, info, additionalOperationGroups, args);
        }

        /// <summary>
        /// The groups list is passed by ref, so the helper can replace the caller's list reference,
        /// not just its contents.
        /// </summary>
        public void DoOperation(SetInfoDelegate method, ref System.Collections.Generic.List<UpdateGroup> additionalOperationGroups)
        {
            (this._jobOperation ?? (this._jobOperation = new JobElementOperation())).DoOperation(method, ref additionalOperationGroups);
        }

        public bool AutoFinish
        {
            get
            {
                return _autoFinish;
            }
            set
            {
                _autoFinish = value;
            }
        }

		public string SerialNumber
		{
			get
			{
				return _serialNr;
			}
			set
			{
				_serialNr = value;
			}
		}

        public long DongleSerialNumber
        {
            get
            {
                return _dongleSerialNumber;
            }
            set
            {
                _dongleSerialNumber = value;
            }
        }

        public QUARORIO.CPTypes.Interfaces.Dialog.Subset WorkflowPagesSubset
        {
            get
            {
                return _workflowPagesSubset;
            }
            set
            {
                _workflowPagesSubset = value;
            }
        }

		public System.Guid PaperSizeID
		{
			get
			{
				return _paperSizeID;
			}
			set
			{
				_paperSizeID = value;
			}
		}


		/// <summary>
		/// Hidden from XML. JobPaperSettingsSerialize writes this value under the PaperSettings
		/// element.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
        public QUARORIO.Caching.Interfaces.IJobPaperSettings PaperSettings
		{
			get
			{
				return _paperSettings;
			}
			set
			{
				_paperSettings = value;
			}
		}


		/// <summary>
		/// Hidden from XML. ColorProcessSerialize writes this value under the
		/// ColorProcessCalibration element.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration ColorProcess
		{
			get
			{
				return _colorProcess;
			}
			set
			{
				_colorProcess = value;
			}
		}

		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				_comment = value;
			}
		}

		public QUARORIO.CPTypes.PrintStatus State
		{
			get
			{
				return _state;
			}
			set
			{
				_state = value;
			}
		}

		public QUARORIO.BasicTypes.States.WaitForUserActionUseCase WaitForUserActionState
		{
			get
			{
				return _waitForUserActionState;
			}
			set
			{
				_waitForUserActionState = value;
			}
		}

		public System.DateTime Created
		{
			get
			{
				return _created;
			}
			set
			{
				_created = value;
			}
		}

		public System.DateTime LastPrinted
		{
			get
			{
				return _lastPrinted;
			}
			set
			{
				_lastPrinted = value;
			}
		}

		public bool IsImported
		{
			get
			{
				return _isImported;
			}
			set
			{
				_isImported = value;
			}
		}

		public bool IsEmbedded
		{
			get
			{
				return _isEmbedded;
			}
			set
			{
				_isEmbedded = value;
			}
		}

		public System.Guid ContextID
		{
			get
			{
				return _contextId;
			}
			set
			{
				_contextId = value;
			}
		}

		public int Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				_progress = value;
			}
		}

		public long LastUpdate
		{
			get
			{
				return _lastUpdate;
			}
			set
			{
				_lastUpdate = value;
			}
		}

        /// <summary>
        /// Not written to XML, so a job read back from XML has the enum's default value here. The
        /// copy constructor does carry it over.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
		public QUARORIO.CPTypes.Types.ChangeResource OriginalChangeSource
		{
			get
			{
				return _originalChangeSource;
			}
			set
			{
				_originalChangeSource = value;
			}
		}

        /// <summary>
        /// The getter turns the spot set items into an XML string on each read and writes it as the
        /// SpotSets element. The setter parses that string back into a new item collection,
        /// replacing the old one.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SpotSets")]
        public QUARORIO.Tools.XML.SubXmlString SpotDbXmlSer
        {
            get
            {
                return new QUARORIO.Tools.XML.SubXmlString(QUARORIO.Controls.SpotSetItem.GetSpotSetsXml(this._spotSetItems));
            }
            set
            {
                this._spotSetItems = QUARORIO.Controls.SpotSetItem.GetSpotSets(value.SubXml);
            }
        }

        /// <summary>
        /// Hidden from XML, since SpotDbXmlSer carries the data. The setter stores the given
        /// sequence as it is, with no copy.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public System.Collections.Generic.IEnumerable<QUARORIO.CP.SpotColors.ISpotSetItem> SpotSetItems
        {
            get
            {
                return this._spotSetItems;
            }
            set
            {
                this._spotSetItems = value;
            }
        }
		#endregion

        #region IChilds members

		public System.Guid NestingTemplateID
		{
			get
			{
				return _nestingTemplateID;
			}
			set
			{
				_nestingTemplateID = value;
			}
		}

		#endregion

        #region IPrintTruth, print evaluation, etc members

		public QUARORIO.CPTypes.PrintJobPurpose Purpose
		{
			get
			{
				return _purpose;
			}
			set
			{
				_purpose = value;
			}
		}

		/// <summary>
		/// Looks only at direct children that are frames, and only at each frame's first child. A
		/// frame whose children are [image, label] does not count, and neither does a label nested
		/// deeper.
		/// </summary>
		public bool HasJobLabel()
		{
			foreach( QUARORIO.Caching.Interfaces.IJobElement child1Level in this.ReadOnlyChildsList)
			{
				if( child1Level is QUARORIO.Caching.Interfaces.IFrame )
				{
					QUARORIO.Caching.Interfaces.IFrame frame = child1Level as QUARORIO.Caching.Interfaces.IFrame;
					if( frame.ReadOnlyChildsList.Count > 0 && frame.ReadOnlyChildsList[0] is QUARORIO.Caching.Interfaces.ILabel )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same rule as HasJobLabel: true only when some direct frame's first child is an
		/// IJobStrip.
		/// </summary>
		public bool HasJobStrip()
		{
			foreach( QUARORIO.Caching.Interfaces.IJobElement child1Level in this.ReadOnlyChildsList)
			{
				if( child1Level is QUARORIO.Caching.Interfaces.IFrame )
				{
					QUARORIO.Caching.Interfaces.IFrame frame = child1Level as QUARORIO.Caching.Interfaces.IFrame;
					if( frame.ReadOnlyChildsList.Count > 0 && frame.ReadOnlyChildsList[0] is QUARORIO.Caching.Interfaces.IJobStrip )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Unlike the frame checks, this looks at every grandchild under any direct child that
		/// implements IChilds, at any position. A strip that is the third child of a group still
		/// counts.
		/// </summary>
		public bool HasStrip()
		{
			foreach( QUARORIO.Caching.Interfaces.IJobElement child1Level in this.ReadOnlyChildsList)
			{
				QUARORIO.Caching.Interfaces.IChilds childs = child1Level as QUARORIO.Caching.Interfaces.IChilds;
				if( childs != null )
				{
					foreach( QUARORIO.Caching.Interfaces.IJobElement child2Level in childs.ReadOnlyChildsList)
					{
						if( child2Level is QUARORIO.Caching.Interfaces.IStrip )
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same first-child rule as HasJobLabel, applied to IImage.
		/// </summary>
		public bool HasImage()
		{
			foreach( QUARORIO.Caching.Interfaces.IJobElement child1Level in this.ReadOnlyChildsList)
			{
				if( child1Level is QUARORIO.Caching.Interfaces.IFrame )
				{
					QUARORIO.Caching.Interfaces.IFrame frame = child1Level as QUARORIO.Caching.Interfaces.IFrame;
					if( frame.ReadOnlyChildsList.Count > 0 && frame.ReadOnlyChildsList[0] is QUARORIO.Caching.Interfaces.IImage )
					{
						return true;
					}
				}
			}
			return false;
		}

        public bool PaperTintSimulation
        {
            get
            {
                return _paperTintSimulation;
            }
            set
            {
                _paperTintSimulation = value;
            }
        }

        public bool GaplessPaperTint
        {
            get
            {
                return _gaplessPaperTint;
            }
            set
            {
                _gaplessPaperTint = value;
            }
        }



        /// <summary>
        /// Kept as a raw string. Nothing here parses or checks it, and the copy constructor copies
        /// it as is.
        /// </summary>
        public string JobStatusEmailSettingsXml
        {
            get
            {
                return _jobStatusEmailSettingsXml;
            }
            set
            {
                _jobStatusEmailSettingsXml = value;
            }
        }

		/// <summary>
		/// Writes the interface-typed colour calibration under ColorProcessCalibration. On read,
		/// the setter takes the wrapper's Node.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ColorProcessCalibration")]
        [SyncParentIgnore()]
		public QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration> ColorProcessSerialize
		{
			get
			{
				return new QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.CPTypes.ColorProcessing.IColorProcessCalibration>(this._colorProcess);
			}
			set
			{
				this._colorProcess = value.Node;
			}
		}


		/// <summary>
		/// Writes the interface-typed paper settings under PaperSettings. On read, the setter takes
		/// the wrapper's Node.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="PaperSettings")]
		[SyncParentIgnore()]
		public QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.Caching.Interfaces.IJobPaperSettings> JobPaperSettingsSerialize
		{
			get
			{
				return new QUARORIO.Tools.XML.InterfaceSerializer<QUARORIO.Caching.Interfaces.IJobPaperSettings>(this._paperSettings);
			}
			set
			{
				this._paperSettings = value.Node;
			}
		}

        #endregion

		#region IO members

        /// <summary>
        /// Deep copy through the copy constructor. The clone keeps the same ID, and every child
        /// must implement ICloneable or this throws InvalidCastException.
        /// </summary>
        public Object Clone()
		{
            return new Job(this);
		}
        #endregion

        #region worker methods

        /// <summary>
        /// Removing of the IJobElement in the current graph. It is a recursive method.
        /// </summary>
        /// <param name="toRemove"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        private bool RemoveNode(QUARORIO.Caching.Interfaces.IJobElement toRemove)
        {
            //Job doesn't know what layer is and remove only immediate children
            if (toRemove == null)
                return true;

            // Compares by reference (== on interface types), not Equals, and checks direct
            // children only. A null argument counts as success.
            foreach (QUARORIO.Caching.Interfaces.IJobElement child in _childsList)
            {
                if (child == toRemove)
                {
                    // The method returns right after removing, so the foreach never moves on over
                    // the changed list. Moving on would make List's enumerator throw
                    // InvalidOperationException.
                    _childsList.Remove(toRemove);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// An empty ID is treated as nothing to remove and reports true. Otherwise only the first
        /// direct child with a matching ID is removed.
        /// </summary>
        private bool RemoveNode(System.Guid layerID)
        {
            //Job doesn't know what layer is and remove only immediate children
            if (layerID == System.Guid.Empty)
                return true;

            foreach (QUARORIO.Caching.Interfaces.IJobElement child in _childsList)
            {
                if (child.ID == layerID)
                {
                    // The method returns right after Remove, for the same reason as the reference
                    // overload: the enumerator must not advance after the list changes.
                    _childsList.Remove(child);
                    return true;
                }
            }
            return false;
        }
        #endregion
	}
}
