/*
 * Imports and exports patterns stored in PatternPool. Export copies Pattern.XML into _resourceXml
 * and forces a utf-16 declaration. Import creates _pattern through PatternPool.CreatePattern and
 * compares it with the pattern of the same ID. Non-user-defined patterns are blocked, user-defined
 * ones are compared with a comparer picked by CP523Version, and new patterns are renamed while
 * their name is taken. One compare result is appended. SaveEntityToColorProof writes _pattern back
 * when the first result has DoImport set or ImportAsReference is true. Legacy directories supply
 * Pattern.xml with MetaData stripped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using BasicTools.Logging;

namespace QUARORIO.ExportImport
{
  /// <summary>
  /// QuarorioExportImportTask object used to import/export a Pattern
  /// </summary>
  public class QuarorioExportImportPattern : QuarorioCpBaseExportImportTask, IExportImportPattern
  {
    #region Properties

    /// <summary>
    /// Shared by all overrides. It is assigned by the Pattern property or by CreatePattern's out
    /// parameter.
    /// </summary>
    private Pattern _pattern;

    /// <summary>
    /// Pattern
    /// </summary>
    public Pattern Pattern
    {
      get { return _pattern; }
      set { _pattern = value; }
    }

    #endregion

    #region Base Class Property Overriden

    protected override string ResourceTypeName
    {
      get { return QuarorioExportImportResource.Pattern; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// QuarorioExportImportPattern constructor
    /// </summary>
    /// <param name="cpSystem">the export import system as an ICPExportImportSystem object</param>
    /// <param name="exportImportContainer">an export import container object</param>
    /// <param name="exportImportEntityTool">an IExportImportEntityTool object</param>
    public QuarorioExportImportPattern(ICPExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler) 
      : base(exportImportContainer, exportImportEntityTool, cpSystem, removedEntitiesHandler)
    {
      InitData();
    }

    #endregion

    #region Methods

    private void InitData()
    {
      // Patterns are handled with an empty password from construction on.
      Password = String.Empty;
    }

    /// <summary>
    /// For Export Import 5.2.2x we need to remove the MetaData element from the xml for the DeserializeCompareDataTypeInstance to run successfully
    /// </summary>
    /// <param name="directoryPath">the path where the legacy xml is stored</param>
    protected override void AddLegacyEntityXmlInContainer(string directoryPath)
    {
      XmlDocument xmlDoc = new XmlDocument();
      // Needs Pattern.xml containing a Pattern/MetaData element and an "id" child holding Guid
      // text. A missing node or non-Guid text makes this method throw.
      xmlDoc.Load(Path.Combine(directoryPath, @"Pattern.xml"));

      XmlNode newElement;

      XmlNode metaDataElement = xmlDoc.SelectSingleNode("Pattern/MetaData");
      xmlDoc.DocumentElement.RemoveChild(metaDataElement);

      // XPath names are case-sensitive, so the child must be spelled "id" in lower case, unlike
      // the "ID" the nesting files use.
      XmlNode idNode = xmlDoc.DocumentElement.SelectSingleNode("id");
      // The root is stored without a declaration, keyed by its ID, and that ID is also recorded as
      // a main ID.
      newElement = xmlDoc.DocumentElement;

      Guid tempId = new Guid(idNode.InnerText);
      this.ExportImportContainer.MainIDs.Add(tempId);
      this.ExportImportContainer.Add(newElement.OuterXml, tempId);  
    }

    /// <summary>
    /// Creates an entity of type Pattern using the given XML
    /// </summary>
    protected override void DeserializationCreateObject()
    {
      // CreatePattern reports success through Succeeded. On failure an invalid-XML error is
      // raised, whatever the out parameter holds.
      if (!SystemPools.PatternPool.CreatePattern(_resourceXml.OuterXml, out _pattern).Succeeded)
      {
        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.PatternInvalidXmlFile,
                                           string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile, QuarorioExportImportResource.Pattern));
      }
    }

    protected override void SaveEntityToColorProof()
    {
      try
      {
        // Relies on DeserializeCompareDataTypeInstance having added at least one result, since
        // only index 0 is read.
        if (QuarorioImportCompareResults[0].DoImport || ImportAsReference)
        {
          SystemPools.PatternPool.UpdatePatternPool(_pattern);
        }
      }
      catch (Exception ex)
      {
        // Exceptions are logged and not rethrown.
        Logging.LogException(ex);
      }
    }

    protected override Guid SerializationDeserializationGetID()
    {
      return _pattern.ID;
    }

    protected override void SerializationGetXml()
    {
      try
      {
        _resourceXml.LoadXml(_pattern.XML);

        // As with nesting templates, the declaration is either inserted before the root or has its
        // encoding set to utf-16.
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
    /// Returns a Pattern by Name of the Pattern
    /// </summary>
    /// <returns>the pattern</returns>
    private Pattern GetPatternByName(string patternName)
    {
      // Returns the first pattern whose name matches ordinally and case-sensitively, or null if
      // none does.
      Pattern pattern = SystemPools.PatternPool.GetAllPatterns().FirstOrDefault(x => x.Name.Equals(patternName));

      return pattern;
    }

    /// <summary>
    /// Performs a comparison between the current entity from the database (if there is any) and the deserialezed object
    /// </summary>
    protected override void DeserializeCompareDataTypeInstance()
    {
      IQuarorioImportCompareResult importCompareResult = new QuarorioImportCompareResult();
      importCompareResult.DataTypeID = _pattern.ID;
      importCompareResult.ImportDataType = ImportDataType.Pattern;
      importCompareResult.ImportDataTypeName = _pattern.Name;
      importCompareResult.ImportPossible = true;

      Pattern contextPattern = SystemPools.PatternPool.GetPattern(_pattern.ID);
            
      if (contextPattern != null)
      {
        // An existing pattern that is not user-defined blocks the import. OverwritePossible is not
        // changed here.
        if (!contextPattern.UserDefined)
        {
          importCompareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
          importCompareResult.ImportPossible = false;
        }
        else
        {
          // Example: the imported pattern has the same ID as "A" but is named "B", and some other
          // pattern is already named "B". The imported pattern is renamed "A".
          Pattern result = GetPatternByName(_pattern.Name);
          if (result != null && result.Name != contextPattern.Name)
          {
            _pattern.Name = contextPattern.Name;
          }

          IQuarorioTypeComparer<Pattern> patternComparer = null;

          if (CP523Version)
          {
            patternComparer = ComparerFactory.Instance.CreatePatternVersion523Comparer();
          }
          else
          {
            patternComparer = ComparerFactory.Instance.CreatePatternVersion522Comparer();
          }
          List<KeyValuePair<string, string>> savedDifferences;
          // The return value is ignored: only the number of differences decides between offering
          // an overwrite and reporting the pattern as identical.
          patternComparer.CompareTo(_pattern, contextPattern, out savedDifferences);
     
          importCompareResult.DataTypeDifferences = savedDifferences;
          if (savedDifferences != null && savedDifferences.Count > 0)
          {
            importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
            importCompareResult.OverwritePossible = true;
          }
          if (savedDifferences != null && savedDifferences.Count == 0)
          {
            importCompareResult.ImportMessage = CreateIdenticalItemMessage();
            importCompareResult.ImportPossible = false;
          }
        }
      }
      else
      {
        bool itemWasRenamed = false;
        bool firstRename = true;
        // The suffix is appended on the first collision. Each later collision goes through
        // GetNameWithIncrementedSufix until GetPatternByName finds no pattern with that name.
        while (GetPatternByName(_pattern.Name) != null)
        {
          if (firstRename)
          {
            _pattern.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
            importCompareResult.ImportDataTypeName = _pattern.Name;
            firstRename = false;
          }
          else
          {
            _pattern.Name = QuarorioExportImportHelper.GetNameWithIncrementedSufix(_pattern.Name);
            importCompareResult.ImportDataTypeName = _pattern.Name;
          }
          itemWasRenamed = true;
        }

        // OverwritePossible and DoImport are not set for new patterns, so both keep their initial
        // values.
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


      // Exactly one result is added for each call.
      QuarorioImportCompareResults.Add(importCompareResult);
    }

    
    #endregion
  }
}
