/*
 * Exports and imports spot colors (spot sets) and their details between archive XML and the
 * system's spot color, calibration and paper pools. On export, the current spot color's XML is
 * built, calibration container names and gradation file paths are appended, and referenced files
 * are marked for archiving. With ExportReferences set, the non-QUARORIO calibration containers and
 * user-defined papers it refers to are exported through nested tasks. On import, each archived XML
 * becomes a SpotColor whose IDs are remapped through the conversion pool, is merged by name into
 * _spotColors, and is compared with the pool to produce one compare result per spot color.
 * SaveEntityToColorProof and ActivateEntity then act on QuarorioImportCompareResults, so they
 * expect the deserialize and compare steps to have run first.
 */
namespace QUARORIO.ExportImport
{
  using QUARORIO.Caching.Interfaces;
  using QUARORIO.CP;
  using QUARORIO.CP.CaliContainers;
  using QUARORIO.CP.SpotColors;
  using QUARORIO.CPTypes;
  using QUARORIO.CPTypes.ExportImport;
  using QUARORIO.CPTypes.Interfaces.ConversionRules;
  using QUARORIO.CPTypes.Interfaces.ExportImport;
  using QUARORIO.CPTypes.PaperSettings;
  using QUARORIO.CPTypes.SpotColors;
  using QUARORIO.CPTypes.System;
  using QUARORIO.ExportImport.ComparerClasses.Factory;
  using QUARORIO.ExportImport.CommonHelpers;
  using QUARORIO.ExportImport.Interfaces;
  using QUARORIO.Shared.Tools;
  using QUARORIO.Shared.Tools.ExportImportTool;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;

  /// <summary>
  /// This class is for exporting/importing a spot color.
  /// It compares a selected spotset xml from an archive with existing color proof server items
  /// and determines how many items should be activated
  /// It can perform also the activation of such items collected
  /// </summary>
  public class QuarorioExportImportSpot : QuarorioBaseExportImportTask, IExportImportSpot
  {
    protected override string ResourceTypeName
    {
      get { return QuarorioExportImportResource.SpotColor; }
    }

    #region Fields

    /// <summary>
    /// The spot color being worked on. SerializationSetCurrentEntity sets it on export and
    /// DeserializationCreateObject on import; the ID, reference, compare and merge steps all read
    /// it.
    /// </summary>
    private SpotColor _currentSpotColor;
    /// <summary>
    /// On export, the spot colors to write. On import, the parsed spot colors, where a later entry
    /// with the same Name is folded into the earlier one rather than added.
    /// </summary>
    private List<SpotColor> _spotColors = new List<SpotColor>();
    /// <summary>
    /// IDs of calibration containers already imported but not yet activated;
    /// CheckCaliContainersExistance treats them as present even though the pool does not yet report
    /// them.
    /// </summary>
    private List<Guid> _pendingImports = new List<Guid>();

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets list of spot colors to import
    /// </summary>
    public List<SpotColor> SpotColors
    {
      get { return _spotColors; }
      // The value must not be null, because its Count is read at once to keep
      // NumberOfEntitiesForExport in step with the list.
      set
      {
        _spotColors = value;
        NumberOfEntitiesForExport = _spotColors.Count;
      }
    }
    #endregion

