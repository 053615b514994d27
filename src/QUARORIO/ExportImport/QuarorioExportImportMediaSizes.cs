/*
 * Imports and exports a single paper (media) size held in _mediaSize. Export looks up the pool
 * entry with the same ID and writes a flat PaperSize XML element into _resourceXml. Import
 * rebuilds _mediaSize from _resourceXml, then checks it against the paper pool by ID and by name.
 * It appends one compare result saying whether the size is blocked, identical, can be overwritten,
 * or is new (renamed if its name is taken). _mediaSize must be set, through MediaSize or
 * DeserializationCreateObject, before any of the other overrides run, since none of them checks it
 * for null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.PaperSettings;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport.ComparerClasses;
using QUARORIO.ExportImport.ComparerClasses.Factory;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.ExportImport
{
  /// <summary>
  /// QuarorioExportImportTask object used to import/export a Media Size
  /// </summary>
  public class QuarorioExportImportMediaSizes : QuarorioBaseExportImportTask, IExportImportMediaSizes
  {
    #region Properties

    /// <summary>
    /// Shared by every method below. It is null until it is assigned through MediaSize or
    /// DeserializationCreateObject.
    /// </summary>
    private PaperSizeSettings _mediaSize;
    
    /// <summary>
    /// MediaSize
    /// </summary>
    public PaperSizeSettings MediaSize
    {
      get { return _mediaSize; }
      set { _mediaSize = value; }
    }

    #endregion

    #region Base Class Property Overriden

    protected override string ResourceTypeName
    {
      get { return QuarorioExportImportResource.MediaSize; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// QuarorioExportImportMediaSizes constructor
    /// </summary>
    /// <param name="exportImportSystem">the export import system as an IExportImportSystem object</param>
    /// <param name="exportImportContainer">an export import container object</param>
    public QuarorioExportImportMediaSizes(IExportImportSystem exportImportSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
        : base(exportImportContainer, exportImportEntityTool, exportImportSystem, removedEntitiesHandler)
    { }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a Media Size if the name given as parameter is already used
    /// </summary>
    /// <returns>the media size</returns>
    private PaperSizeSettings IfExistWithSameName(string nameOfMediaSize)
    {
      // Scans the unfiltered paper pool and returns the first size whose name matches exactly, or
      // null if none does. String.Equals(string, string) is ordinal and case-sensitive, so
      // "Custom" and "custom" count as different names.
      PaperSizeSettings settings = null;

      // The cast throws InvalidCastException if WorkflowPools does not implement
      // IPrinterPaperPools.
      IPrinterPaperPools printerPaperPools = (IPrinterPaperPools)ExportImportSystem.WorkflowPools;

      PaperSizeSettings[] paperArray = printerPaperPools.PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);

      for (int i = 0; i < paperArray.Length; i++)
      {
        if (String.Equals(paperArray[i].Name, nameOfMediaSize))
        {
          settings = paperArray[i];
          break;
        }
      }
      return settings;
    }

    private string GetPaperSizeXML()
    {
      string xml = string.Empty;

      // Returns an empty string when no pool entry has _mediaSize.ID, and also when the pool array
      // is null or empty.
      PaperSizeSettings[] paperArray = ((IPrinterPaperPools)ExportImportSystem.WorkflowPools).PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);

      if (paperArray != null && paperArray.Length > 0)
      {
        for (int i = 0; i < paperArray.Length; i++)
        {
          if (paperArray[i].ID == _mediaSize.ID)
          {
            // ID, Name, Roll and UserDefined come from _mediaSize, while Width, Height and Unit
            // come from the pool entry. XmlConvert writes numbers culture-invariantly, for example
            // 210.5 and never 210,5.
            using (XmlTextWriterString w = new XmlTextWriterString())
            {
              w.WriteStartElement("PaperSize");
              w.WriteElementString("ID", _mediaSize.ID.ToString());
              w.WriteElementString("Name", _mediaSize.Name.ToString());
              w.WriteElementString("Roll", _mediaSize.Roll.ToString());
              w.WriteElementString("Width", XmlConvert.ToString(paperArray[i].Width));
              w.WriteElementString("Height", XmlConvert.ToString(paperArray[i].Height));
              w.WriteElementString("Unit", paperArray[i].Unit.ToString());
              w.WriteElementString("UserDefined", _mediaSize.UserDefined.ToString());

              w.WriteEndElement();
              w.Close();

              xml = w.GetXml();
            }
            // Returns as soon as the first entry with a matching ID has been written.
            return xml;
          }
        }
      }
      return string.Empty;
    }
    
    protected override Guid SerializationDeserializationGetID()
    {
      return _mediaSize.ID;
    }
    
    protected override void SerializationGetXml()
    {
      try
      {
        // If GetPaperSizeXML returned an empty string, LoadXml throws XmlException. That
        // exception, like any other failure here, goes to HandleSerializationGetXmlExcpetion
        // instead of propagating.
        _resourceXml.LoadXml(GetPaperSizeXML());
      }
      catch (Exception ex)
      {
        HandleSerializationGetXmlExcpetion(ex);
      }
    }

    protected override void DeserializationCreateObject()
    {
      // Replaces any earlier _mediaSize with a fresh object filled from the XML that the base
      // class put into _resourceXml.
      _mediaSize = new PaperSizeSettings();
      _mediaSize.LoadFromXml(_resourceXml.InnerXml);
    }

    /// <summary>
    /// Empty: media sizes add nothing to the container for legacy directories.
    /// </summary>
    protected override void AddLegacyEntityXmlInContainer(string directoryPath)
    {
    }

    /// <summary>
    /// Performs a comparison between the current entity from the database (if there is any) and the deserialezed object
    /// </summary>
    protected override void DeserializeCompareDataTypeInstance()
    {
      // ImportPossible starts as true, and each branch below overrides the flags it needs.
      IQuarorioImportCompareResult importCompareResult = new QuarorioImportCompareResult();
      importCompareResult.DataTypeID = _mediaSize.ID;
      importCompareResult.ImportDataType = ImportDataType.MediaSize;
      importCompareResult.ImportDataTypeName = _mediaSize.Name;
      importCompareResult.ImportPossible = true;

      PaperSizeSettings mediaSize = null;
      // Finds the existing size with the same ID, if there is one. mediaSize stays null when the
      // pool array is null or empty.
      PaperSizeSettings[] paperArray = ((IPrinterPaperPools)ExportImportSystem.WorkflowPools).PaperPool.GetPaperSizesArrayFilteredByPaperType(Guid.Empty);

      if (paperArray != null && paperArray.Length > 0)
      {
        for (int i = 0; i < paperArray.Length; i++)
        {
          if (paperArray[i].ID == _mediaSize.ID)
          {
            mediaSize = paperArray[i];
            break;
          }
        }
      }

      if (mediaSize != null)
      {
        // A size that already exists but is not user-defined can be neither imported nor
        // overwritten.
        if (!mediaSize.UserDefined)
        {
          importCompareResult.ImportPossible = false;
          importCompareResult.OverwritePossible = false;
          importCompareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
        }
        else
        {
          // Example: existing ID X is named "A", the imported X is named "B", and another size is
          // already named "B". The imported name then reverts to "A", so an overwrite cannot
          // create a second "B". If no other size uses the imported name, it is kept.
          PaperSizeSettings result = IfExistWithSameName(_mediaSize.Name);
          if (result != null && result.Name != mediaSize.Name)
          {
            _mediaSize.Name = mediaSize.Name;
          }
          List<KeyValuePair<string, string>> savedDifferences;
          // The comparer is built with the system's unit list and its default unit. CompareTo
          // fills savedDifferences, and the Count check below relies on it not being null.
          ComparerFactory.Instance.CreateMediaSizeComparer(((IUnits)ExportImportSystem.WorkflowPools).Units, ExportImportSystem.SystemDefaults.DefaultUnit).CompareTo(_mediaSize, mediaSize, out savedDifferences);
          importCompareResult.DataTypeDifferences = savedDifferences;
          // No differences means the two sizes are identical, so every action is disabled.
          // Otherwise an overwrite is offered, but DoImport stays false until it is chosen.
          if (savedDifferences.Count == 0)
          {
            importCompareResult.ImportMessage = CreateIdenticalItemMessage();
            importCompareResult.ImportPossible = false;
            importCompareResult.DoImport = false;
            importCompareResult.OverwritePossible = false;
          }
          else
          {
            importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
            importCompareResult.ImportPossible = true;
            importCompareResult.OverwritePossible = true;
            importCompareResult.DoImport = false;
          }
        }
      }
      else
      {
        // A new ID whose name is taken gets the suffix appended again on every pass until the name
        // is free. For example "Custom" becomes "Custom" plus the suffix, and then the suffix
        // twice if that name exists as well.
        bool itemWasRenamed = false;
        while (this.IfExistWithSameName(_mediaSize.Name) != null)
        {
          _mediaSize.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
          importCompareResult.ImportDataTypeName = _mediaSize.Name;
          itemWasRenamed = true;
        }

        // A renamed item leaves DoImport at its initial value, while an unrenamed new item is
        // marked for import straight away.
        if (itemWasRenamed)
        {
          importCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
          importCompareResult.OverwritePossible = false;
          importCompareResult.Renamed = true;
        }
        else
        {
          importCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
          importCompareResult.OverwritePossible = false;
          importCompareResult.DoImport = true;
        }
      }

      // Exactly one result is added for each call.
      QuarorioImportCompareResults.Add(importCompareResult);
    }

    #endregion
  }
}
