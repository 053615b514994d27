/*
 * Exports and imports one label template between an XML resource and the system database.
 * Deserialization builds _labelTemplateEntity from _resourceXml and makes sure LastLogin is in its
 * list of label content types. The compare step then checks that entity against the database by ID
 * and by name, renames it or blocks it, and appends one compare result. Saving adds the entity
 * only when the first compare result asks for import, or when the task imports as reference.
 * Serialization goes the other way: it loads the entity's XML into _resourceXml with a utf-16
 * declaration and marks the label designer file path as an archived resource.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using BasicTools;
using BasicTools.Logging;

using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;

using QUARORIO.ExportImport.CommonHelpers;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;

using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.BasicTypes.Types;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// QUARORIO.ExportImport.QuarorioExportImportLabelTemplate
    /// </summary>
    public class QuarorioExportImportLabelTemplate : QuarorioBaseExportImportTask, IExportImportLabelTemplate
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="cpSystem">cpSystem IExportImportSystem</param>
        /// <param name="exportImportContainer">exportImportContainer QUARORIO.ExportImport.QuarorioExportImportContainer</param>
        /// <param name="exportImportEntityTool">exportImportEntityTool IExportImportEntityTool</param>
        /// <param name="removedEntitiesHandler">removedEntitiesHandler QUARORIO.ExportImport.Interfaces.IRemovedEntitiesHandler</param>
        public QuarorioExportImportLabelTemplate(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            // Every instance starts with an empty Password.
            InitData();
        }

        #region Members

        /// <summary>
        /// Holds the template being exported or imported. It is null until it is assigned through
        /// LabelTemplateEntity or built by DeserializationCreateObject. The ID, compare and
        /// serialization methods read it directly, so it must be set before they run.
        /// </summary>
        private LabelTemplateEntity _labelTemplateEntity;

        #endregion Members

        #region Properties

        /// <summary>
        /// Label template
        /// </summary>
        public LabelTemplateEntity LabelTemplateEntity
        {
            get { return _labelTemplateEntity; }
            set { _labelTemplateEntity = value; }
        }

        /// <summary>
        /// Description in the progress labels
        /// </summary>
        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.QuarorioExportImportLabelTemplate_ResourceTypeName; }
        }

        #endregion Properties

        #region Private methods

        /// <summary>
        /// Initialize member data
        /// </summary>
        private void InitData()
        {
            Password = string.Empty;
        }

        #endregion Private methods

        #region Overiden methods

        /// <summary>
        /// Create label template object from xml document
        /// </summary>
        protected override void DeserializationCreateObject()
        {
            // The entity is rebuilt from the whole resource element (OuterXml), with paths passed
            // through the system's PathTranslator. LastLogin is then added to its content list, so
            // an imported template offers that element even when the exported one lacked it.
            _labelTemplateEntity = new LabelTemplateEntity();
            _labelTemplateEntity.SetXml(_resourceXml.OuterXml, ExportImportSystem.PathTranslator);
            UpdateNewLabelElementsWhichMustBeEnabledAlways(_labelTemplateEntity);
        }

        /// <summary>
        /// Saves the object in colorproof database
        /// </summary>
        protected override void SaveEntityToColorProof()
        {
            try
            {
                // Only the first compare result is read; this task's compare step appends one
                // result per call. ImportAsReference forces the save even when import was not
                // chosen. Any exception is logged and not rethrown, so a failed save does not stop
                // the task.
                if (QuarorioImportCompareResults[0].DoImport || ImportAsReference)
                {
                    ExportImportSystem.SystemDB.Entities.LabelTemplates.AddLabelTemplate(_labelTemplateEntity);
                }
            }
            catch (Exception exception)
            {
                Logging.LogException(exception);
            }
        }

        /// <summary>
        /// LabelTemplateXml holds a serialized List&lt;LabelContentType&gt;. It is parsed,
        /// LastLogin is appended only if absent, and the list is written back, so repeated calls
        /// never duplicate the entry. A null entity is ignored.
        /// </summary>
        private static void UpdateNewLabelElementsWhichMustBeEnabledAlways(LabelTemplateEntity labelTemplateEntity)
        {
            if (labelTemplateEntity == null)
                return;

            var availableLabels = GenericXmlClassSerializer<List<LabelContentType>>.LoadXmlFromString(labelTemplateEntity.LabelTemplateXml);
            if (!availableLabels.Contains(LabelContentType.LastLogin))
                availableLabels.Add(LabelContentType.LastLogin);
            labelTemplateEntity.LabelTemplateXml = GenericXmlClassSerializer<List<LabelContentType>>.SaveXmlToString(availableLabels);
        }

        /// <summary>
        /// Get the ID from xml
        /// </summary>
        /// <returns></returns>
        protected override Guid SerializationDeserializationGetID()
        {
            return _labelTemplateEntity.Id;
        }

        /// <summary>
        /// Mark all resource paths
        /// </summary>
        protected override void SerializationMarkResources()
        {
            // mark an exception for future
            // if there is no label designer
            try
            {
                // Selects the LabelDesignerFilepath node and marks it as an archived resource with
                // translated paths. Any exception while selecting or marking goes to
                // HandleSerializationMarkResourcesExcpetion instead of escaping.
                var nodes = _resourceXml.SelectSingleNode("/LabelTemplate/LabelDesignerFilepath");
                CommonHelpers.CommonHelpers.AddArchivedAttribute(_resourceXml, nodes, true, ExportImportSystem.PathTranslator);
            }
            catch (Exception exception)
            {
                HandleSerializationMarkResourcesExcpetion(exception);
            }
        }

        /// <summary>
        /// Get xml string from object
        /// </summary>
        /// <returns></returns>
        protected override void SerializationGetXml()
        {
            try
            {
                // If the entity XML has no declaration as its first child, a version 1.0, utf-16
                // declaration is inserted before the root element. If it already has one, only its
                // encoding is overwritten to utf-16.
                _resourceXml.LoadXml(_labelTemplateEntity.GetXml());
                // Never save xml document without declaration because it can't be read successfully into canon canvas
                XmlDeclaration xmldecl = _resourceXml.FirstChild as XmlDeclaration;
                if (xmldecl == null)
                {
                    xmldecl = _resourceXml.CreateXmlDeclaration("1.0", "utf-16", null);
                    _resourceXml.InsertBefore(xmldecl, _resourceXml.DocumentElement);
                }
                else
                {
                    xmldecl = (XmlDeclaration)_resourceXml.FirstChild;
                    xmldecl.Encoding = "utf-16";
                }
            }
            catch (Exception exception)
            {
                // Load or declaration errors are passed to the base handler rather than thrown
                // from here.
                HandleSerializationGetXmlExcpetion(exception);
            }
        }

        /// <summary>
        /// Add resource file in a container
        /// </summary>
        /// <param name="directoryPath"></param>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        { }

        #endregion Overiden methods

        /// <summary>
        /// Deserialize Compare Data Type Instance
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            // There are three outcomes. A template with the same ID that is not user-defined
            // blocks import as read-only. A user-defined one is compared and offered for overwrite
            // only when differences exist. When no ID matches, the template is imported as new,
            // renamed until its name is free in the database.
            List<KeyValuePair<string, string>> differences = null;

            IQuarorioImportCompareResult compareResult = new QuarorioImportCompareResult();
            compareResult.DataTypeID = _labelTemplateEntity.Id;
            compareResult.ImportDataType = ImportDataType.DBLabelTemplate;
            compareResult.ImportDataTypeName = _labelTemplateEntity.Name;
            compareResult.ImportPossible = true;

            var labelTemplate = ExportImportSystem.SystemDB.Entities.LabelTemplates.GetSingleLabelTemplate(_labelTemplateEntity.Id);

            if (labelTemplate != null)
            {
                if (!labelTemplate.UserDefined)
                {
                    compareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                    compareResult.ImportPossible = false;
                }
                else
                {
                    // The comparer fills differences with the fields that differ between the
                    // imported and the stored template, and that list decides identical versus
                    // overwritable below.
                    ComparerFactory.Instance.CreateLabelTemplateComparer().CompareTo(_labelTemplateEntity, labelTemplate, out differences);
                    compareResult.DataTypeDifferences = differences;

                    // The name lookup can find a different template than the ID lookup did. The
                    // imported entity's Name is changed here, before the
                    // identical-versus-overwrite decision.
                    var existingLabelTemplate = ExportImportSystem.SystemDB.Entities.LabelTemplates.GetLabelTemplateByName(_labelTemplateEntity.Name);
                    if(existingLabelTemplate != null && existingLabelTemplate.Name != labelTemplate.Name)
                    {
                        // When having identical content (LabelTemplate) but having different name, 
                        // do not change the existing LabelTemplate name.
                        // Give the imported LabelTemplate the same name of the LabelTemplate in the target system. 
                        _labelTemplateEntity.Name = labelTemplate.Name;
                    }

                    if (compareResult.DataTypeDifferences.Count == 0)
                    {
                        compareResult.ImportMessage = CreateIdenticalItemMessage();
                        compareResult.ImportPossible = false;
                    }
                    else
                    {
                        compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                        compareResult.OverwritePossible = true;
                    }
                }
            }
            else
            {
                bool renamed = false;
                bool firstIteration = true;
                // Each pass queries the database again. Example: importing "Shipping" when
                // "Shipping" exists first appends the Imported suffix. If that name is also taken,
                // later passes hand the current name to GetNameWithIncrementedSufix until the
                // lookup returns null.
                while (ExportImportSystem.SystemDB.Entities.LabelTemplates.GetLabelTemplateByName(_labelTemplateEntity.Name) != null)
                {
                    if (firstIteration)
                    {
                        _labelTemplateEntity.Name = _labelTemplateEntity.Name + QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
                        compareResult.ImportDataTypeName = _labelTemplateEntity.Name; // just for displaying purpose
                        firstIteration = false;
                    }
                    else
                    {
                        _labelTemplateEntity.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_labelTemplateEntity.Name);
                        compareResult.ImportDataTypeName = _labelTemplateEntity.Name; // just for displaying purpose
                    }

                    renamed = true;
                }

                // Renamed is flagged on the result so the combined "import possible" and "renamed"
                // message is shown.
                if (renamed)
                {
                    compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
                    compareResult.Renamed = true;
                }
                else
                {
                    compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                }
            }

            // The list is created on first use, so each call appends to whatever results are
            // already there.
            if (QuarorioImportCompareResults == null)
            {
                QuarorioImportCompareResults = new List<IQuarorioImportCompareResult>();
            }

            QuarorioImportCompareResults.Add(compareResult);
        }
    }
}
