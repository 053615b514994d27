/*
 * Holds cleanup settings for image and non-image files (delete, backup and its folder, prefix,
 * suffix, overwrite, timeouts and backup deletion) and stores them as an AfterProcessing XML
 * element with Images and Nonimages children. The value property setters change one field and
 * raise CleanUpChangedEvent only when the value really changes and FireChangedEvent is true.
 * LoadFromXML and SetDiffCleanUpParams write fields directly instead. LoadFromXML first calls
 * Reset, then overwrites every value field from the XML and raises the event once. Eight
 * CheckState fields mark image settings that differ between two parameter sets;
 * SetDiffCleanUpParams computes them, and they survive saving only as TriState="True" attributes.
 */
using QUARORIO.BasicTypes.Types;

using QUARORIO.Tools.XML;
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Diagnostics;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CPTypes.Workflow
{
    /// <summary>
    /// Parameters class for wizard cleanup.
    /// </summary>
    public class WorkflowCleanUpParams : ParamsBase
    {
        #region Variables
        /// <summary>
        /// Gates the setters and ExternalChanged only; LoadFromXML raises CleanUpChangedEvent
        /// whether or not it is set. Unlike in WorkflowImageProcParams, it starts true and Reset
        /// leaves it alone.
        /// </summary>
        private bool _fireChangedEvent = true;

        //Cleanup
        private bool _plugged;

        //Images cleanup options
        private bool _imageOverwrite = true;
        /// <summary>
        /// These initial values, together with _imageOverwrite above, are the same ones Reset
        /// writes back at the start of every LoadFromXML, so a new instance and one about to be
        /// loaded start alike.
        /// </summary>
        private string _imagePrefix = string.Empty;
        private string _imageBackupDest = string.Empty;
        private bool _deleteImagesBackup = false;
        private bool _backupImages = false;
        private bool _deleteImages = true;
        /// <summary>
        /// Written as the imagesTimeOut element directly under AfterProcessing, outside Images, and
        /// read back with 60 as the fallback.
        /// </summary>
        private int _deleteImagesTime = 60;
        /// <summary>
        /// Kept beside the image options but saved as the top-level nonImagesTimeOut element;
        /// IsEqualNonImages compares it along with the non-image settings.
        /// </summary>
        private int _deleteNonImagesTime = 60;
        //Non images cleanup options
        private bool _nonImageOverwrite = true;
        /// <summary>
        /// Non-image settings have no tri-state fields: SetDiffCleanUpParams compares only image
        /// settings, and the Nonimages elements are written without TriState attributes.
        /// </summary>
        private string _nonImagePrefix = string.Empty;
        private string _nonImageBackupDest = string.Empty;
        private bool _backupNonImages = false;
        private bool _deleteNonImages = true;
        /// <summary>
        /// Saved as BackupDelTimeInHours inside Images and read back with 24 as the fallback; its
        /// comparison result goes to _triDeleteBackupTime.
        /// </summary>
        private int _deleteImagesBackupTime = 24;
        /// <summary>
        /// Saved as BackupDelTimeInHours inside Nonimages; no tri-state field tracks it.
        /// </summary>
        private int _deleteNonImagesBackupTime = 24;
        private bool _deleteNonImagesBackup = false;
        private string _nonImageSufix = string.Empty;
        private string _imageSufix = string.Empty;

        //tristates fields
        private CheckState _triDelete;
        /// <summary>
        /// Together with _triDelete above, each of these eight fields mirrors one image setting:
        /// Indeterminate means two compared parameter sets disagree, while Checked or Unchecked
        /// means they agree. They are set only by LoadFromXML and SetDiffCleanUpParams and are
        /// exposed read-only below.
        /// </summary>
        private CheckState _triBackup;
        private CheckState _triDestFolder;
        private CheckState _triPrefix;
        private CheckState _triSuffix;
        private CheckState _triOverwrite;
        private CheckState _triDeleteBackup;
        private CheckState _triDeleteBackupTime;

        #endregion

        #region CleanUp parameters changed EVENTS

        /// <summary>
        /// Cleanup parameteres changed event
        /// </summary>
        public event ParamsChangedDelegate CleanUpChangedEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Setting this to false lets several property changes happen silently; ExternalChanged can
        /// then raise one notification once it is true again.
        /// </summary>
        public bool FireChangedEvent
        {
            set{ _fireChangedEvent = value; }
            get{ return _fireChangedEvent; }
        }

        /// <summary>
        /// Saved as the Plugged attribute of AfterProcessing. Unlike the other settings, its setter
        /// never raises CleanUpChangedEvent, and Reset does not touch it.
        /// </summary>
        public bool Plugged
        {
            get { return _plugged; }
            set { _plugged = value; }
        }

        #region Images Cleanup

        public bool DeleteImagesBackup
        {
            get
            {
                return _deleteImagesBackup;
            }
            set
            {
                // Assigning the current value returns here, so no event fires. Every value setter
                // in both regions repeats this compare, assign and notify sequence.
                if (_deleteImagesBackup == value)
                    return;
                
                _deleteImagesBackup = value;
                
                // The null check skips notification when nobody is subscribed. Handlers receive
                // this instance and run before the setter returns.
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public bool ImageOverwrite
        {
            get
            {
                return _imageOverwrite;
            }
            set
            {
                if (_imageOverwrite == value)
                    return;
                    
                _imageOverwrite = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public string ImagePrefix
        {
            get
            {
                return _imagePrefix;
            }
            set
            {
                // String == compares by value, so assigning an equal string does nothing, but null
                // and string.Empty count as different and trigger the event.
                if (_imagePrefix == value)
                    return;
                
                _imagePrefix = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public string ImageBackupDest
        {
            get
            {
                return _imageBackupDest;
            }
            set
            {
                if (_imageBackupDest == value)
                    return;
                
                _imageBackupDest = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public bool BackupImages
        {
            get
            {
                return _backupImages;
            }
            set
            {
                if (_backupImages == value)
                    return;
                
                _backupImages = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public bool DeleteImages
        {
            get
            {
                return _deleteImages;
            }
            set
            {
                if (_deleteImages == value)
                    return;
                
                _deleteImages = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public int DeleteImagesTime
        {
            get
            {
                return _deleteImagesTime;
            }
            set
            {
                if (_deleteImagesTime == value)
                    return;
                
                _deleteImagesTime = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        /// <summary>
        /// Declared in the Images region, but IsEqualNonImages treats it as one of the non-image
        /// settings.
        /// </summary>
        public int DeleteNonImagesTime
        {
            get
            {
                return _deleteNonImagesTime;
            }
            set
            {
                if (_deleteNonImagesTime == value)
                    return;
                
                _deleteNonImagesTime = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        #endregion

        #region Non Images Cleanup

        public bool NonImageOverwrite
        {
            get
            {
                return _nonImageOverwrite;
            }
            set
            {
                if (_nonImageOverwrite == value)
                    return;
                
                _nonImageOverwrite = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }

        public string NonImagePrefix
        {
            get
            {
                return _nonImagePrefix;
            }
            set
            {
                if (_nonImagePrefix == value)
                    return;
                
                _nonImagePrefix = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public string NonImageBackupDest
        {
            get
            {
                return _nonImageBackupDest;
            }
            set
            {
                if (_nonImageBackupDest == value)
                    return;
                
                _nonImageBackupDest = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public bool BackupNonImages
        {
            get
            {
                return _backupNonImages;
            }
            set
            {
                if (_backupNonImages == value)
                    return;
                
                _backupNonImages = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public bool DeleteNonImages
        {
            get
            {
                return _deleteNonImages;
            }
            set
            {
                if (_deleteNonImages == value)
                    return;
                
                _deleteNonImages = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public int DeleteImagesBackupTime
        {
            get
            {
                return _deleteImagesBackupTime;
            }
            set
            {
                if (_deleteImagesBackupTime == value)
                    return;
                
                _deleteImagesBackupTime = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public int DeleteNonImagesBackupTime
        {
            get
            {
                return _deleteNonImagesBackupTime;
            }
            set
            {
                if (_deleteNonImagesBackupTime == value)
                    return;
                
                _deleteNonImagesBackupTime = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public bool DeleteNonImagesBackup
        {
            get
            {
                return _deleteNonImagesBackup;
            }
            set
            {
                if (_deleteNonImagesBackup == value)
                    return;
                
                _deleteNonImagesBackup = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public string NonImageSufix
        {
            get
            {
                return _nonImageSufix;
            }
            set
            {
                if (_nonImageSufix == value)
                    return;
                
                _nonImageSufix = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        
        public string ImageSufix
        {
            get
            {
                return _imageSufix;
            }
            set
            {
                if (_imageSufix == value)
                    return;
                
                _imageSufix = value;
                if (_fireChangedEvent && CleanUpChangedEvent != null)
                    CleanUpChangedEvent(this);
            }
        }
        #endregion

        #region Tri state properties
        /// <summary>
        /// Each getter only reads a tri-state field. There are no setters, so these states change
        /// only through SetDiffCleanUpParams or LoadFromXML.
        /// </summary>
        public CheckState DeleteImgState { get { return _triDelete; } }
        public CheckState BackupImgState { get { return _triBackup; } }
        public CheckState DestFolderState { get { return _triDestFolder; } }
        public CheckState PrefixState { get { return _triPrefix; } }
        public CheckState SuffixState { get { return _triSuffix; } }
        public CheckState OverwriteState { get { return _triOverwrite; } }
        public CheckState DeleteBackupState { get { return _triDeleteBackup; } }
        public CheckState DeleteBackupTimeState { get { return _triDeleteBackupTime; } }

        #endregion
        #endregion
        /// <summary>
        /// Load cleanup params from xml string
        /// </summary>
        public override bool LoadFromXML(string strXML)
        {
            // Reset restores the value fields before parsing, so elements missing from strXML
            // cannot keep values from an earlier load. The tri-state fields are not reset; they
            // are overwritten below only after a successful parse.
            Reset();
            XmlDocument xml = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities that the XML
            // refers to.
            xml.XmlResolver = null;

            try
            {
                xml.LoadXml(strXML);
                XmlNode cleanUpNode = xml.DocumentElement;

                if (cleanUpNode != null)
                {
                    string path = "";
                    // SaveToXML writes the image keys inside an Images child of AfterProcessing,
                    // so with that root they get the Images| prefix; any other root name reads
                    // them directly under the root.
                    if (cleanUpNode.Name == "AfterProcessing")
                        path = "Images|";
                    
                    // Each image setting is read as a pair, with false as the attribute fallback.
                    // First the TriState attribute becomes Indeterminate or Unchecked, then the
                    // element text gives the value. For example, AutoDel with TriState="True" and
                    // text False yields _triDelete Indeterminate and _deleteImages false.
                    _triDelete = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "AutoDel", "TriState", false));
                    _deleteImages = XmlTool.ReadXmlNodeBool(cleanUpNode, path + "AutoDel", true);
                    
                    _triBackup = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "Backup", "TriState", false));
                    _backupImages = XmlTool.ReadXmlNodeBool(cleanUpNode, path + "Backup", true);
                    
                    _triDestFolder = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "BackupPath", "TriState", false));
                    _imageBackupDest = XmlTool.ReadXmlNode(cleanUpNode, path + "BackupPath");
                    
                    _triPrefix = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "Prefix", "TriState", false));
                    _imagePrefix = XmlTool.ReadXmlNode(cleanUpNode, path + "Prefix");
                    
                    _triSuffix = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "Sufix", "TriState", false));
                    _imageSufix = XmlTool.ReadXmlNode(cleanUpNode, path + "Sufix");
                    
                    _triOverwrite = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "Overwrite", "TriState", false));
                    _imageOverwrite = XmlTool.ReadXmlNodeBool(cleanUpNode, path + "Overwrite", true);

                    _triDeleteBackup = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "DelBackupFiles", "TriState", false));
                    _deleteImagesBackup = XmlTool.ReadXmlNodeBool(cleanUpNode, path + "DelBackupFiles", false);

                    _triDeleteBackupTime = ToCheckState(XmlTool.ReadXmlNodeAttributeBool(cleanUpNode, path + "BackupDelTimeInHours", "TriState", false));
                    _deleteImagesBackupTime = XmlTool.ReadXmlNodeInt(cleanUpNode, path + "BackupDelTimeInHours", 24);
                    
                    // Non-image keys always use the Nonimages| prefix whatever the root is called,
                    // and no TriState attribute is read for them.
                    _deleteNonImages = XmlTool.ReadXmlNodeBool(cleanUpNode, "Nonimages|AutoDel", true);
                    _backupNonImages = XmlTool.ReadXmlNodeBool(cleanUpNode, "Nonimages|Backup", true);
                    _nonImageBackupDest = XmlTool.ReadXmlNode(cleanUpNode, "Nonimages|BackupPath");
                    _nonImagePrefix = XmlTool.ReadXmlNode(cleanUpNode, "Nonimages|Prefix");
                    _nonImageSufix = XmlTool.ReadXmlNode(cleanUpNode, "Nonimages|Sufix");
                    _nonImageOverwrite = XmlTool.ReadXmlNodeBool(cleanUpNode, "Nonimages|Overwrite", true);
                    _deleteNonImagesBackup = XmlTool.ReadXmlNodeBool(cleanUpNode, "Nonimages|DelBackupFiles", false);
                    _deleteNonImagesBackupTime = XmlTool.ReadXmlNodeInt(cleanUpNode, "Nonimages|BackupDelTimeInHours", 24);

                    // Both timeouts are read from directly under the root with 60 as the fallback,
                    // matching where SaveToXML writes them.
                    _deleteImagesTime = XmlTool.ReadXmlNodeInt(cleanUpNode, "imagesTimeOut", 60);
                    _deleteNonImagesTime = XmlTool.ReadXmlNodeInt(cleanUpNode, "nonImagesTimeOut", 60);
                }
            }
            catch (global::System.Xml.XmlException e)
            {
                // Only XmlException is caught. The error is traced with the type and method name,
                // and false is returned with the value fields already reset and the tri-state
                // fields unchanged.
                Trace.TraceError(String.Format("{0}: {1}: {2}", new object[] 
                {
                    this.GetType().ToString(),
                    "LoadFromXML",
                    e.Message
                }));
                
                return false;
            }

            //fire the changed event
            if (CleanUpChangedEvent != null)
                CleanUpChangedEvent(this);
            
            // The notification above fires once per successful load, even when FireChangedEvent is
            // false, because the fields were set directly rather than through the setters.
            return true;
        }

        /// <summary>
        /// Save Cleanup data to xml string
        /// </summary>
        public override bool SaveToXML(ref string strXML)
        {
            try
            {
                // Builds AfterProcessing with a Plugged attribute, an Images child whose elements
                // may carry TriState attributes, a Nonimages child with the same element names,
                // and the two timeout elements. Bool values appear as "True" or "False" through
                // ToString; the extra braces only group the code visually.
                using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
                {
                    //AfterProcessing ------------------------
                    xmlTextWriterString.WriteStartElement("AfterProcessing");
                    xmlTextWriterString.WriteAttributeString("Plugged", _plugged.ToString());
                    {
                        xmlTextWriterString.WriteStartElement("Images");
                        {
                            // WriteTriStateElement adds TriState="True" only for Indeterminate, so
                            // a Checked state is saved like Unchecked and comes back from
                            // LoadFromXML as Unchecked.
                            WriteTriStateElement(xmlTextWriterString, "AutoDel", _deleteImages.ToString(), _triDelete);
                            WriteTriStateElement(xmlTextWriterString, "Backup", _backupImages.ToString(), _triBackup);
                            WriteTriStateElement(xmlTextWriterString, "BackupPath", _imageBackupDest.ToString(), _triDestFolder);
                            WriteTriStateElement(xmlTextWriterString, "Prefix", _imagePrefix.ToString(), _triPrefix);
                            WriteTriStateElement(xmlTextWriterString, "Sufix", _imageSufix.ToString(), _triSuffix);
                            WriteTriStateElement(xmlTextWriterString, "Overwrite", _imageOverwrite.ToString(), _triOverwrite);
                            WriteTriStateElement(xmlTextWriterString, "DelBackupFiles", _deleteImagesBackup.ToString(), _triDeleteBackup);
                            WriteTriStateElement(xmlTextWriterString, "BackupDelTimeInHours", _deleteImagesBackupTime.ToString(), _triDeleteBackupTime);
                        }
                        xmlTextWriterString.WriteEndElement();
                        //------------------------------------
                        xmlTextWriterString.WriteStartElement("Nonimages");
                        {
                            // Plain elements with no tri-state information, read back by
                            // LoadFromXML under the Nonimages| prefix.
                            xmlTextWriterString.WriteElementString("AutoDel", _deleteNonImages.ToString());
                            xmlTextWriterString.WriteElementString("Backup", _backupNonImages.ToString());
                            xmlTextWriterString.WriteElementString("BackupPath", _nonImageBackupDest.ToString());
                            xmlTextWriterString.WriteElementString("Prefix", _nonImagePrefix.ToString());
                            xmlTextWriterString.WriteElementString("Sufix", _nonImageSufix.ToString());
                            xmlTextWriterString.WriteElementString("Overwrite", _nonImageOverwrite.ToString());
                            xmlTextWriterString.WriteElementString("DelBackupFiles", _deleteNonImagesBackup.ToString());
                            xmlTextWriterString.WriteElementString("BackupDelTimeInHours", _deleteNonImagesBackupTime.ToString());
                        }
                        xmlTextWriterString.WriteEndElement();
                        
                        //------------------------------------
                        xmlTextWriterString.WriteElementString("imagesTimeOut", _deleteImagesTime.ToString());
                        xmlTextWriterString.WriteElementString("nonImagesTimeOut", _deleteNonImagesTime.ToString());
                    }
                    xmlTextWriterString.WriteEndElement();

                    //------------------------------------
                    xmlTextWriterString.Close();
                    // strXML is assigned only after the whole element is written and the writer is
                    // closed. On XmlException it keeps the caller's value and false is returned.
                    strXML = xmlTextWriterString.GetXml();
                }
            }
            catch (XmlException e)
            {
                Trace.TraceError(String.Format("{0}: {1}: {2}", new object[] { this.GetType().ToString(), "SaveToXML", e.Message }));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Write an element with its value, adding TriState="True" only when the state is Indeterminate
        /// </summary>
        private static void WriteTriStateElement(XmlTextWriterString writer, string name, string value, CheckState state)
        {
            // The attribute value is true.ToString(), which is "True"; LoadFromXML reads it as a
            // true TriState attribute and ToCheckState turns that into Indeterminate.
            if (state == CheckState.Indeterminate)
                writer.WriteElementAttributeString(name, value, "TriState", true.ToString());
            else
                writer.WriteElementString(name, value);
        }

        /// <summary>
        /// Validate the cleanup params
        /// </summary>
        public override bool Validate()
        {
            // A backup category passes only when its destination is non-empty and is an existing
            // directory at the time of the call. A disabled backup skips the check, so an empty
            // path with BackupImages false still passes.
            if (_backupImages)
            {
                if (_imageBackupDest == string.Empty || !Directory.Exists(_imageBackupDest))
						return false;
            }
            // Non-image backup is checked on its own terms. Either failure returns false without
            // saying which category failed.
            if (_backupNonImages)
            {
                if (_nonImageBackupDest == string.Empty || !Directory.Exists(_nonImageBackupDest))
						return false;
            }
				// Only the backup destinations are checked; prefixes, suffixes and times are not
				// validated here.
				return true;
        }

        /// <summary>
        /// Return True if Non Image parameters are equals with the ones passed as argument
        /// </summary>
        public bool IsEqualNonImages(WorkflowCleanUpParams paramsToCompare)
        {
            // Compares nine non-image settings, including DeleteNonImagesTime, and returns false
            // at the first difference. Image settings, Plugged and the tri-state fields are
            // ignored, and a null argument throws NullReferenceException.
            if (_deleteNonImagesTime != paramsToCompare.DeleteNonImagesTime)
                return false;
            
            if (_nonImageOverwrite != paramsToCompare.NonImageOverwrite)
                return false;
            
            if (_nonImagePrefix != paramsToCompare.NonImagePrefix)
                return false;
            
            if (_nonImageBackupDest != paramsToCompare.NonImageBackupDest)
                return false;
            
            if (_backupNonImages != paramsToCompare.BackupNonImages)
                return false;
            
            if (_deleteNonImages != paramsToCompare.DeleteNonImages)
                return false;
            
            if (_deleteNonImagesBackupTime != paramsToCompare.DeleteNonImagesBackupTime)
                return false;
            
            if (_deleteNonImagesBackup != paramsToCompare.DeleteNonImagesBackup)
                return false;
            
            if (_nonImageSufix != paramsToCompare.NonImageSufix)
                return false;
            
            return true;
        }

        /// <summary>
        /// Set the states of all elements
        /// </summary>
        internal bool SetDiffCleanUpParams(WorkflowCleanUpParams readParams2)
        {
            // Compares this instance with readParams2 for each of the eight image settings. A
            // setting's tri-state becomes Indeterminate when the two values differ, otherwise
            // Checked or Unchecked from the shared value. No event is raised and non-image
            // settings are left alone.
            _triDelete = GetTriState(DeleteImages, readParams2.DeleteImages);
            _triBackup = GetTriState(BackupImages, readParams2.BackupImages);
            _triDestFolder = GetTriState(ImageBackupDest, readParams2.ImageBackupDest);
            _triPrefix = GetTriState(ImagePrefix, readParams2.ImagePrefix);
            _triSuffix = GetTriState(ImageSufix, readParams2.ImageSufix);
            _triOverwrite = GetTriState(ImageOverwrite, readParams2.ImageOverwrite);
            _triDeleteBackup = GetTriState(DeleteImagesBackup, readParams2.DeleteImagesBackup);
            _triDeleteBackupTime = GetTriState(DeleteImagesBackupTime, readParams2.DeleteImagesBackupTime);
            // Always returns true; there is no failure path.
            return true;
        }

        /// <summary>
        /// Get the result tristate by comparing the state1 and stat2
        /// </summary>
        private CheckState GetTriState(object state1, object state2)
        {
            // object.Equals compares boxed values, so equal ints or equal strings match. For
            // example, 24 and 24 agree, while "a" and "b" give Indeterminate; null against a
            // non-null differs, and two nulls are equal.
            if (!object.Equals(state1, state2))
                return CheckState.Indeterminate;

            // Only bools can map to Checked: both true gives Checked, both false gives Unchecked.
            // Equal non-bool values (paths, prefixes, suffixes, the backup time) always yield
            // Unchecked, e.g. both "x" gives Unchecked.
            if (state1 is bool)
                return ((bool)state1) ? CheckState.Checked : CheckState.Unchecked;

            return CheckState.Unchecked;
        }

        /// <summary>
        /// Transform a tristate boolean to CheckState
        /// </summary>
        private CheckState ToCheckState(bool tristate)
        {
            // Persisted XML records only whether a setting was Indeterminate, so this never
            // returns Checked.
            return tristate ? CheckState.Indeterminate : CheckState.Unchecked;
        }

		/// <summary>
		/// Intializes the values of the class.
		/// 
		/// Added because all instances where the customer selects the outvariation
		/// they are expecting the below values onto the load proccess, instead of getting them by default
		/// </summary>
		private void Reset()
      {
          // Restores the same values the field initializers give. The tri-state fields, Plugged
          // and FireChangedEvent are left as they are.
          _deleteImagesBackup = false;
          _imageOverwrite = true;
          _imagePrefix = string.Empty;
          _imageBackupDest = string.Empty;
          _backupImages = false;
          _deleteImages = true;
          _deleteImagesTime = 60;
          _deleteNonImagesTime = 60;
          _nonImageOverwrite = true;
          _nonImagePrefix = string.Empty;
          _nonImageBackupDest = string.Empty;
          _backupNonImages = false;
          _deleteNonImages = true;
          _deleteImagesBackupTime = 24;
          _deleteNonImagesBackupTime = 24;
          _deleteNonImagesBackup = false;
          _nonImageSufix = string.Empty;
          _imageSufix = string.Empty;
      }

		/// <summary>
		/// External forcing of Event
		/// </summary>
		public void ExternalChanged()
		{	
			// Raises the same notification as the setters without changing any value, for example
			// after SetDiffCleanUpParams, which raises none itself. It stays silent while
			// FireChangedEvent is false.
			if (_fireChangedEvent && CleanUpChangedEvent != null)
				CleanUpChangedEvent(this);
		}
    }
}
