/*
 * Holds one frame record, identified by a non-empty GUID, and turns it into the text shown in a
 * job list view. A full load reads the frame XML, workflow ID and job ID from the cache database.
 * It rebuilds the frame object and the image-derived values only when the XML text differs from
 * the last one loaded, and it reports through an out flag whether anything changed. A light load
 * refreshes only the frame state, and only once a frame exists. A load must succeed before any
 * column value is requested. Disposing releases the image preview.
 */
using System;
using System.Diagnostics;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobListView;
using QUARORIO.Caching.Preview;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Tools.XML;
using QUARORIO.Localized.Resources;
using QUARORIO.Types;
using ResourcesLocalized = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CacheStructure.Frame
{
    public class CachedFrame : ICachedFrameControl, IListProperties, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never changed afterwards; both FrameID and ID return it.
        /// </summary>
        private Guid _frameID;
        private IDbForCache _db;
        private string _createdTime;
        private string _printStandardName;
        private IFrame _frame;
        private IImage _image;
        private IPreview _imagePreview;
        private FrameType _frameType;
        private LengthUnit _currentUnit;
        private ICPSystem _cpSystem;
        private bool _trace;
        private Guid _jobID;
        /// <summary>
        /// XML text the current _frame was built from; each full load compares the newly read text
        /// against it to decide whether to rebuild.
        /// </summary>
        private string _frameXml;
        private Guid _workflowId;

        /// <summary>
        /// Starts as the placeholder and only changes when a non-empty workflow ID resolves to a
        /// workflow, so an unresolved or cleared workflow keeps the previous name.
        /// </summary>
        private string _workflowName = ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
        /// <summary>
        /// Stays empty until a loaded frame yields an image; ColType returns it as-is once a frame
        /// exists, even if it is still empty.
        /// </summary>
        private string _imageTypeString = String.Empty;

        /// <summary>
        /// Nothing is loaded here; cpSystem is stored without a check, and Load or LoadLight must
        /// be called before column values are available.
        /// </summary>
        public CachedFrame(Guid frameID, IDbForCache db, ICPSystem cpSystem)
        {
            Trace.WriteLineIf(db == null, "null reference passed as parameter for db!");
            Trace.WriteLineIf(Guid.Empty == frameID, "invalid frame ID passed!");

            // A db whose DbForCache is null is rejected too, because both load paths read through
            // DbForCache.
            if (db == null || db.DbForCache == null)
            {
                throw new ArgumentNullException();
            }

            if (Guid.Empty == frameID)
            {
                throw new ArgumentException();
            }

            _frameID = frameID;
            _db = db;
			_cpSystem = cpSystem;
        }

        #region IFrameProperties Members

        public Guid FrameID
        {
            get
            {
                return _frameID;
            }
        }

        public IFrame Frame
        {
            get
            {
                return _frame;
            }
        }

        public FrameType TypeOfFrame
        {
            get
            {
                return _frameType;
            }
        }

        public IPreview ImagePreview
        {
            get
            {
                return _imagePreview;
            }
        }

        public Guid JobID
        {
            get
            {
                return _jobID;
            }
        }

        public LengthUnit CurrentUnit
        {
            get
            {
                return _currentUnit;
            }
        }

        #endregion

        #region ICachedFrame Members

        public Guid ID
        {
            get
            {
                return _frameID;
            }
        }

        /// <summary>
        /// loads the frame information from the database
        /// </summary>
        /// <returns></returns>
        public bool Load(out bool isUnchanged)
        {
			return LoadFullIntern(out isUnchanged);
        }

        /// <summary>
        /// If a full load has never produced a frame, this falls back to a full load, because the
        /// light path writes the state into an existing _frame.
        /// </summary>
        public bool LoadLight()
        {
            bool loaded = false;
            if (_frame != null)
            {
                loaded = LoadLightIntern();
            }
            else
            {
                bool isUnchanged;
                loaded = LoadFullIntern(out isUnchanged);
            }

            return loaded;
        }

        /// <summary>
        /// checks if the state of the elements has changed
        /// </summary>
        /// <returns></returns>
        public QUARORIO.Cache.Interface.CacheUpdateType IsChanged()
        {
            // Always reports no change; callers see real changes through the isUnchanged flag that
            // Load returns.
            return Cache.Interface.CacheUpdateType.None;
        }

        #endregion

        #region IListProperties Members

        /// <summary>
        /// Requires a loaded frame and throws InvalidOperationException otherwise. A null or
        /// unrecognised columnID returns the placeholder, and "JobName" also returns it when there
        /// is no image. "AutoPlacement" returns the image type name, "Nesting" the workflow name
        /// and "Printer" the print standard name.
        /// </summary>
        [QUARORIO.CP.Proxy.ThreadSafe]
        string IListProperties.GetColumnValue(string columnID)
        {
            Trace.WriteLineIf(_frame == null, "frame not yet created!");

            if (_frame == null)
            {
                throw new InvalidOperationException();
            }

            if (columnID == null)
            {
                return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
            }

            if (columnID == "JobID")
            {
                return _frame.SerialNumber;
            }
            else if (columnID == "JobName")
            {
                if (_image != null)
                {
                    return _image.Name;
                }
            }
            else if (columnID == "AutoPlacement")
            {
                return ColType;
            }
            else if (columnID == "Nesting")
            {
                return _workflowName;
            }
            else if (columnID == "Printer")
            {
                return ColStandard;
            }
            else if (columnID == "Width")
            {
                return ColWidth;
            }
            else if (columnID == "Height")
            {
                return ColHeight;
            }
            else if (columnID == "Created")
            {
                return ColCreated;
            }

            return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Only the preview is released, and only if its runtime type implements IDisposable; the
        /// frame and image are left as they are.
        /// </summary>
        void IDisposable.Dispose()
        {
            DisposePreview(_imagePreview);
        }
        
        void DisposePreview(IPreview p)
        {
            IDisposable disposablePreview = p as IDisposable;
            if (disposablePreview != null)
            {
                disposablePreview.Dispose();
            }
        }
        
        #endregion

        #region private

        /// <summary>
        /// Returns the placeholder while no frame has been loaded; once one has, it returns the
        /// cached type string, which can be empty.
        /// </summary>
        private string ColType
        {
            get
            {
                if (_frame == null || _db == null)
                {
                    return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
                }

                return _imageTypeString;
            }
        }

        private string ColStandard
        {
            get
            {
                if (string.IsNullOrEmpty(_printStandardName))
                {
                    return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
                }
                return _printStandardName;
            }
        }

        /// <summary>
        /// Width is taken from the image layout and converted to the system default unit when the
        /// layout uses another unit. For example, a width stored in the default unit is passed
        /// through unchanged, while any other unit goes through ConvertLength first. A missing
        /// image or layout yields a single space, not the placeholder.
        /// </summary>
        private string ColWidth
        {
            get
            {
                if (_db == null)
                {
                    return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
                }

                QUARORIO.Caching.Interfaces.IJobElement jobElem = _image;
                if (jobElem == null || jobElem.Layout == null)
                {
                    return " ";
                }

                // The layout stores a unit ID, so it is resolved to a LengthUnit before it can be
                // compared with the default unit.
                LengthUnit unit = _cpSystem.SystemPools.Units.GetLengthUnit(jobElem.Layout.UnitID);
                double val = jobElem.Layout.Width;

                if (_cpSystem.SystemDefaults.DefaultUnit != unit)
                {
                    val = _cpSystem.SystemPools.Units.ConvertLength(unit, _cpSystem.SystemDefaults.DefaultUnit, jobElem.Layout.Width);
                    unit = _cpSystem.SystemDefaults.DefaultUnit;
                }
                // The unit handed to the formatter is the one the value is now expressed in: the
                // default unit after a conversion, or the layout's own unit otherwise.
                return _db.FormatLength(val, 2, _cpSystem.SystemPools.Units.GetLengthUnitID(unit), " ");
            }
        }

        /// <summary>
        /// Follows the same steps as ColWidth but uses the layout height.
        /// </summary>
        private string ColHeight
        {
            get
            {
                if (_db == null)
                {
                    return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
                }

                QUARORIO.Caching.Interfaces.IJobElement jobElem = _image;
                if (jobElem == null || jobElem.Layout == null)
                {
                    return " ";
                }

                LengthUnit unit = _cpSystem.SystemPools.Units.GetLengthUnit(jobElem.Layout.UnitID);
                double val = jobElem.Layout.Height;

                if (_cpSystem.SystemDefaults.DefaultUnit != unit)
                {
                    val = _cpSystem.SystemPools.Units.ConvertLength(unit, _cpSystem.SystemDefaults.DefaultUnit, jobElem.Layout.Height);
                    unit = _cpSystem.SystemDefaults.DefaultUnit;
                }
                // Reading the Height column is the only place _currentUnit is set, so CurrentUnit
                // keeps its default value until this column has been read at least once.
                _currentUnit = _cpSystem.SystemDefaults.DefaultUnit;
                return _db.FormatLength(val, 2, _cpSystem.SystemPools.Units.GetLengthUnitID(unit), " ");
            }
        }

        private string ColCreated
        {
            get
            {
                if (string.IsNullOrEmpty(_createdTime))
                {
                    return ResourcesLocalized.JobListViewEmptyPropertyPlaceHolder;
                }

                return _createdTime;
            }
        }

        /// <summary>
        /// Reads only the state XML, takes the value of the "FrameState|State" node and parses it
        /// into FrameState on the existing _frame. It returns false if the read fails or the XML is
        /// empty. A parse failure is traced but still returns true, which leaves the previous state
        /// in place.
        /// </summary>
        private bool LoadLightIntern()
        {
            Trace.WriteLineIf(_db == null, "null reference passed as parameter for db!");
            Trace.WriteLineIf(Guid.Empty == _frameID, "invalid frame ID passed!");

            string frameXml = String.Empty;

            if (!_db.DbForCache.ReadFrameStateXml(_frameID, out frameXml))
            {
                return false;
            }
            Trace.WriteLineIf(string.IsNullOrEmpty(frameXml), "invalid frame xml string obtained from database!");
            if (string.IsNullOrEmpty(frameXml))
            {
                return false;
            }

            FastXMLReader fastXMLReader = new FastXMLReader(frameXml);
            string frameStateString = fastXMLReader.GetFirstNodeValue("FrameState|State");
            try
            {
                // Enum.Parse throws for a null or unknown name, which lands in the catch below.
                _frame.State = (FrameState)Enum.Parse(typeof(FrameState), frameStateString);
            }
            catch (Exception e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadLightIntern", e.Message));
            }

            return true;
        }

        /// <summary>
        /// Reads the frame XML, workflow ID and job ID in one call. isUnchanged becomes true only
        /// when all three equal the values from the previous successful load. For example,
        /// identical XML with a different job ID skips the frame rebuild but still reports a
        /// change.
        /// </summary>
        private bool LoadFullIntern(out bool isUnchanged)
        {
            Trace.WriteLineIf(_db == null, "null reference passed as parameter for db!");
            Trace.WriteLineIf(Guid.Empty == _frameID, "invalid frame ID passed!");

            isUnchanged = false;

            string frameXml;
            Guid workflowId;
            Guid jobID;

            // On a failed read, isUnchanged stays false and all cached fields are kept.
            if (!_db.DbForCache.Entities.Frames.ReadFrame(_frameID, out frameXml, out workflowId, out jobID))
            {
                return false;
            }

            bool isChanged = false;
			if (frameXml != _frameXml)
            {
				QUARORIO.Caching.Interfaces.IFrame frame;
				// If frame creation fails, the method returns before _frameXml is updated, so the
				// next load compares against the old text and tries again.
				if (!_cpSystem.JobAccessor.CreateFrame(frameXml, out frame).Succeeded)
				{
					return false;
				}
                Trace.WriteLineIf(frame == null, "invalid frame xml string obtained from database!");
                if (frame == null)
                {
                    return false;
                } 
                {
                    isChanged = true;
                    _frameXml = frameXml;
                    _frame = frame;

					_frameType = FrameUtil.GetFrameType(_frame);

					// The type name, creation time and standard name are refreshed only when the
					// rebuilt frame has an image; otherwise the values from an earlier image
					// remain.
					_image = FrameUtil.GetImageFromFrame(_frame);
					if (_image != null)
					{
						Trace.WriteLineIf(_trace, "MainFormStausBarOperationProgressloading image informations: " + _image.SourceImageDescription.FileName);
						// because color process for preview is removed, a preview is created only if it doesn't yet exist.
						if (_imagePreview == null)
						{
							_imagePreview = RGBImagePreviewMaker.CreateForImage((QUARORIO.Db.IDbCommon) _cpSystem.SystemDB.DBCommon, _image.ID, WriteToHD.NEVER);
						}

                        _imageTypeString = _db.GetTypeName(_image.SourceImageDescription.FileTypeID);
                        _createdTime = _image.SourceImageDescription.Created.ToString();
                        _printStandardName = _image.ColorProcess.StandardName;
                    }
				}
            }

            if (_jobID != jobID)
            {
                isChanged = true;
                _jobID = jobID;
            }

            if (_workflowId != workflowId)
            {
                // An empty workflow ID or an unknown workflow still counts as a change and stores
                // the new ID, but it keeps the existing _workflowName.
                if (workflowId != Guid.Empty)
                {
                    IWorkflow workflow = _cpSystem.SystemPools.WorkflowPool.GetWorkflow(workflowId);
                    if (workflow != null)
                    {
                        _workflowName = workflow.Name;
                    }
                }

                isChanged = true;
                _workflowId = workflowId;
            }

            isUnchanged = !isChanged;
            return true;
        }

        #endregion
    }
} // end of namespace QUARORIO.CacheStructure.Frame
