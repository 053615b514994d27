/*
 * Imports and exports nesting templates. Their XML comes from and goes back through
 * WorkflowAccessor, and they are stored in NestingTemplatePool. Export writes the template's XML
 * into _resourceXml with a utf-16 declaration. Import builds _nesting from that XML and compares
 * it with the template of the same ID, using a comparer picked by CP523Version, or renames it when
 * only its name collides. One compare result is appended. SaveEntityToColorProof then writes
 * _nesting to the pool when the first compare result has DoImport set or ImportAsReference is
 * true. Legacy directories are read from NestingTemplate.xml with its MetaData element removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Nesting;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
  /// <summary>
  /// QuarorioExportImportTask object used to import/export a Nesting
  /// </summary>
  public class QuarorioExportImportNesting : QuarorioCpBaseExportImportTask, IExportImportNesting
  {
    #region Properties

    /// <summary>
    /// Shared state for every override. It is set by the Nesting property or by
    /// DeserializationCreateObject.
    /// </summary>
    private INestingTemplate _nesting;

    /// <summary>
    /// Nesting object
    /// </summary>
    public INestingTemplate Nesting
    {
      get { return _nesting; }
      set { _nesting = value; }
    }

    #endregion

    #region Base Class Property Overriden

    protected override string ResourceTypeName
    {
      get { return QuarorioExportImportResource.Nesting; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// QuarorioExportImportNesting constructor
    /// </summary>
    /// <param name="cpSystem">the export import system as an ICPExportImportSystem object</param>
    /// <param name="exportImportContainer">an export import container object</param>
    /// <param name="exportImportEntityTool">an IExportImportEntityTool object</param>
    public QuarorioExportImportNesting(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler) 
      : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
    {
      InitData();
    }

    #endregion

    #region Methods

    private void InitData()
    {
      // Nesting templates are handled with an empty password from construction on.
      Password = String.Empty;
    }

    /// <summary>
    /// For Export Import 5.2.2x we need to remove the MetaData element from the xml for the DeserializeCompareDataTypeInstance to run successfully
    /// </summary>
    /// <param name="directoryPath">the path where the legacy xml is stored</param>
    protected override void AddLegacyEntityXmlInContainer(string directoryPath)
    {
      XmlDocument xmlDoc = new XmlDocument();
      // Needs NestingTemplate.xml with a NestingTemplate/MetaData child and an ID child holding
      // Guid text. A missing node or non-Guid text makes this method throw.
      xmlDoc.Load(Path.Combine(directoryPath, @"NestingTemplate.xml"));

      XmlNode newElement;

      XmlNode metaDataElement = xmlDoc.SelectSingleNode("NestingTemplate/MetaData");
      // MetaData is removed so that the stored XML, and the object later built from it, no longer
      // carry it.
      xmlDoc.DocumentElement.RemoveChild(metaDataElement);

      XmlNode idNode = xmlDoc.DocumentElement.SelectSingleNode("ID");
      // The root element is stored without any XML declaration, because OuterXml of an element
      // excludes it. Its ID is recorded both as a main ID and as the container key.
      newElement = xmlDoc.DocumentElement;

      Guid tempId = new Guid(idNode.InnerText);
      this.ExportImportContainer.MainIDs.Add(tempId);
      this.ExportImportContainer.Add(newElement.OuterXml, tempId);  
    }

    /// <summary>
    /// Creates an entity of type NestingTemplate using the given XML
    /// </summary>
    protected override void DeserializationCreateObject()
    {
      IWorkflowElement element;
      // `as` yields null when the accessor returns something other than an INestingTemplate, and
      // that case is reported as an invalid XML file.
      ExportImportSystem.WorkflowAccessor.GetWorkflowElement(typeof(INestingTemplate).ToString(), _resourceXml.OuterXml, out element);
      _nesting = (element as INestingTemplate);

      if (_nesting == null)
      {
        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.NestingInvalidXmlFile,
                                         string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Nesting));
      }
    }

    protected override void SaveEntityToColorProof()
    {
      try
      {
        // Only the first compare result is read. DeserializeCompareDataTypeInstance adds one
        // result per call.
        if (QuarorioImportCompareResults[0].DoImport || ImportAsReference)
        {
          SystemPools.NestingTemplatePool.UpdateNestingTemplatePool(_nesting);
        }
      }
      catch (Exception ex)
      {
        // Save failures are logged and swallowed, so the caller carries on.
        Logging.LogException(ex);
      }
    }

    protected override Guid SerializationDeserializationGetID()
    {
      return _nesting.ID;
    }

    protected override void SerializationGetXml()
    {
      try
      {
        string xml = string.Empty;
        // The runtime type name of _nesting selects how the accessor serialises it.
        ExportImportSystem.WorkflowAccessor.GetWorkflowElementXml(_nesting.GetType().ToString(), _nesting, out xml);

        _resourceXml.LoadXml(xml);
        // The declaration is made to say utf-16 either way: one is inserted before the root if
        // missing, otherwise its encoding is overwritten.
        XmlDeclaration xrDecl = _resourceXml.FirstChild as XmlDeclaration;

        if (xrDecl == null)
        {
          xrDecl = _resourceXml.CreateXmlDeclaration("1.0", "utf-16", null);
          _resourceXml.InsertBefore(xrDecl, _resourceXml.DocumentElement);
        }
        else
        {
          xrDecl = (XmlDeclaration)_resourceXml.FirstChild;
          xrDecl.Encoding = "utf-16";
        }
      }
      catch (Exception e)
      {
        HandleSerializationGetXmlExcpetion(e);
      }
    }

    /// <summary>
    /// Performs a comparison between the current nesting from the database (if there is any) and the deserialezed object
    /// </summary>
    protected override void DeserializeCompareDataTypeInstance()
    {
      IQuarorioTypeComparer<INestingTemplate> nestingComparer = null;
      List<KeyValuePair<string, string>> savedDifferences;

      IQuarorioImportCompareResult importCompareResult = new QuarorioImportCompareResult();

      // Looks up the existing template by ID. The name lookups further down use the string
      // overload.
      INestingTemplate nestingFromDb = SystemPools.NestingTemplatePool.GetNestingTemplate(_nesting.ID);
      
      importCompareResult.DataTypeID = _nesting.ID;
      importCompareResult.ImportDataType = ImportDataType.NestingTemplate;
      importCompareResult.ImportDataTypeName = _nesting.Name;
      importCompareResult.ImportPossible = true;

      if (nestingFromDb != null)
      {
        INestingTemplate templateWithSameName = SystemPools.NestingTemplatePool.GetNestingTemplate(_nesting.Name);
        // Same rule as for the other entity types: if the imported name belongs to a different
        // template, the imported template takes the existing template's name.
        if (templateWithSameName != null && templateWithSameName.Name != nestingFromDb.Name)
        {
          _nesting.Name = nestingFromDb.Name;
        }

        if (CP523Version)
        {
          nestingComparer = ComparerFactory.Instance.CreateNestingVersion523Comparer();
        }
        else
        {
          nestingComparer = ComparerFactory.Instance.CreateNestingVersion522Comparer();
        }

        // A return value of 1 from CompareTo is what offers the overwrite.
        if (nestingComparer.CompareTo(_nesting, nestingFromDb, out savedDifferences) == 1)
        {
          importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
          importCompareResult.OverwritePossible = true;
        }

        // Zero differences marks the template as identical. This replaces any overwrite message
        // set just above, because it runs afterwards.
        if (savedDifferences != null && savedDifferences.Count == 0)
        {
          importCompareResult.ImportPossible = false;
          importCompareResult.ImportMessage = CreateIdenticalItemMessage();
        }

        importCompareResult.DataTypeDifferences = savedDifferences;
      }
      else
      {
        bool itemWasRenamed = false;
        bool firstRename = true;
        // The first collision appends the suffix once. Later collisions pass the name through
        // GetNameWithIncrementedSufix until no template has that name.
        while (SystemPools.NestingTemplatePool.GetNestingTemplate(_nesting.Name) != null)
        {
          if (firstRename)
          {
            _nesting.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
            importCompareResult.ImportDataTypeName = _nesting.Name;
            firstRename = false;
          }
          else
          {
            _nesting.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_nesting.Name);
            importCompareResult.ImportDataTypeName = _nesting.Name;
          }
          itemWasRenamed = true;
        }

        // Neither branch sets OverwritePossible or DoImport, so both keep the values
        // QuarorioImportCompareResult starts with.
        if (itemWasRenamed)
        {
          importCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
          importCompareResult.Renamed = true;
        }
        else
        {
          importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
        }
      }

      QuarorioImportCompareResults.Add(importCompareResult);
    }

    #endregion
  }
}
