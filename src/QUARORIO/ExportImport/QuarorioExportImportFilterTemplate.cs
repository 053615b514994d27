/*
 * Moves a filter template between the pool and an export/import container. On export, the template
 * is serialized into _resourceXml, and each ICC profile file it references is marked as an
 * archived resource carrying its original path. On import, archived files are restored into the
 * XML before the template is deserialized. The template is then compared against every pooled
 * template to record one compare result, and saved to the pool when the user chose to import it or
 * import it as a reference. The overrides share _filterTemplate and _resourceXml, so
 * deserialization must run before the ID, compare and save steps.
 */
using System;
using BasicTools.Logging;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using System.Collections.Generic;
using System.Xml;

namespace QUARORIO.ExportImport
{
    public class QuarorioExportImportFilterTemplate : QuarorioCpBaseExportImportTask, IExportImportFilterTemplate
    {
        #region Members

        /// <summary>
        /// Set either through FilterTemplate or by DeserializationCreateObject.
        /// SerializationDeserializationGetID and DeserializeCompareDataTypeInstance dereference it
        /// without a null check, so it must be assigned before they run.
        /// </summary>
        private IFilterTemplate _filterTemplate;
        #endregion

        #region Properties
        public IFilterTemplate FilterTemplate
        {
            get { return _filterTemplate; }
            set { _filterTemplate = value; }
        }

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.FilterTemplate; }
        }
        #endregion

        #region Constructors

        public QuarorioExportImportFilterTemplate(ICPExportImportSystem cpSystem,
                             QuarorioExportImportContainer exportImportContainer,
                             IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
            InitData();
        }

        #endregion
        #region Private methods
        private void InitData()
        {
            Password = string.Empty;
        }
        protected override void DeserializationCreateObject()
        {
            string newResourceXml;
            // The deserializer reads the rewritten string returned here, not _resourceXml itself.
            RestoreArchivedFiles(_resourceXml.InnerXml, out newResourceXml);
            _filterTemplate =
                (IFilterTemplate)GenericXmlTypeClassSerializer.LoadXmlFromString(newResourceXml);
            // A null result becomes a FailedToDeserialize error naming the resource type. A loaded
            // object that does not implement IFilterTemplate fails earlier, at the cast, with an
            // InvalidCastException.
            if (_filterTemplate == null)
            {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.FailedToDeserialize, string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.FilterTemplate));
            }
        }

        protected override void SaveEntityToColorProof()
        {
            try
            {
                // This relies on DeserializeCompareDataTypeInstance having added exactly this
                // template's result first. If the list is empty, the exception is logged below and
                // reported as an import error.
                if (QuarorioImportCompareResults[0].DoImport || ImportAsReference)
                {
                    // The template is written to the pool only when the user chose to import it or
                    // to import it as a reference. Otherwise nothing is saved.
                    SystemPools.FilterTemplatePool.UpdateFilterTemplatePool(_filterTemplate);
                }
            }
            catch (System.Exception ex)
            {
                // A failed save is logged and reported as an import error, so the caller sees the
                // failure.
                Logging.LogException(ex);
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException, ex.Message);
            }
        }

        protected override Guid SerializationDeserializationGetID()
        {
            return _filterTemplate.ID;
        }

        protected override void SerializationMarkResources()
        {
            try
            {
                // export ICC profile

                foreach (XmlNode icProfileFilter in _resourceXml.SelectNodes("/FilterTemplate/ICCProfileFilters/ICCProfileFilter"))
                {
                    // Each ICCProfileFilter element holds the path of its profile in this child
                    // element, and that element is what gets marked as archived.
                    XmlNode selectSingleNode1 = icProfileFilter.SelectSingleNode("ICCProfileFile");

                    CommonHelpers.CommonHelpers.AddArchivedAttribute(_resourceXml, selectSingleNode1, true,
                        ExportImportSystem.PathTranslator);

                    // This call passes the XPath that matches every ICCProfileFile, not the
                    // current node, and runs once per loop pass. With three filters, it runs three
                    // times on the same path.
                    AddOriginalFilePathAttribute(_resourceXml,
                        "/FilterTemplate/ICCProfileFilters/ICCProfileFilter/ICCProfileFile");
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while marking resources is handed to the base class handler instead
                // of escaping from here.
                HandleSerializationMarkResourcesExcpetion(ex);
            }
        }
        protected override void SerializationGetXml()
        {
            try
            {
                string xmlString = GenericXmlTypeClassSerializer.SaveXmlToString(_filterTemplate);
                // Replaces the content of _resourceXml. The /FilterTemplate XPath queries in
                // SerializationMarkResources read the document loaded here.
                _resourceXml.LoadXml(xmlString);
            }
            catch (System.Exception ex)
            {
                HandleSerializationGetXmlExcpetion(ex);
            }
        }

        /// <summary>
        /// Does nothing, so filter templates add no legacy entity XML to the container.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(string directoryPath)
        {
           // Not implemented
        }

        /// <summary>
        /// Produces exactly one compare result, with three possible outcomes. If the pool holds an
        /// identical template, the import is refused. If a pooled template has the same ID or Name,
        /// overwriting is allowed. Otherwise, a plain import is allowed.
        /// </summary>
        protected override void DeserializeCompareDataTypeInstance()
        {
            var dataTypeExist = false;
            IQuarorioImportCompareResult quarorioCompareResult = null;

            // create comparer instance
            IQuarorioTypeComparer<IFilterTemplate> typeComparer = ComparerFactory.Instance.CreateFilterTemplate523Comparer();

            // CompareTo replaces this list through its out argument. It stays empty only when the
            // pool is empty.
            List<KeyValuePair<string, string>> dataTypeDifferencList = new List<KeyValuePair<string, string>>();
            // get pool data
            var allFilterTemplates = SystemPools.FilterTemplatePool.GetAllFilterTemplates();

            for (int i = 0; i < allFilterTemplates.Length; i++)
            {
                // A return value of 0 means identical. After the loop, the list holds the
                // differences from the matching template, or from the last template compared if
                // none matched.
                if (typeComparer.CompareTo(_filterTemplate, allFilterTemplates[i], out dataTypeDifferencList) == 0)
                {
                    dataTypeExist = true;
                    break;
                }
            }

            //create import compare results
            quarorioCompareResult = new QuarorioImportCompareResult
            {
                ImportDataType = ImportDataType.FilterTemplate,
                ImportDataTypeName = _filterTemplate.Name
            };

            //set correct import message
            if (dataTypeExist)
            {
                //filter template identical to another one in pool, import not possible
                quarorioCompareResult.ImportMessage = CreateIdenticalItemMessage();
            }
            else
            {
                // Either a matching ID or a matching Name is enough. For example, a template
                // renamed but keeping its ID still counts as existing.
                for (int i = 0; i < allFilterTemplates.Length; i++)
                {
                    //filter template with the same id or name exist in pool, import possible
                    if (allFilterTemplates[i].ID == _filterTemplate.ID || allFilterTemplates[i].Name == _filterTemplate.Name)
                    {
                        dataTypeExist = true;
                        break;
                    }
                }
                if (dataTypeExist)
                {
                    // Keeps the differences from the last comparison, so the result can show what
                    // an overwrite would change.
                    quarorioCompareResult.ImportPossible = true;
                    quarorioCompareResult.OverwritePossible = true;
                    quarorioCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                }
                else
                {
                    // There is no counterpart in the pool, so any differences found against
                    // unrelated templates are discarded.
                    dataTypeDifferencList = new List<KeyValuePair<string, string>>();
                    quarorioCompareResult.ImportPossible = true;
                    quarorioCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
                }
            }

            //add difference results
            quarorioCompareResult.DataTypeDifferences = dataTypeDifferencList;

            //add import compare results
            QuarorioImportCompareResults.Add(quarorioCompareResult);
        }

        #endregion
    }
}
