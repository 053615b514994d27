/*
 * Imports and exports a strip definition as XML, and on import writes the strip into the system
 * database and strip pool. Setting StripXmlDesc or running DeserializationCreateObject normalizes
 * file paths and builds a StripCacheItem; most later steps read that cache, so it must be built
 * first. DeserializeCompareDataTypeInstance compares the cache with the existing pool, renames on
 * name clashes and records whether import or overwrite is allowed. SaveEntityToColorProof then
 * takes one of two paths: a 1-bit strip is written through its parameters, while any other strip
 * has its files moved and its XML rewritten before storage. Export marks files as archived and
 * adds chart and descreening data.
 */
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.ExportImport;
using BasicTools.Logging;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Interfaces.Strip;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.ExportImport.CommonHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.ExportImport.ComparerClasses;

namespace QUARORIO.ExportImport
{
	/// <summary>
	/// Export/Import Strip
	/// </summary>
	public class QuarorioExportImportStrip : QuarorioBaseExportImportTask, IExportImportStrip
	{
		#region Private Fields

		/// <summary>
		/// Passed by reference to the 1-bit database write, which may set it; it is kept between
		/// calls for that reason.
		/// </summary>
		private string _outputStripImportFolder;

		/// <summary>
		/// Maps each original preview image path to the path it was moved to. The first mapping for
		/// a source path is kept, and later moves of the same path do not replace it.
		/// </summary>
		private Dictionary<string, string> _stripReplacedPaths = new Dictionary<string, string>();
		/// <summary>
		/// An empty value means an ordinary import that reuses the strip's own ID. Any other value
		/// makes the strip take NewStripId, and the context ID is written into the stored XML.
		/// </summary>
		private Guid _contextId = Guid.Empty;
		private Guid _newStripId = Guid.Empty;

		private StripCacheItem _stripCache;

		/// <summary>
		/// Filled only by SetStripCache; GetParams copies it into the 1-bit strip parameters.
		/// </summary>
		private Guid _measurementDeviceID;

		/// <summary>
		/// Starts as SimpleStrip and changes only when the StripType element parses as an enum
		/// name. A blank or unknown value therefore keeps whatever type was set before.
		/// </summary>
		private StripType _stripType;

		#endregion

        #region Constants
        /// <summary>
        /// XPath to every preview channel element; GetStripScreenings reads a Descreening child
        /// from each of these.
        /// </summary>
        private const string STRIP_PARAMS_PREVIEW_IMAGES_CHANNELS = "Strip/Params/Preview/Images/Channels";
        #endregion

        #region Public Properties

        public string StripXmlDesc
        {
			// Returns the XML of the current resource document, which after SerializationGetXml is
			// the enriched export XML.
			get { return _resourceXml.OuterXml; }
			// Loading a new description rebuilds both the path normalization and the cache, so
			// StripCache always matches the last XML assigned here.
			set 
			{ 
				// Any existing document is replaced with a fresh one before loading.
				if (_resourceXml != null)
					_resourceXml = new XmlDocument(); 
				_resourceXml.LoadXml(value);
				// Runs before SetStripCache so that the cached preview path already has its
				// redundant backslashes removed.
				RemoveRedundancyBackslash();
				SetStripCache();
			}
		}

		public StripCacheItem StripCache
		{
			get { return _stripCache; }
			set { _stripCache = value; }
		}

		#endregion

		#region Ovverriden methods from QuarorioBaseExportImportTask

		protected override string ResourceTypeName
		{
			get { return QuarorioExportImportResource.Strip; }
		}
		#endregion

		public QuarorioExportImportStrip(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool
            , IRemovedEntitiesHandler removedEntitiesHandler)
			: base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
		{
			// Leaves the cache null, so the cache-reading members cannot be used until XML has
			// been loaded.
			InitData();
		}

		#region Private Methods

		/// <summary>
		/// Init data.
		/// </summary>
		private void InitData()
		{
			// Password is reset to an empty string for every new task.
			Password = string.Empty;
			_stripCache = null;
            _stripType = StripType.SimpleStrip;
		}

		#endregion
		
		#region Public Properties

		//keeps track of what path for image files was replaced by export/import Task
		public Dictionary<string, string> StripReplacedPaths 
        { 
            get { return _stripReplacedPaths;}
        }

		public Guid ContextID
        {
            get { return _contextId; }
            set { _contextId = value; }
        }

		public Guid NewStripId
        {
            get { return _newStripId; }
            set { _newStripId = value; }
        }
		
