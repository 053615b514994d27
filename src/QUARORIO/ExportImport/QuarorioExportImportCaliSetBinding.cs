/*
 * Serializes one Cali Set Binding to XML for export and rebuilds one from XML on import by
 * overriding the serialization hooks of QuarorioBaseExportImportTask. The Binding property must be
 * set before export, because the ID, the XML and the referenced paper type all come from it. When
 * references are exported, a user-defined paper type used by the binding is exported through a
 * nested media task, and that task's JobChanged messages are routed through this task's handler.
 * On import the binding is built from the loaded XML, and its ID is replaced by a target ID when
 * the entity conversion pool maps the source ID.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CPTypes.ExportImport;
using static QUARORIO.CPTypes.ExportImport.QuarorioExportImportConstantsEnums;
using QUARORIO.CPTypes.Interfaces.ConversionRules;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using Binding = QUARORIO.CP.CaliContainers.CaliContainer.Binding;

namespace QUARORIO.ExportImport
{
    /// <summary>
    /// Represents a class that can export a Cali Set Binding
    /// </summary>
    public class QuarorioExportImportCaliSetBinding : QuarorioBaseExportImportTask, IExportImportCaliSetBinding
    {
        #region Fields

        /// <summary>
        /// Null until the Binding property is set or DeserializationCreateObject builds one; every
        /// override below dereferences it.
        /// </summary>
        private Binding _binding;
        #endregion

        #region Contructor

        /// <summary>
        /// Initializes the export import task for a single Cali Set Binding
        /// </summary>
        public QuarorioExportImportCaliSetBinding(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
            : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Cali Set Binding
        /// </summary>
        public Binding Binding
        {
            get { return _binding; }
            set { _binding = value; }
        }

        protected override string ResourceTypeName
        {
            get { return QuarorioExportImportResource.CaliSetBinding; }
        }

        #endregion

        #region Methods

        protected override Guid SerializationDeserializationGetID()
        {
            // Takes the ID from the binding itself, so calling this before a binding is set or
            // created fails.
            return _binding.ID;
        }

        protected override void SerializationGetXml()
        {
            try
            {
                // Any failure while producing or parsing the binding XML goes to the base class
                // handler instead of propagating directly.
                _resourceXml.LoadXml(_binding.GetXml());
            }
            catch (Exception ex)
            {
                HandleSerializationGetXmlExcpetion(ex);
            }  

        }

        protected override void SerializeReference()
        {
            if (ExportReferences)
            {
                // Looks up the paper by the binding's PaperType key; a null result means the
                // referenced paper is not in the pool, and the export is aborted with an error.
                PaperTypeClass paper = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(_binding.PaperType);

                if (paper != null)
                {
                    // Only user-defined paper types are written as a reference of the binding;
                    // other paper types found in the pool are not exported here.
                    if (paper.UserDefined)
                    {
                        var exportImportTask = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler); 
                        // The handler is attached only around the nested SerializeObject call and
                        // removed right after it, so messages from the media export reach this
                        // task's listeners without a lasting subscription.
                        exportImportTask.JobChanged += ExportImport_ReferenceChanged;
                        exportImportTask.Media = paper;
                        exportImportTask.SerializeObject(false);
                        exportImportTask.JobChanged -= ExportImport_ReferenceChanged;
                    }
                }
                else
                    throw new QuarorioExportImportException(QuarorioExportImportError.NotExpectedException, QuarorioExportImportResource.ExportBindingPaperTypeIsMissing);
            }
        }

        protected override void DeserializationCreateObject()
        {
            _binding = new Binding();
            // SetXml restores all binding data, including the source system's ID, from the XML
            // that was loaded into _resourceXml.
            _binding.SetXml(_resourceXml.InnerXml);

            //overriding the ID with the convertedSourceId 
            //(cases where the already existing binding could not be used for e.g. in case the paper type was not the same)
            List<IConversion> convList = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(_binding.ID);
            // Only the first conversion is used, and any further conversions for the same source
            // ID are ignored; for example, a source ID mapped to target T gives the imported
            // binding the ID T.
            if (convList.Count > 0)
            {
                _binding.ID = convList[0].TargetId;
            }
        }

        /// <summary>
        /// Empty override: this task adds no legacy entity XML to the container.
        /// </summary>
        protected override void AddLegacyEntityXmlInContainer(String directoryPath) { }

        #endregion
    }
}