    #region Constructors
    public QuarorioExportImportSpot(IExportImportSystem cpSystem, QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportimportEntityTool, IRemovedEntitiesHandler removedEntitiesHandler)
      : base(exportImportContainer, exportimportEntityTool, cpSystem, removedEntitiesHandler)
    {
      InitData();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Initilizes the fields with starting values.
    /// </summary>
    private void InitData()
    {
      Password = string.Empty;
    }

    #endregion

    /// <summary>
    /// If the spot color has caliContainers that did not exist on the destination system, then these cal containers
    /// are imported first. When this method is triggered, they have been imported, and the cal containers are 
    /// stored as pending until they have been activated also.
    /// </summary>
    public void SetPendingImportKeys(List<Guid> keys)
    {
      // Stores the caller's list reference itself, so later changes the caller makes to that list
      // are seen by the existence checks.
      _pendingImports = keys;
    }

    /// <summary>
    /// Collects three ID lists from the compare results, then activates papers, calibrations and
    /// spot color details in that order. Each step's progress callback is given the lower and upper
    /// bound of its band of overall progress: 10–20, 20–90 and 90–100.
    /// </summary>
    protected override void ActivateEntity()
    {
      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationPreparingData, 0);

      List<Guid> papersToActivate = new List<Guid>();
      List<Guid> calibrationsToActivate = new List<Guid>();
      List<Guid> spotColorsToActivate = new List<Guid>();

      // Every compare result is expected to have a spot color with the same ID in _spotColors;
      // with no match, spotColor stays null when its details are read.
      foreach (IQuarorioImportCompareResult result in QuarorioImportCompareResults)
      {
        SpotColor spotColor = null;
        foreach (var spot in _spotColors)
        {
          if (spot.ID == result.DataTypeID)
          {
            spotColor = spot;
            break;
          }
        }

        // Only details whose ID appears among this result's detail differences take part; a detail
        // with no matching entry adds nothing to any list.
        foreach (SpotColorDetail detail in spotColor.GetDetails())
        {
          foreach (IQuarorioImportCompareResult resultDetail in result.DetailsDifferences)
          {
            if (detail.ID == resultDetail.DataTypeID)
            {
              // A detail is queued only if it has the QUARORIO creator, the comparison allowed
              // activation, and it suits an installed printer. Calibrations and papers below are
              // gathered for every matched detail, whatever these three checks give.
              if (detail.Creator == SpotColor.QUARORIOCreatorID && resultDetail.ActivatePossible && IsSpotColorDetailCompatibleWithInstalledPrinter(detail))
              {
                spotColorsToActivate.Add(detail.ID);
              }

              // The Contains check keeps each ID once. For example, two details sharing container
              // X add X only once, and only if it suits the installed printers.
              detail.CaliContainerIDs.ForEach(x =>
                {
                  if (!calibrationsToActivate.Contains(x) && IsCalibrationCompatibleWithInstalledPrinters(x))
                  {
                    calibrationsToActivate.Add(x);
                  }
                });

              // Papers come from the whole spot color rather than from the detail, so the same set
              // is scanned again for each matched detail and deduplicated by Contains.
              spotColor.GetSupportedPaperTypes()
                                .ToList()
                                .ForEach(x =>
                                  {
                                    if (!papersToActivate.Contains(x) && IsPaperCompatibleWithInstalledPrinters(x))
                                    {
                                      papersToActivate.Add(x);
                                    }
                                  });
            }
          }
        }
      }

      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingMedia, 10);
      ExportImportSystem.EntityUpdate.Activation.Activate<PaperTypeClass>(papersToActivate, (s, e) => OnProgressChanged(10, 20, e.ProgressPercent));
      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingCalibrations, 20);
      ExportImportSystem.EntityUpdate.Activation.Activate<CaliContainer>(calibrationsToActivate, (s, e) => OnProgressChanged(20, 90, e.ProgressPercent));
      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationActivatingSpotColor, 90);
      ExportImportSystem.EntityUpdate.Activation.Activate<SpotColorDetail>(spotColorsToActivate, (s, e) => OnProgressChanged(90, 100, e.ProgressPercent));
      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ActivationComplete, 100);
    }

    /// <summary>
    /// Rebuilds _currentSpotColor from _resourceXml. It restores archived files, strips the archive
    /// attributes, parses the result, remaps detail and container IDs, validates the spot set types
    /// and finally prunes unknown calibration containers.
    /// </summary>
    protected override void DeserializationCreateObject()
    {
      _currentSpotColor = new SpotColor();

      string xmlContent;
      // If no archived files can be restored, the raw inner XML is used unchanged.
      if (!RestoreArchivedFiles(_resourceXml.InnerXml, out xmlContent))
      {
        xmlContent = _resourceXml.InnerXml;
      }
      string newXml;
      // The stripped copy feeds SetXML, while xmlDocument below is loaded from the unstripped
      // xmlContent and is only used for the HKS gradation lookup.
      ClearArchivedAndRelatedAttributes(xmlContent, out newXml);
      if (!_currentSpotColor.SetXML(newXml, ExportImportSystem.WorkflowPools.CaliContainers))
      {
        throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailed,
                                           string.Format(QuarorioExportImportResource.QuarorioExportImport_InvalidXmlFile,
                                                         QuarorioExportImportResource.SpotColor));
      }

      XmlDocument xmlDocument = new XmlDocument();
      xmlDocument.LoadXml(xmlContent);

      foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
      {
        // Only the first conversion for a source ID is used. The detail is re-keyed by removing it
        // under its old ID and adding it back under the new one; GetDetails returns an array, so
        // the loop walks a snapshot during this.
        List<IConversion> conversionList = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(detail.ID);
        if (conversionList.Count > 0)
        {
          detail.ID = conversionList[0].TargetId;
          _currentSpotColor.RemoveDetail(conversionList[0].SourceId, ExportImportSystem.WorkflowPools.CaliContainers);
          _currentSpotColor.AddDetail(detail, ExportImportSystem.WorkflowPools.CaliContainers);
        }
        // Each calibration container ID is replaced in place by its first conversion target, if
        // any; IDs without a conversion stay as they are.
        for (int index = 0; index < detail.CaliContainerIDs.Count; index++)
        {
          List<IConversion> conversionCaliList = ExportImportSystem.EntityConversionPool.GetConversionsForSourceId(detail.CaliContainerIDs[index]);
          if (conversionCaliList.Count > 0)
          {
            detail.CaliContainerIDs[index] = conversionCaliList[0].TargetId;
          }
        }
        // An empty default takes the first container, so a detail reaching here with an empty
        // default needs at least one container ID, or indexing [0] throws.
        if (detail.DefaultCaliContainerID == Guid.Empty)
        {
          detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
        }
        // QUARORIO-created details are forced to Normal activation status whatever the archive
        // held.
        if (detail.Creator == QuarorioExportImportConstants.QuarorioCreator && detail.ActivationStatus != ActivationStatus.Normal)
        {
          detail.ActivationStatus = ActivationStatus.Normal;
        }
        // Either Esko spot set type aborts the whole import with an exception, before any later
        // details are processed.
        if (detail.SpotSetType == SpotDbType.EskoBdc)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.EskoSpotColorNotSupported
            , QuarorioExportImportResource.QuarorioExportImportJob_Import_EskoSpotColorNotSupported);
        }
        if (detail.SpotSetType == SpotDbType.EskoSmartColour)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.EskoSpotColorNotSupported
            , QuarorioExportImportResource.QuarorioExportImportJob_Import_EskoSpotColorNotSupported);
        }
        if (detail.SpotSetType == SpotDbType.HKS)
        {
          // Guid.ToString gives lower case, so the XPath matches the Detail node whose ID is
          // written in either lower or upper case.
          CommonSpotSetHelpers.UpdateGradations(detail, ExportImportSystem.SpotSetTool, ExportImportSystem.WorkflowPools.SpotDb3Connector, xmlDocument.SelectSingleNode(string.Format("SpotColor/Details/Detail[ID='{0}' or ID = '{1}']", detail.ID, detail.ID.ToString().ToUpper())));
        }
      }
      // Runs after remapping, so the converted container IDs are the ones checked against the
      // pool.
      CheckAndRemoveUnexistingCalis();
    }

    protected override void DeserializationAddCurrentInListOfImported()
    {
      // Merging is by Name. When a same-named spot color is already listed, only the current
      // color's first detail is added to it.
      SpotColor existingSpotcolor = _spotColors.Find(s => s.Name == _currentSpotColor.Name);
      if (existingSpotcolor == null)
      {
        _spotColors.Add(_currentSpotColor);
      }
      else
      {
        existingSpotcolor.AddDetail(_currentSpotColor.GetFirstDetail(), ExportImportSystem.WorkflowPools.CaliContainers);
      }
    }

    /// <summary>
    /// For each compare result, finds the listed spot color, drops its QUARORIO-created details,
    /// decides whether to write it and updates the pool. Any exception is logged and swallowed, so
    /// the remaining results are not processed and the caller sees no failure.
    /// </summary>
    protected override void SaveEntityToColorProof()
    {
      try
      {
        foreach (IQuarorioImportCompareResult compareResult in QuarorioImportCompareResults)
        {
          SpotColor currentSpotColor = null;

          foreach (SpotColor spotColor in SpotColors)
          {
            if (spotColor.ID == compareResult.DataTypeID)
            {
              currentSpotColor = spotColor;
              break;
            }
          }

          SpotColorDetail[] details = currentSpotColor.GetDetails();

          //Remove all SPE (System) profiles (these are always refreshed from the system)
          for (int i = details.Count() - 1; i >= 0; i--)
          {
            if (details[i].Creator == SpotColor.QUARORIOCreatorID)
            {
              currentSpotColor.RemoveDetail(details[i].ID, ExportImportSystem.WorkflowPools.CaliContainers);
            }
          }

          // Reference import always writes. A direct import whose details were all removed writes
          // only when the pool already holds this ID with a non-QUARORIO creator: it skips when
          // that creator is QUARORIO and stays false when there is no existing color. Otherwise it
          // writes if any detail was marked for import or activation.
          bool doImport = false;
          // import as reference - needs to pass through
          if (ImportAsReference)
          {
            doImport = true;
          }
          // direct import and no user profiles
          else if (currentSpotColor.GetDetails().Length == 0)
          {
            SpotColor existingColor = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColor(currentSpotColor.ID);
            if (existingColor != null)
            {
              if (existingColor.Creator != SpotColor.QUARORIOCreatorID)
              {
                doImport = true;
              }
              else
              {
                continue;
              }
            }
          }

          // direct import and user profiles
          else
          {
            // Details that are marked neither for import nor activation are removed before the
            // update. For example, with three details and only one marked DoImport, the color is
            // written with that one detail.
            foreach (IQuarorioImportCompareResult detail in compareResult.DetailsDifferences)
            {
              if (detail.DoImport || detail.DoActivate)
              {
                doImport = true;
              }
              else
              {
                currentSpotColor.RemoveDetail(detail.DataTypeID, ExportImportSystem.WorkflowPools.CaliContainers);
              }
            }
          }

          if (doImport)
          {
            if (ImportAsReference)
            {
              // Only reference imports refresh the helper lists against the calibration pool
              // before the pool update.
              currentSpotColor.RefreshHelperLists(ExportImportSystem.WorkflowPools.CaliContainers);
            }
            ExportImportSystem.WorkflowPools.SpotColorPool.UpdateSpotColorPool(currentSpotColor);
          }
        }
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
      }
    }

    /// <summary>
    /// Adds Calibrationnames to SpotColor.xml
    /// </summary>
    public static void AddCaliContainerNameNodes(XmlNode spotColorNode, ICaliContainerPool caliContainers)
    {
      if (spotColorNode == null || spotColorNode.Name != "SpotColor")
      {
        return;
      }

      XmlNodeList detailsNodesList = spotColorNode.SelectNodes("Details/Detail");
      if (detailsNodesList != null && detailsNodesList.Count > 0)
      {
        for (int i = 0; i < detailsNodesList.Count; i++)
        {
          // get caliContainerID node
          XmlNode caliContainerIDsNode = detailsNodesList[i].SelectSingleNode("CaliContainerIDs");

          // create caliContainerNames element
          XmlDocument temporaryDocument = new XmlDocument();
          // The element is built in a separate document and added to the detail by concatenating
          // its OuterXml to the detail's InnerXml, so no node has to move between documents.
          temporaryDocument.LoadXml("<CaliContainerNames/>");
          XmlNode caliContainerNamesNode = temporaryDocument.SelectSingleNode("CaliContainerNames");

          // create caliContainer nodes
          for (int j = 0; j < caliContainerIDsNode.ChildNodes.Count; j++)
          {
            Guid caliContainerID = new Guid(caliContainerIDsNode.ChildNodes[j].InnerXml);
            if (caliContainerID != Guid.Empty)
            {
              CaliContainer caliContainer = caliContainers.Get(caliContainerID);
              if (caliContainer != null)
              {
                XmlNode caliContainerNode = temporaryDocument.CreateNode(XmlNodeType.Element, "CaliContainer", "");

                XmlNode caliContainerIDNode = temporaryDocument.CreateNode(XmlNodeType.Element, "CaliContainerID", "");
                caliContainerIDNode.InnerXml = caliContainer.ID.ToString();

                XmlNode caliContainerNameNode = temporaryDocument.CreateNode(XmlNodeType.Element, "CaliContainerName", "");
                caliContainerNameNode.InnerText = caliContainer.Name;

                caliContainerNode.AppendChild(caliContainerIDNode);
                caliContainerNode.AppendChild(caliContainerNameNode);
                caliContainerNamesNode.AppendChild(caliContainerNode);
              }
            }
          }

          // insert caliContainerNames element
          detailsNodesList[i].InnerXml += caliContainerNamesNode.OuterXml;
        }
      }
    }

    /// <summary>
    /// Gets name of cali container.
    /// No need for another method ( => from DB), becouse it's included in spotcolor.xml <=
    /// </summary>
    private static string GetNameOfCaliContainer(XmlNodeList detailsNodesList, Guid caliContainerID)
    {
      string nameOfCali = string.Empty;

      if (detailsNodesList != null && detailsNodesList.Count > 0)
      {
        foreach (XmlNode detail in detailsNodesList)
        {
          bool found = false;
          XmlNode caliContainerNamesNode = detail.SelectSingleNode("Detail/CaliContainerNames");
          if (caliContainerNamesNode == null)
          {
            continue;
          }
          XmlNodeList caliContainersList = caliContainerNamesNode.SelectNodes("CaliContainer");
          if (caliContainersList == null || caliContainersList.Count == 0)
          {
            continue;
          }

          foreach (XmlNode caliContainer in caliContainersList)
          {
            XmlNode caliContainerIDNode = caliContainer.SelectSingleNode("CaliContainerID");
            XmlNode caliContainerNameNode = caliContainer.SelectSingleNode("CaliContainerName");
            if (caliContainerIDNode != null && caliContainerNameNode != null)
            {
              if (new Guid(caliContainerIDNode.InnerText) == caliContainerID)
              {
                nameOfCali = caliContainerNameNode.InnerText;
                found = true;
                break;
              }
            }
          }
          if (found)
          {
            break;
          }
        }
      }
      return nameOfCali;
    }

    /// <summary>
    /// Pairs details with Detail nodes by position, so the n-th entry from GetDetails must
    /// correspond to the n-th Detail in _resourceXml. Every detail gets a GradationFiles element,
    /// which may be empty; color items with an empty gradation are left out.
    /// </summary>
    private void AddGradationFiles()
    {
      XmlNodeList detailsNodeList = _resourceXml.SelectNodes("SpotColor/Details/Detail");
      int index = 0;
      foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
      {
        List<IColorDefinitionAdmin> colorItems = ExportImportSystem.SpotSetTool.GetColorItemsForSpotSetDetail(detail);
        XmlNode detailNode = detailsNodeList[index];
        XmlNode gradationFilesNode = _resourceXml.CreateElement("GradationFiles");
        detailNode.AppendChild(gradationFilesNode);
        foreach (IColorDefinitionAdmin colorItem in colorItems)
        {
          if (!string.IsNullOrEmpty(colorItem.Gradation))
          {
            XmlNode gradationFileNode = _resourceXml.CreateElement("GradationFile");
            gradationFileNode.InnerText = colorItem.Gradation;
            gradationFilesNode.AppendChild(gradationFileNode);
          }
        }
        index++;
      }
    }

    protected override Guid SerializationDeserializationGetID()
    {
      return _currentSpotColor.ID;
    }

    protected override void SerializationSetCurrentEntity()
    {
      // Selects the spot color to export at the index advanced by the base serialization loop.
      _currentSpotColor = _spotColors[_currentEntityIndex];
    }

    /// <summary>
    /// InputPath of every detail not of type EskoSmartColour or SunColor is marked as an archived
    /// SpotDB file, and each GradationFile as an archived gradation, with their original paths
    /// recorded. The gradation nodes exist only because SerializationGetXml added them first.
    /// </summary>
    protected override void SerializationMarkResources()
    {
      try
      {
        AddArchivedAttribute(_resourceXml, "SpotColor/Details/Detail[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/InputPath", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.SpotDB);
        AddOriginalFilePathAttribute(_resourceXml, "SpotColor/Details/Detail[SpotSetType!='EskoSmartColour' and SpotSetType!='SunColor']/InputPath");
        AddArchivedAttribute(_resourceXml, "SpotColor/Details/Detail/GradationFiles/GradationFile", true, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource.Gradation);
        AddOriginalFilePathAttribute(_resourceXml, "SpotColor/Details/Detail/GradationFiles/GradationFile");
      }
      catch (Exception ex)
      {
        HandleSerializationMarkResourcesExcpetion(ex);
      }
    }

    /// <summary>
    /// For each container referenced by each detail and found in the pool, non-QUARORIO containers
    /// are exported through a CaliSets task. Every user-defined paper bound to the container is
    /// exported through a Media task. The progress handler is attached only for each nested
    /// serialization and detached right after.
    /// </summary>
    protected override void SerializeReference()
    {
      if (ExportReferences)
      {
        foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
        {
          foreach (Guid caliID in detail.CaliContainerIDs)
          {
            CaliContainer caliContainer = ExportImportSystem.WorkflowPools.CaliContainers.Get(caliID);
            if (caliContainer != null)
            {
              if (!caliContainer.IsQUARORIOCaliContainer)
              {
                var caliContainerExportImport = new QuarorioExportImportCaliSets(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                caliContainerExportImport.JobChanged += ExportImport_ReferenceChanged;
                caliContainerExportImport.CaliContainer = caliContainer;
                caliContainerExportImport.ExportReferences = true;
                caliContainerExportImport.SerializeObject(false);
                caliContainerExportImport.JobChanged -= ExportImport_ReferenceChanged;
              }
              for (int i = 0; i < caliContainer.Bindings.Length; i++)
              {
                // Papers are checked for every found container, including QUARORIO ones that were
                // not exported themselves.
                PaperTypeClass paper = ExportImportSystem.WorkflowPools.PaperPool.GetPaperType(caliContainer.Bindings[i].PaperType);
                if (paper.UserDefined)
                {
                  QuarorioExportImportMedia media = new QuarorioExportImportMedia(ExportImportSystem, ExportImportContainer, ExportImportTool, _removedEntitiesHandler);
                  media.JobChanged += ExportImport_ReferenceChanged;
                  media.Media = paper;
                  media.SerializeObject(false);
                  media.JobChanged -= ExportImport_ReferenceChanged;
                }
              }
            }
          }
        }
      }
    }

    protected override void SerializationGetXml()
    {
      try
      {
        // Names must be added before gradations, and both before SerializationMarkResources, which
        // selects the GradationFile nodes added here.
        _resourceXml.LoadXml(_currentSpotColor.GetXML(Guid.Empty));
        AddCaliContainerNameNodes(_resourceXml.SelectSingleNode("/SpotColor"), ExportImportSystem.WorkflowPools.CaliContainers);
        AddGradationFiles();
      }
      catch (Exception ex)
      {
        HandleSerializationGetXmlExcpetion(ex);
      }
    }

    #region Deserialize

    /// <summary>
    /// Check if the spotcolordetail has caliContainers and if them doesn't match with pool
    /// </summary>
    private bool CheckCaliContainersExistance(SpotColorDetail spotColorDetail)
    {
      if (spotColorDetail.CaliContainerIDs == null || spotColorDetail.CaliContainerIDs.Count == 0)
      {
        return false;
      }
      bool caliContainersExists = true;
      try
      {
        foreach (Guid caliId in spotColorDetail.CaliContainerIDs)
        {
          if (!_pendingImports.Contains(caliId) && !ExportImportSystem.WorkflowPools.CaliContainers.CaliContainerExist(caliId))
          {
            caliContainersExists = false;
            break;
          }
        }
      }
      catch
      {
        caliContainersExists = false;
      }

      return caliContainersExists;
    }

    /// <summary>
    /// A direct import removes containers unknown to the pool. A reference import removes those the
    /// removed-entities handler marks unsupported and throws if a detail is left with none. In both
    /// cases a removed default is moved to the first remaining ID; with none left it is not
    /// changed.
    /// </summary>
    private void CheckAndRemoveUnexistingCalis()
    {
      if (!ImportAsReference)
      {
        foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
        {
          List<Guid> unsupportedCalis = null;
          foreach (Guid guid in detail.CaliContainerIDs)
          {
            if (!ExportImportSystem.WorkflowPools.CaliContainers.CaliContainerExist(guid))
            {
              // IDs are collected first and removed afterwards, because removing from
              // CaliContainerIDs inside its own foreach would throw.
              if (unsupportedCalis == null)
              {
                unsupportedCalis = new List<Guid>();
              }
              unsupportedCalis.Add(guid);
            }
          }
          if (unsupportedCalis != null && unsupportedCalis.Count > 0)
          {
            foreach (Guid guid in unsupportedCalis)
            {
              detail.CaliContainerIDs.Remove(guid);
            }
            if (unsupportedCalis.Contains(detail.DefaultCaliContainerID) && detail.CaliContainerIDs.Count > 0)
            {
              detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
            }
          }
        }
      }
      else
      {
        foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
        {
          List<Guid> unsupportedCalis = null;
          foreach (Guid guid in detail.CaliContainerIDs)
          {
            if (_removedEntitiesHandler.CalibrationSetIsUnsupported(guid))
            {
              if (unsupportedCalis == null)
              {
                unsupportedCalis = new List<Guid>();
              }
              unsupportedCalis.Add(guid);
            }
          }
          if (unsupportedCalis != null && unsupportedCalis.Count > 0)
          {
            foreach (Guid guid in unsupportedCalis)
            {
              detail.CaliContainerIDs.Remove(guid);
            }
            if (unsupportedCalis.Contains(detail.DefaultCaliContainerID) && detail.CaliContainerIDs.Count > 0)
            {
              detail.DefaultCaliContainerID = detail.CaliContainerIDs[0];
            }
          }
          // Aborts the whole import, naming the spot color, when a reference-imported detail has
          // no supported container left.
          if (detail.CaliContainerIDs.Count == 0)
          {
            throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ActivationFailed
              , string.Format(QuarorioExportImportResource.SpotSetImport_ImportNotPossible_RestoreAndImportDialogWarningMessage, _currentSpotColor.Name));
          }
        }
      }
    }
    #endregion

    #region Legacy import
    /// <summary>
    /// Reads SpotColor.xml from the folder, removes its MetaData node and registers the remaining
    /// root XML under its ID as a main entity. It then checks every referenced container: an
    /// unknown one is allowed only if the pool holds some container for the detail's printer type
    /// and paper type, otherwise it throws. The entity has already been added to the container by
    /// the time it throws.
    /// </summary>
    protected override void AddLegacyEntityXmlInContainer(string directoryPath)
    {
      XmlDocument documentContent = new XmlDocument();

      documentContent.Load(System.IO.Path.Combine(directoryPath, "SpotColor.xml"));

      XmlNode newXmlNode, idNode;
      XmlNode metadataNode = documentContent.SelectSingleNode("SpotColor/MetaData");
      // A MetaData node must exist, because RemoveChild is called with whatever SelectSingleNode
      // returns.
      documentContent.DocumentElement.RemoveChild(metadataNode);

      idNode = documentContent.DocumentElement.SelectSingleNode("ID");
      newXmlNode = documentContent.DocumentElement;

      Guid id = new Guid(idNode.InnerText);
      ExportImportContainer.MainIDs.Add(id);
      ExportImportContainer.Add(newXmlNode.OuterXml, id);

      foreach (XmlNode detailElement in documentContent.SelectNodes("SpotColor/Details/Detail"))
      {
        XmlNodeList caliListDetail = detailElement.SelectNodes("CaliContainerIDs/CaliContainerID");
        if (caliListDetail.Count > 0)
        {
          foreach (XmlNode caliNode in caliListDetail)
          {
            Guid caliGuid = new Guid(caliNode.InnerText);
            if (ExportImportSystem.WorkflowPools.CaliContainers.Get(caliGuid) == null)
            {
              XmlNode paperTypeNode = detailElement.SelectSingleNode("PaperType");
              Guid paperGuid = new Guid(paperTypeNode.InnerText);

              XmlNode printerTypeNode = detailElement.SelectSingleNode("PrinterType");
              Guid printerGuid = new Guid(printerTypeNode.InnerText);

              if (ExportImportSystem.WorkflowPools.CaliContainers.GetCaliContainers(printerGuid, paperGuid, string.Empty, string.Empty).Count <= 0)
              {
                throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.FailedToValidateMissingUnknownCali,
                    string.Format(QuarorioExportImportResource.QuarorioExportImport_FailedToValidateMissingUnknownCali, QuarorioExportImportResource.SpotColor));
              }
            }
          }
        }
      }
    }
    #endregion

    #region Comparing functions
    /// <summary>
    /// Builds one compare result for the current spot color with a child result per detail and
    /// appends it to QuarorioImportCompareResults, the list that SaveEntityToColorProof and
    /// ActivateEntity later read.
    /// </summary>
    protected override void DeserializeCompareDataTypeInstance()
    {
      IQuarorioTypeComparer<SpotColor> comparer;
      IQuarorioTypeComparer<SpotColorDetail> comparerDetail;

      if (CP523Version)
      {
        comparer = ComparerFactory.Instance.CreateSpotColorVersion523Comparer();
        comparerDetail = ComparerFactory.Instance.CreateSpotColorDetailVersion523Comparer();
      }
      else
      {
        comparer = ComparerFactory.Instance.CreateSpotColorVersion522Comparer();
        comparerDetail = ComparerFactory.Instance.CreateSpotColorDetailVersion522Comparer();
      }

      IQuarorioImportCompareResult compareResult = new ComparerClasses.QuarorioImportCompareResult();
      compareResult.DataTypeID = _currentSpotColor.ID;
      compareResult.ImportDataType = ImportDataType.SpotColor;
      compareResult.ImportDataTypeName = _currentSpotColor.Name;
      compareResult.ImportPossible = true;
      bool importPossible = true;

      // For a direct import, if the spot color lists printer types and none is among the activated
      // ones, a single child result keyed by the first detail's ID is added with ImportPossible
      // false. The parent result keeps ImportPossible true, and no further comparison is made.
      if (!ImportAsReference)
      {
        var spotPrinterTypeIDs = _currentSpotColor.GetAllSupportedPrinterTypes();
        if (spotPrinterTypeIDs.Any())
        {
          var printerIDs = ExportImportSystem.WorkflowPools.PrinterPool.GetAllActivatedPrinterTypeIDs(PrinterTypeFilter.Activated);
          if (printerIDs == null || !printerIDs.Intersect(spotPrinterTypeIDs).Any())
          {
            importPossible = false;
            var printerResult = new ComparerClasses.QuarorioImportCompareResult();
            printerResult.ImportPossible = false;
            printerResult.DataTypeID = _currentSpotColor.GetFirstDetail().ID;
            printerResult.ImportDataType = ImportDataType.SpotColorDetail;
            printerResult.ImportDataTypeName = _currentSpotColor.Name;
            printerResult.ImportMessage = QuarorioExportImportResource.ImportMessage_ImportNotPossible_CompatiblePrinterDoesNotExistOnSystem;
            compareResult.AddDifferenceToList(printerResult);
          }
        }
      }

      if (importPossible)
      {
        SpotColor existingSpotcolor = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColor(_currentSpotColor.ID);
        if (existingSpotcolor != null)
        {
          //import will be possible when at least one details of the spotcolor is editable/deletable
          if (CheckIfExistingSpotColorIsReadOnly(existingSpotcolor))
          {
            // Although the parent is marked not possible, the details are still compared below.
            compareResult.ImportPossible = false;
            compareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
          }
          else
          {
            // Before comparing, the imported color takes the existing color's name when the lookup
            // by name returns a color whose name differs from the one matched by ID.
            SpotColor existingSpotcolorByName = ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColorByName(_currentSpotColor.Name);
            if (existingSpotcolorByName != null && existingSpotcolorByName.Name != existingSpotcolor.Name)
            {
              _currentSpotColor.Name = existingSpotcolor.Name;
            }

            // there is a difference between the spotset
            List<KeyValuePair<string, string>> differences = null;
            comparer.CompareTo(_currentSpotColor, existingSpotcolor, out differences);
            compareResult.DataTypeDifferences = differences;
            // only one SpotColor so check if it is equals
            if (compareResult.DataTypeDifferences.Count == 0)
            {
              compareResult.ImportMessage = CreateIdenticalItemMessage();
              compareResult.ImportPossible = false;
            }
            else
            {
              compareResult.OverwritePossible = true;
              compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
            }
          }

          foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
          {
            IQuarorioImportCompareResult detailCompareResult = new ComparerClasses.QuarorioImportCompareResult();
            detailCompareResult.DataTypeID = detail.ID;
            detailCompareResult.ImportDataType = ImportDataType.SpotColorDetail;
            detailCompareResult.ImportDataTypeName = detail.ParentSpotColor.Name;
            detailCompareResult.ImportDataTypeVersion = detail.Version;
            detailCompareResult.ImportPossible = true;

            // For an existing detail: a QUARORIO detail is never importable and can be activated
            // only when not Normal; an identical user detail is handled the same way; a differing
            // user detail is offered for overwrite. Details unknown on the system are plain
            // imports.
            SpotColorDetail existingDetail = existingSpotcolor.GetDetail(detail.ID);

            // check if the detail exists on the system also
            if (existingDetail != null)
            {
              // there is a difference between the spotset
              List<KeyValuePair<string, string>> detaildifferences = null;
              comparerDetail.CompareTo(detail, existingDetail, out detaildifferences);
              detailCompareResult.DataTypeDifferences = detaildifferences;

              // if the spotset detail is from QUARORIO
              if (existingDetail.IsQUARORIO)
              {
                if (existingDetail.ActivationStatus == ActivationStatus.Normal)
                {
                  detailCompareResult.ImportPossible = false;
                  detailCompareResult.ActivatePossible = false;
                  detailCompareResult.ImportMessage = CreateIdenticalReadOnlyItemMessage();
                }
                else
                {
                  detailCompareResult.ImportPossible = false;
                  detailCompareResult.ActivatePossible = true;
                  detailCompareResult.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                }
              }
              else
                // there are no difference so spotset detail is identical
                if (detailCompareResult.DataTypeDifferences != null
                      && detailCompareResult.DataTypeDifferences.Count == 0)
                {
                  if (existingDetail.ActivationStatus == ActivationStatus.Normal)
                  {
                    detailCompareResult.ImportPossible = false;
                    detailCompareResult.ActivatePossible = false;
                    detailCompareResult.ImportMessage = CreateIdenticalItemMessage();
                  }
                  else
                  {
                    detailCompareResult.ImportPossible = false;
                    detailCompareResult.ActivatePossible = true;
                    detailCompareResult.ImportMessage = CreateIdenticalDeactivatedItemMessage();
                  }
                }
                else // if there are differences and the spotset detail is from the customer
                  if (detailCompareResult.DataTypeDifferences != null
                      && detailCompareResult.DataTypeDifferences.Count > 0)
                  {
                    detailCompareResult.OverwritePossible = true;
                    detailCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
                  }
              // When the parent can be overwritten, every non-QUARORIO existing detail becomes
              // importable for overwrite, even an identical one. For example, a parent differing
              // only in one field with an identical user detail still gets ImportPossible true
              // here.
              if (!existingDetail.IsQUARORIO && compareResult.OverwritePossible)
              {
                //for user defined spotColorDetails :  OverwritePossible same value that OverwriteAllPossible
                detailCompareResult.ImportPossible = true;
                detailCompareResult.OverwritePossible = true;
                detailCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_OverwritePossible;
              }
            }
            else
            {
              // spotset detail does not exist on the system yet
              detailCompareResult.DataTypeDifferences = null;
              detailCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
            }

            // The calibration check overrides every earlier outcome: without existing or pending
            // containers the detail is forbidden, whatever the comparison said.
            if (!ImportAsReference && !CheckCaliContainersExistance(detail))
            {
              detailCompareResult.ImportPossible = false;
              detailCompareResult.ActivatePossible = false;
              detailCompareResult.ImportForbidden = true;
              detailCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible, QuarorioExportImportResource.CompareDataTypeInstance_NoRelatedCaliContainer);
            }

            compareResult.AddDifferenceToList(detailCompareResult);
          }
        }
        else
        {
          bool importedItemIsRenamed = false;
          string spotsetname = _currentSpotColor.Name;
          // The suffix is appended again until the name is free. For example, if both the name and
          // the name plus one suffix are taken, the suffix is added twice.
          while (ExportImportSystem.WorkflowPools.SpotColorPool.GetSpotColorByName(_currentSpotColor.Name) != null)
          {
            _currentSpotColor.Name += QuarorioExportImportResource.CompareDataTypeInstance_NameSuffix_Imported;
            importedItemIsRenamed = true;
          }

          if (importedItemIsRenamed)
          {
            compareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
            compareResult.Renamed = true;
          }
          else
          {
            compareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
          }

          // there is no current SpotColor so zero differences
          foreach (SpotColorDetail detail in _currentSpotColor.GetDetails())
          {
            IQuarorioImportCompareResult detailCompareResult = new ComparerClasses.QuarorioImportCompareResult();
            detailCompareResult.DataTypeID = detail.ID;
            detailCompareResult.ImportDataType = ImportDataType.SpotColorDetail;
            // Detail results keep the name the spot color had before any renaming.
            detailCompareResult.ImportDataTypeName = spotsetname;
            detailCompareResult.DataTypeDifferences = null;
            detailCompareResult.ImportPossible = true;
            if (importedItemIsRenamed)
            {
              detailCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible, QuarorioExportImportResource.CompareDataTypeInstance_ImportedItemIsRenamed);
              compareResult.Renamed = true;
            }
            else
            {
              detailCompareResult.ImportMessage = QuarorioExportImportResource.CompareDataTypeInstance_ImportPossible;
            }

            if (!ImportAsReference && !CheckCaliContainersExistance(detail))
            {
              // Unlike the existing-color branch, ActivatePossible is not cleared here.
              detailCompareResult.ImportPossible = false;
              detailCompareResult.ImportForbidden = true;
              detailCompareResult.ImportMessage = string.Format(QuarorioExportImportResource.CompareDataTypeInstance_MessageCombineFormatter, QuarorioExportImportResource.CompareDataTypeInstance_DirectImportNotPossible, QuarorioExportImportResource.CompareDataTypeInstance_NoRelatedCaliContainer);
            }

            compareResult.AddDifferenceToList(detailCompareResult);
          }
        }
      }

      QuarorioImportCompareResults.Add(compareResult);
    }

    /// <summary>
    /// If spotcolor has an non-editable (QUARORIO) detail then import is not possible
    /// </summary>
    private bool CheckIfExistingSpotColorIsReadOnly(SpotColor existingSpotColor)
    {
      bool importNotPossible = false;
      Guid[] nonDevelopmentPrinterGuids = ExportImportSystem.WorkflowPools.SpotColorPool.GetAllNonDevelopmentPrinterTypeIDs();

      // get all details of the Deviceconfiguration on the system which are visible
      SpotColorDetail[] detailOfExistingSpotColor = existingSpotColor.GetDetails(nonDevelopmentPrinterGuids);
      if (detailOfExistingSpotColor != null)
      {
        foreach (SpotColorDetail detail in detailOfExistingSpotColor)
        {
          // for one visible non editable QUARORIO detail import is not possible so break the foreach
          if (detail.IsQUARORIO)
          {
            importNotPossible = true;
            break;
          }
        }
      }
      else
      {
        //get all details of existing spotcolor
        detailOfExistingSpotColor = existingSpotColor.GetDetails();
        foreach (SpotColorDetail detail in detailOfExistingSpotColor)
        {
          // for one visible non editable QUARORIO detail import is not possible so break the foreach
          if (detail.IsQUARORIO)
          {
            importNotPossible = true;
            break;
          }
        }
      }
      return importNotPossible;
    }
    #endregion
  }
}