		/// <summary>
		/// Reads the strip fields from the resource XML into a new StripCacheItem, which is stored
		/// in _stripCache. An XPath error becomes an export/import exception for an invalid
		/// resource. Other failures propagate unchanged, such as a missing element or a malformed
		/// GUID, number or boolean.
		/// </summary>
		private void SetStripCache()
		{
			Guid stripID = Guid.Empty;
			string stripName = string.Empty;
			string stripFilePathName = string.Empty;
			double stripWidth = 0;
			double stripHeight = 0;
			bool userDefined = false;
			LengthUnit unit = default(LengthUnit);
            string imgProofControlDefFilePathName = string.Empty;
            List<StripCacheItem.StripCacheChannel> stripChannels = new List<StripCacheItem.StripCacheChannel>();

			try
			{
				// The ID is parsed first and then replaced when a context is set. The cache
				// therefore carries NewStripId, and the later ID updates in the stored XML depend
				// on that.
				stripID = new Guid(_resourceXml.SelectSingleNode("Strip/ID").InnerText);
				//if a context is set, the strip gets the newly assigned ID
				if (!ContextID.Equals(Guid.Empty))
				{
					stripID = NewStripId;
				}
				stripName = _resourceXml.SelectSingleNode("Strip/Name").InnerText;
				// An unparsable UserDefined value leaves userDefined false, because TryParse sets
				// its out value to false on failure.
				Boolean.TryParse(_resourceXml.SelectSingleNode("Strip/UserDefined").InnerText, out userDefined);
				stripFilePathName = _resourceXml.SelectSingleNode("Strip/Params/Preview/Images/Files/filepathname").InnerText;
				// XmlConvert uses invariant, XML-schema number formatting, so "12.5" parses the
				// same way under any culture.
				stripWidth = XmlConvert.ToDouble(_resourceXml.SelectSingleNode("Strip/Params/StripWidth").InnerText);
				stripHeight = XmlConvert.ToDouble(_resourceXml.SelectSingleNode("Strip/Params/StripHeight").InnerText);
				// Only the exact text "mm" selects millimetres; any other text leaves the enum's
				// default value.
				if (_resourceXml.SelectSingleNode("Strip/Params/StripUnit").InnerText == LengthUnit.mm.ToString())
				{
					unit = LengthUnit.mm;
				}

				_measurementDeviceID = new Guid(_resourceXml.SelectSingleNode("Strip/Params/MeasurementDeviceID").InnerText);
				if (!string.IsNullOrEmpty(_resourceXml.SelectSingleNode("Strip/Params/StripType").InnerText))
				{
					StripType parsedStripType = StripType.SimpleStrip;
					if (Enum.TryParse(_resourceXml.SelectSingleNode("Strip/Params/StripType").InnerText, out parsedStripType))
					{
						_stripType = parsedStripType;
					}
				}
                // Optional element: a missing node gives an empty path instead of an exception.
                imgProofControlDefFilePathName = _resourceXml.SelectSingleNode("/Strip/ProofControlDefinition")?.InnerText ?? string.Empty;

                // The channels, including any screening data, are read from the Strip node;
                // SameScreeningParameters later compares them.
                stripChannels = StripCacheItem.ReadStripChannels(_resourceXml.SelectSingleNode("Strip"));
			}
			catch (XPathException xEx)
			{
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ERR_RESOURCE_IS_INVALID,
                    String.Format(QuarorioExportImportResource.QuarorioExportImportStrip_XPathNotValid, xEx.Message));
			}

            // Several text arguments are empty here. The cache's Xml is set to the whole
            // normalized document right after it is built, so later steps can re-read any field
            // from it.
            _stripCache = new StripCacheItem(stripID, _measurementDeviceID, stripName, stripFilePathName, string.Empty,
                stripWidth, stripHeight, unit, _stripType, userDefined, string.Empty, string.Empty, stripChannels, string.Empty);
            _stripCache.ProofControlDefinitionFilePathName = imgProofControlDefFilePathName;
            _stripCache.Xml = _resourceXml.InnerXml;
			// The cache copies the context ID at the time it is built. Changing ContextID
			// afterwards does not affect an existing cache.
			_stripCache.ContextID = this.ContextID;
		}

		/// <summary>
		/// Rewrites the main strip path and the preview image path in place, in the document
		/// itself, so that every later reader sees the cleaned paths.
		/// </summary>
		private void RemoveRedundancyBackslash()
		{
			string filePathName = _resourceXml.SelectSingleNode("Strip/FilePathName").InnerText;
			filePathName = CommonStripHelpers.RemoveRedundancyBackslash(filePathName);
			_resourceXml.SelectSingleNode("Strip/FilePathName").InnerText = filePathName;

			filePathName = _resourceXml.SelectSingleNode("Strip/Params/Preview/Images/Files/filepathname").InnerText;
            filePathName = CommonStripHelpers.RemoveRedundancyBackslash(filePathName);
            _resourceXml.SelectSingleNode("Strip/Params/Preview/Images/Files/filepathname").InnerText = filePathName;
		}

		/// <summary>
		/// Saves only when the first compare result allows import, or when the strip is imported as
		/// a reference. Any exception, including one from an empty result list, is logged and not
		/// rethrown. On failure the "Strip" refresh entry is not added.
		/// </summary>
		protected override void SaveEntityToColorProof()
		{
			try
			{
				if (this.QuarorioImportCompareResults[0].DoImport || ImportAsReference)
				{
					SaveImportedStripInColorProof();
					this.ExportImportContainer.RefreshList.Add("Strip");
				}
			}
			catch (Exception ex)
			{
				Logging.LogException(ex);
			}
		}

		//save imported Strip in ColorProof
		private void SaveImportedStripInColorProof()
		{
            // A 1-bit strip is rebuilt from its parameters by the helper. Any other strip is
            // stored from its XML after its preview file is moved into the strip folder.
            if (StripHelper.IsOneBitStrip(this._stripCache.Xml))
            {
				ParamsStrip paramsStrip = GetParams();
                // The lookup tells the helper whether a strip with this ID already exists.
                StripCacheItem oldStrip = ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetStripInfo(_stripCache.ID);
				CommonStripHelpers.Write1BitStripToDb(paramsStrip, ref _outputStripImportFolder, ExportImportSystem.Interop.HFTools
                    , ((IWorkflowSystem)ExportImportSystem).PathTranslator, ((IWorkflowSystem)ExportImportSystem).SystemDB.DBCommon
                    , _stripCache.Name, _stripCache.ContextID, oldStrip != null);

				// For 1-bit strips the chart data is imported with the strip ID passed in; the
				// replaced paths map is shared by reference so that moves are recorded.
				CommonStripHelpers.ImportChartData(((IWorkflowSystem)ExportImportSystem).PathTranslator, _stripCache.Xml, false, ref _stripReplacedPaths, paramsStrip.StripID); //chart rearrangement
				// Descreening parameters are imported only when the strip's measurement device is
				// internal. They are read from the resource document, not from the cache XML.
				if (CommonStripHelpers.IsInternalMeasurementDevice(_stripCache.Xml, ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).MeasurementDevicePool))
				{
					CommonStripHelpers.ImportDescreeningParams(((IWorkflowSystem)ExportImportSystem).PathTranslator, _resourceXml.OuterXml);
				}
            }
            else
            {
                XmlDocument restoreXmlDoc = new XmlDocument();
                // Works on a copy parsed from the cache XML, so the resource document is left
                // unchanged.
                restoreXmlDoc.LoadXml(_stripCache.Xml);
                XmlNode stripNode = restoreXmlDoc.SelectSingleNode("Strip");
                string sourceFilePath = stripNode.SelectSingleNode("FilePathName").InnerText;
                // The destination is the strip folder plus the strip name derived from the source
                // path, with a ".quarorio" extension.
                string destinationFilePath = StripDefinitions.GetStripPath() + StripDefinitions.GetStripName(sourceFilePath, false) + ".quarorio";
                stripNode.SelectSingleNode("FilePathName").InnerText = destinationFilePath;

                // From here on, sourceFilePath holds the preview image path. The move, the
                // replaced-paths entry and the folder cleanup all use this path.
                sourceFilePath = stripNode.SelectSingleNode("Params/Preview/Images/Files/filepathname").InnerText;
                destinationFilePath = StripDefinitions.GetStripPath() + StripDefinitions.GetStripName(sourceFilePath, false) + ".quarorio";
                stripNode.SelectSingleNode("Params/Preview/Images/Files/filepathname").InnerText = destinationFilePath;

                // File.Move throws if the source is missing or the destination already exists; the
                // exception reaches SaveEntityToColorProof and is logged there.
                File.Move(sourceFilePath, destinationFilePath);
                if (!_stripReplacedPaths.ContainsKey(sourceFilePath))
                {
                    _stripReplacedPaths.Add(sourceFilePath, destinationFilePath);
                }

                // Without a context, the ID may be swapped for the ID of a matching existing
                // strip. With a context, both the strip ID and the context ID are replaced by the
                // values held in the cache.
                if (ContextID == Guid.Empty)
                {
                    UpdateXmlWithIdFromDb(restoreXmlDoc, stripNode);
                }
                else
                {
                    UpdateXmlWithNewlyGeneratedStripId(restoreXmlDoc, stripNode);
                    UpdateXmlWithContextId(restoreXmlDoc, stripNode);
                }

                XmlDocument importedStripDoc = new XmlDocument();
				// Creates a new root element named after the strip node and appends a deep copy of
				// the strip under it, so the stored XML has the strip nested one level inside a
				// wrapper with the same name.
				importedStripDoc.LoadXml($"<{stripNode.Name}/>");
				XmlNode clonedStripNode = importedStripDoc.ImportNode(stripNode, true);
				importedStripDoc.DocumentElement.AppendChild(clonedStripNode);
				// Clears every attribute, including the Archived markers added on export, before
				// the XML is stored.
				CommonHelpers.CommonHelpers.RemoveAllAttributes(importedStripDoc);

                ((IWorkflowSystem)ExportImportSystem).SystemDB.DBCommon.SetStrips(importedStripDoc.OuterXml);

                // Runs after SetStrips, so the helper works on the same wrapped element that was
                // just passed to the database.
                CommonStripHelpers.WriteNon1BitStripToDb(ExportImportSystem.Interop.HFTools, ((IWorkflowSystem)ExportImportSystem).SystemDB.DBCommon, importedStripDoc.DocumentElement);

                CommonStripHelpers.ImportChartData(((IWorkflowSystem)ExportImportSystem).PathTranslator, _stripCache.Xml, false, ref _stripReplacedPaths); //chart rearrangement

                // Runs last, once the preview file has been moved away and its folder may be
                // empty.
                IfFolderIsEmptyTryToDeleteItWithItsParentFolder(sourceFilePath);
            }
            ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.MakeStripCache();
		}

        /// <summary>
        /// When the folder that held the file has no files and no subfolders, the parent of that
        /// folder is deleted recursively. Every exception is swallowed, so a failed cleanup never
        /// stops the import.
        /// </summary>
        private static void IfFolderIsEmptyTryToDeleteItWithItsParentFolder(string sourceFilePath)
        {
            try
            {
                DirectoryInfo currentFileDirectory = new DirectoryInfo(Path.GetDirectoryName(sourceFilePath));
                if (currentFileDirectory.GetFiles().Length == 0 && currentFileDirectory.GetDirectories().Length == 0)
                {
                    currentFileDirectory.Parent.Delete(true);
                }
            }
            catch (Exception)
            {
            }
        }

		/// <summary>
		/// Builds the 1-bit strip parameters by loading the cached XML and then overwriting the
		/// core values with cache values. This means a changed name or ID from the compare step
		/// wins over the XML.
		/// </summary>
		private ParamsStrip GetParams()
        {
            ParamsStrip paramsStrip = new ParamsStrip();
            paramsStrip.LoadFromXML(StripCache.Xml);
            paramsStrip.MeasurementDeviceID = this._measurementDeviceID;
            paramsStrip.StripID = this.StripCache.ID;
            paramsStrip.StripLengthUnit = this.StripCache.Unit;
            paramsStrip.StripWidth = this.StripCache.Width;
            paramsStrip.StripHeight = this.StripCache.Height;
            paramsStrip.TheStripType = this._stripType;
            // Every imported strip is marked user-defined, whatever the source XML says.
            paramsStrip.UserDefined = true; //import strip limitation

            paramsStrip.ImportParams.StripName = this.StripCache.Name;
            // When the XML lists its files, all of them are passed on. Only when none are found is
            // the single FilePathName from the cache used.
            string[] existingStripFileNames = StripHelper.GetAllFileNames(StripCache.Xml);
            if (existingStripFileNames.Length > 0)
            {
                paramsStrip.ImportParams.SetStrip(existingStripFileNames);
            }
            else
            {
                paramsStrip.ImportParams.SetStrip(StripCache.FilePathName);
            }

            paramsStrip.ImportParams.ProofControlDefinition = this.StripCache.ProofControlDefinitionFilePathName;

            paramsStrip.Screenings = this.GetStripScreenings(this.StripCache.Xml);

            return paramsStrip;
        }

        /// <summary>
        /// Returns one screening entry for each preview channel that has a Descreening child, in
        /// document order. Returns null, not an empty list, when no channel has one. Enum.Parse
        /// throws on an unknown name, and a missing child element throws as well.
        /// </summary>
        private IList<IStripScreenInfo> GetStripScreenings(string description)
        {
            IList<IStripScreenInfo> screeningInfos = null;

            XmlDocument restoreXmlDoc = new XmlDocument();
            restoreXmlDoc.LoadXml(description);
            XmlNodeList channels = restoreXmlDoc.SelectNodes(STRIP_PARAMS_PREVIEW_IMAGES_CHANNELS);
            foreach (XmlNode channel in channels)
            {
                XmlNode screenNode = channel.SelectSingleNode("Descreening");
                if (screenNode != null)
                {
                    if (screeningInfos == null)
                    {
                        screeningInfos = new List<IStripScreenInfo>();
                    }

                    IStripScreenInfo screeningInfo = new ParamsStrip.StripScreenInfo();
                    screeningInfo.ScreenFreq = XmlConvert.ToDouble(screenNode.SelectSingleNode("ScreenFreq").InnerText);
                    screeningInfo.ScreenAngle = XmlConvert.ToDouble(screenNode.SelectSingleNode("ScreenAngle").InnerText);
                    screeningInfo.FreqUnit = (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), screenNode.SelectSingleNode("FreqUnit").InnerText);
                    screeningInfo.ScreenType = (ScreenState)Enum.Parse(typeof(ScreenState), screenNode.SelectSingleNode("ScreenType").InnerText);
                    screeningInfo.ModeOfLastSearch = (SearchMode)Enum.Parse(typeof(SearchMode), screenNode.SelectSingleNode("ModeOfLastSearch").InnerText);
                    // The channel type comes from the channel's own color element, not from the
                    // Descreening node.
                    screeningInfo.ChannelType = (ChannelType)Enum.Parse(typeof(ChannelType), channel.SelectSingleNode("color").InnerText);
                    screeningInfo.ChannelName = screenNode.SelectSingleNode("ChannelName").InnerText;

                    screeningInfos.Add(screeningInfo);
                }
            }

            return screeningInfos;
        }

		/// <summary>
		/// Order matters: the paths are cleaned and the proof control tokens expanded before the
		/// cache is built. That way the cached XML and ProofControlDefinitionFilePathName hold
		/// final paths, and archived files are restored from them.
		/// </summary>
		protected override void DeserializationCreateObject()
		{
			this.RemoveRedundancyBackslash();
            this.ImportProofControlStripDefinitionFile();
			this.SetStripCache();
            string restoredXml;
            // The cache XML is replaced only when the base class reports that restoring succeeded;
            // otherwise it keeps the unrestored text.
            if (this.RestoreArchivedFiles(_stripCache.Xml, out restoredXml))
            {
                _stripCache.Xml = restoredXml;
            }
		}

		/// <summary>
		/// Requires the cache to be built first; before that the field is null.
		/// </summary>
		protected override Guid SerializationDeserializationGetID()
		{
			return _stripCache.ID;
		}

		/// <summary>
		/// Marks the file paths that the export should archive. For 1-bit strips the main and
		/// preview paths are not marked, but the file list and the chart template always are.
		/// Exceptions go to the base handler.
		/// </summary>
		protected override void SerializationMarkResources()
		{
            try
            {
                if (!StripHelper.IsOneBitStrip(this._resourceXml.DocumentElement.InnerXml))
                {
                    this.AddArchivedAttribute(_resourceXml, "Strip/FilePathName", true);
                    this.AddArchivedAttribute(_resourceXml, "Strip/Params/Preview/Images/Files/filepathname", true);
                }
                this.AddArchivedAttribute(_resourceXml, "Strip/Params/FileList/*/File/filepathname", true);
                this.AddArchivedAttribute(_resourceXml, "Strip/chart/template", true);

                XmlNode _proofControlDefFileNode = _resourceXml.SelectSingleNode("/Strip/ProofControlDefinition");
                // The proof control definition is handled only when its element exists and holds
                // text.
                if (_proofControlDefFileNode != null && !String.IsNullOrEmpty(_proofControlDefFileNode.InnerText))
                {
                    this.ExportProofControlStripDefinitionFile(_resourceXml, _proofControlDefFileNode);
                }
            }
            catch (Exception ex)
            {
                this.HandleSerializationMarkResourcesExcpetion(ex);
            }
		}
			
		/// <summary>
		/// Builds the export XML from the cached strip. A failed chart tag becomes a custom-strip
		/// export exception, which the catch below passes to the base handler. _resourceXml is
		/// replaced only after every step has succeeded.
		/// </summary>
		protected override void SerializationGetXml()
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.LoadXml(_stripCache.Xml);

				QUARORIO.CPTypes.QuarorioResult.IQuarorioResult chartTagAddResult = CommonStripHelpers.AddChartTag(xmlDoc, ExportImportSystem, _stripCache.ID, this._stripCache.Name);

				if (chartTagAddResult.Category != QUARORIO.CPTypes.QuarorioResult.QuarorioResultCategory.Success)
				{
					throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ERR_EXPORT_CUSTOM_STRIP_FAILED,
						String.Format(QuarorioExportImportResource.QuarorioExportImport_ExportOrBackupStrip_CustomStripFailed, _stripCache.Name));
				}

                //For a custom strip of an internal measurement device the descreening parameters are added
                if (_stripCache.UserDefined
                         && ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).MeasurementDevicePool.IsInternalMeasurementDevice(_stripCache.MeasDevID)
                         && StripHelper.IsOneBitStrip(xmlDoc.DocumentElement.InnerXml))
                {
					// Descreening parameters are added only when three conditions hold: the strip
					// is user-defined, its device is internal, and it is a 1-bit strip.
					CommonStripHelpers.AddDescreeningParams(((IWorkflowSystem)ExportImportSystem).PathTranslator, xmlDoc);
                }
				_resourceXml = xmlDoc;
			}
			catch (Exception ex)
			{
				this.HandleSerializationGetXmlExcpetion(ex);
			}
		}

        /// <summary>
        /// Keeps the XML's own ID when the pool already knows it. Otherwise, if a pool strip has
        /// the same Params, every upper-case copy of the old ID in the document text is replaced by
        /// that strip's ID. String.Replace is case-sensitive, so lower-case copies stay unchanged.
        /// </summary>
        private void UpdateXmlWithIdFromDb(XmlDocument restoreXmlDoc, XmlNode stripNode)
        {
            XmlNode stripIdNode = stripNode.SelectSingleNode("ID");

            Guid stripId = new Guid(stripIdNode.InnerText);
            StripCacheItem stripItem = ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetStripInfo(stripId);
            if (stripItem == null)
            {
                string sStripNode = stripNode.SelectSingleNode("Params").OuterXml;
                stripItem = ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetStripWithTheSameParams(sStripNode);
                if (stripItem != null)
                {
                    restoreXmlDoc.InnerXml = restoreXmlDoc.InnerXml.Replace(stripId.ToString().ToUpper(), stripItem.ID.ToString().ToUpper());
                    stripIdNode.InnerText = stripItem.ID.ToString().ToUpper();
                }
            }
        }

        /// <summary>
        /// Replaces every upper-case copy of the XML's strip ID in the document text with the cache
        /// ID, which SetStripCache took from NewStripId when a context is set.
        /// </summary>
        private void UpdateXmlWithNewlyGeneratedStripId(XmlDocument restoreXmlDoc, XmlNode stripNode)
        {
            XmlNode stripIdNode = stripNode.SelectSingleNode("ID");
            Guid stripId = new Guid(stripIdNode.InnerText);
            restoreXmlDoc.InnerXml = restoreXmlDoc.InnerXml.Replace(stripId.ToString().ToUpper(), StripCache.ID.ToString().ToUpper());
            stripIdNode.InnerText = StripCache.ID.ToString().ToUpper();
        }

        /// <summary>
        /// Same text replacement as for the strip ID, here for the ContextID element; it requires
        /// that element to hold a valid GUID.
        /// </summary>
        private void UpdateXmlWithContextId(XmlDocument restoreXmlDoc, XmlNode stripNode)
        {
            XmlNode contextIdNode = stripNode.SelectSingleNode("ContextID");
            Guid contextId = new Guid(contextIdNode.InnerText);
            restoreXmlDoc.InnerXml = restoreXmlDoc.InnerXml.Replace(contextId.ToString().ToUpper(), StripCache.ContextID.ToString().ToUpper());
            contextIdNode.InnerText = StripCache.ContextID.ToString().ToUpper();
        }

        /// <summary>
        /// Reads a legacy Strip.xml from the folder, strips its MetaData element, and registers the
        /// strip's ID both as a main ID and as the key of its XML in the container.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(String directoryPath)
        {
            XmlNode doc, stripIdNode;

            XmlDocument stripDoc = new XmlDocument();
            stripDoc.Load(Path.Combine(directoryPath, "Strip.xml"));

            XmlNode metadataNode = stripDoc.SelectSingleNode("Strip/MetaData");
            stripDoc.DocumentElement.RemoveChild(metadataNode);
            stripIdNode = stripDoc.DocumentElement.SelectSingleNode("ID");
            doc = stripDoc.DocumentElement;

            var stripIdNodeGuid = new Guid(stripIdNode.InnerText);
            this.ExportImportContainer.MainIDs.Add(stripIdNodeGuid);
            this.ExportImportContainer.Add(doc.OuterXml, stripIdNodeGuid);
        }

        /// <summary>
        /// Prepares the proof control definition path for export. Doubled backslashes are
        /// collapsed; for example, @"\\srv\\a" becomes @"\srv\a" and then, with its leading
        /// backslash restored, @"\\srv\a". The *FileSystem* token is expanded. A path inside the
        /// proof control data folder is turned into the *ProofControlData*\ token; any other path
        /// is marked Archived="true" so that its file is exported.
        /// </summary>
        private void ExportProofControlStripDefinitionFile(XmlDocument xmlDoc, XmlNode filePathNode)
        {
            string productionFileStorageLocation = CommonHelpers.CommonHelpers.ReadProofControlDataDir(((IWorkflowSystem)ExportImportSystem).SystemDB.DBCommon);
            string _filePathName = filePathNode.InnerText;

            if (_filePathName.StartsWith(@"\\"))
            {
                //If the PDF file is situated on the main drive, the file path needs to have two backslashes instead of four (for other drives)
                _filePathName = @"\" + _filePathName.Replace(@"\\", @"\");
            }
            else
            {
                _filePathName = _filePathName.Replace(@"\\", @"\");
            }
            _filePathName = _filePathName.Replace("*FileSystem*", ((IWorkflowSystem)ExportImportSystem).SystemDB.GetInstalationPath());
            filePathNode.InnerText = _filePathName;

            if (!String.IsNullOrEmpty(productionFileStorageLocation) && filePathNode.InnerText.Contains(productionFileStorageLocation))
            {
                filePathNode.InnerText = filePathNode.InnerText.Replace(productionFileStorageLocation, @"*ProofControlData*\");
            }
            else
            {
                XmlAttribute archivedAttr = filePathNode.Attributes["Archived"];
                if (archivedAttr == null)
                {
                    XmlNode archivedFilePathNodeAttr = xmlDoc.CreateAttribute("Archived");
                    // Produces "true" in lower case whatever the current culture.
                    archivedFilePathNodeAttr.Value = true.ToString(CultureInfo.InvariantCulture).ToLower();
                    filePathNode.Attributes.SetNamedItem(archivedFilePathNodeAttr);
                }
                else
                {
                    archivedAttr.Value = true.ToString(CultureInfo.InvariantCulture).ToLower();
                }
            }
        }

        /// <summary>
        /// Create new Image file with proof control definitions objects, rename Image file path if needed, import File to database. 
        /// It is deserialization of ProofControlDefinition xml tag in Strip.
        /// </summary>
        private void ImportProofControlStripDefinitionFile()
        {
            string proofControlDataDir = CommonHelpers.CommonHelpers.ReadProofControlDataDir(((IWorkflowSystem)ExportImportSystem).SystemDB.DBCommon);

            XmlNodeList paths = _resourceXml.SelectNodes("/Strip/ProofControlDefinition");
            for (int i = 0; i < paths.Count; i++)
            {
                if (!String.IsNullOrEmpty(paths[i].InnerText))
                {
                    string path = paths[i].InnerText;
                    if (path.StartsWith(@"\\"))
                    {
                        //If the file is situated on the main drive, the file path needs to have two backslashes instead of four (for other drives)
                        path = @"\" + path.Replace(@"\\", @"\");
                    }
                    else
                    {
                        path = path.Replace(@"\\", @"\");
                    }
                    path = path.Replace("*FileSystem*", ((IWorkflowSystem)ExportImportSystem).SystemDB.GetInstalationPath());
                    paths[i].InnerText = path;

                    if (paths[i].InnerText.Contains(@"*ProofControlData*\"))
                    {
                        paths[i].InnerText = paths[i].InnerText.Replace(@"*ProofControlData*\", proofControlDataDir);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one compare result for this strip. A read-only strip with the same ID blocks
        /// import. A user-defined strip with the same ID allows overwrite only when the screening
        /// differs, and is reported as identical otherwise. For a new ID, the name is changed until
        /// it no longer clashes with a custom strip on the same device.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
			IQuarorioImportCompareResult importCompareResult = new QuarorioImportCompareResult();

			importCompareResult.DataTypeID = _stripCache.ID;
			importCompareResult.ImportDataType = ImportDataType.Strip;
            importCompareResult.ImportDataTypeName = _stripCache.Name;
			importCompareResult.ImportPossible = true;

            StripCacheItem mainIDstrip = ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetStripInfo(_stripCache.ID);

            if (mainIDstrip != null)
			{
				if (!mainIDstrip.UserDefined)
				{
					importCompareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
					importCompareResult.ImportPossible = false;
				}
				else
				{
                    StripCacheItem stripWithTheSameName = ((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetCustomStripByName(_stripCache.Name);
					// When another custom strip already uses the incoming name, the incoming strip
					// takes the existing strip's name, so the overwrite does not create a
					// duplicate name.
					if (stripWithTheSameName != null && stripWithTheSameName.Name != mainIDstrip.Name)
					{
                        _stripCache.Name = mainIDstrip.Name;
                    }
                    if (!SameScreeningParameters(mainIDstrip, _stripCache))
                    {
                        importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                        importCompareResult.OverwritePossible = true;
                    }
                    else
                    {
                        importCompareResult.ImportMessage = CreateIdenticalItemMessage();
                        importCompareResult.ImportPossible = false;
                    }
				}
			}
			else
			{
				bool renamed = false;
                bool firstTime = true;
                // Worked example: if "A" exists with the same device, the first pass appends the
                // "imported" suffix. If that name also exists, each later pass increments the
                // suffix until the name is free. The loop stops at once when the clashing strip
                // belongs to a different device, and then no rename is reported.
                while (((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetCustomStripByName(_stripCache.Name) != null)
                {
                    //If the measurement devices differ, ignore and do not increment
                    if (((IMainPools)((IWorkflowSystem)ExportImportSystem).WorkflowPools).StripPool.GetCustomStripByName(_stripCache.Name).MeasDevID != _stripCache.MeasDevID)
                        break;

					if (firstTime)
                    {
                        _stripCache.Name = _stripCache.Name + QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported; 
                        importCompareResult.ImportDataTypeName = _stripCache.Name;
                        firstTime = false;
                    }
                    else
                    {
						_stripCache.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_stripCache.Name);
						importCompareResult.ImportDataTypeName = _stripCache.Name;
					}
                    renamed = true;
                }
				if (renamed)
				{
					importCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter,
                        QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible,
                        QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
					importCompareResult.Renamed = true;
				}
                else
                {
                    importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                }
			}
				
			// The result is appended; SaveEntityToColorProof reads only the first entry of this
			// list.
			QuarorioImportCompareResults.Add(importCompareResult);
		}

        /// <summary>
        /// Pairs each existing channel with each incoming channel, matching non-spot channels by
        /// type and spot channels by color name. Matched pairs differ when only one side is
        /// screened or when any screening value differs. Channels without a partner are ignored, so
        /// empty channel lists count as identical.
        /// </summary>
        private static bool SameScreeningParameters(StripCacheItem existingStrip, StripCacheItem stripCache)
        {
            bool identicalChannels = true;
            
            foreach (StripCacheItem.StripCacheChannel existingChannel in existingStrip.Channels)
            {
                foreach (StripCacheItem.StripCacheChannel stripChannel in stripCache.Channels)
                {
                    if ((existingChannel.ChannelType == stripChannel.ChannelType && stripChannel.ChannelType != BasicTypes.Types.ChannelType.Spot)
                        || existingChannel.ColorName == stripChannel.ColorName && stripChannel.ChannelType == BasicTypes.Types.ChannelType.Spot)
                    {
                        StripCacheItem.ScreenedStripCacheChannel existingScreenedChannel = existingChannel as StripCacheItem.ScreenedStripCacheChannel;
                        StripCacheItem.ScreenedStripCacheChannel stripScreenedChannel = stripChannel as StripCacheItem.ScreenedStripCacheChannel;

                        if (existingScreenedChannel != null || stripScreenedChannel != null)
                        {
                            if (existingScreenedChannel == null || stripScreenedChannel == null)
                            {
                                identicalChannels = false;
                                // This break leaves only the inner loop; the check after it stops
                                // the outer loop too.
                                break;
                            }
                            if (existingScreenedChannel.FreqUnitType != stripScreenedChannel.FreqUnitType
                             || existingScreenedChannel.ScreenType != stripScreenedChannel.ScreenType
                             || existingScreenedChannel.ScreenFreq != stripScreenedChannel.ScreenFreq
                             || existingScreenedChannel.ScreenAngle != stripScreenedChannel.ScreenAngle
                             || existingScreenedChannel.HfSearchModeType != stripScreenedChannel.HfSearchModeType)
                            {
                                identicalChannels = false;
                                break;
                            }
                        }
                    }
                }

                if (identicalChannels == false)
                    break;
            }
			// For example, two cyan channels with the same angle but frequencies of 150 and 175
			// give false.
			return identicalChannels;
        }
		#endregion
    }
}
