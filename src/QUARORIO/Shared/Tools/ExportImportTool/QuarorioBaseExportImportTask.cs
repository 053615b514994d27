using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.Enums;
using QUARORIO.CPTypes.ExportImport;
using QUARORIO.CPTypes.Interfaces.ExportImport;
using QUARORIO.CPTypes.System;
using QUARORIO.ExportImport;
using QUARORIO.ExportImport.Interfaces;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.Shared.Tools.ExportImportTool
{
  /// <summary>
  /// Base of every export/import task. Export serializes the entity (and, through
  /// SerializeReference, the entities it refers to) into the container, copies the files that the
  /// XML marks as archived beside it and packs both into the export file. Import unpacks that
  /// file, reads the container, deserializes and compares the main entities; saving them is a
  /// second step (DeserializeSaveInColorProof), after the user has seen the compare results.
  /// The entity specific steps are the protected virtual methods that the tasks override.
  /// </summary>
  public abstract class QuarorioBaseExportImportTask : IExportImportTask
  {
    #region Constants

    /// <summary>Name of the container XML inside the export file.</summary>
    protected const string ContainerFileName = "ExportImportContainer.xml";
    private const string ArchivedFilesFolderName = "ArchivedFiles";
    private const string AttributeArchiveFile = "ArchiveFile";
    private const string AttributeIsFolder = "IsFolder";

    #endregion

    #region Fields

    protected XmlDocument _resourceXml = new XmlDocument();
    protected readonly IRemovedEntitiesHandler _removedEntitiesHandler;
    protected bool _aborted;
    protected int _currentEntityIndex;
    protected ExportImportCapabilities _impexCapabilities = new ExportImportCapabilities();
    /// <summary>Files made only for the export, deleted when the task has finished.</summary>
    protected List<string> _filesForDeleteAfterTaskFinished = new List<string>();
    /// <summary>Temporary folders of the task, deleted by CleanTempResources.</summary>
    protected List<string> _cleanupDirectoryList = new List<string>();

    private readonly QuarorioExportImportContainer _exportImportContainer;
    private readonly IExportImportEntityTool _exportImportTool;
    private readonly IExportImportSystem _exportImportSystem;
    private readonly List<QuarorioExportImportException> _collectedErrors = new List<QuarorioExportImportException>();
    private readonly List<string> _refreshList = new List<string>();
    private string _importDirectory;
    /// <summary>Restored files that could not go to their original path: restored path and original path.</summary>
    private readonly Dictionary<string, string> _filesNotAtOriginalPath = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    private int _numberOfEntitiesForExport = 1;

    #endregion

    #region Constructor

    protected QuarorioBaseExportImportTask(QuarorioExportImportContainer exportImportContainer, IExportImportEntityTool exportImportEntityTool, IExportImportSystem exportImportSystem, IRemovedEntitiesHandler removedEntitiesHandler)
    {
      _exportImportContainer = exportImportContainer ?? new QuarorioExportImportContainer();
      _exportImportTool = exportImportEntityTool;
      _exportImportSystem = exportImportSystem;
      _removedEntitiesHandler = removedEntitiesHandler;
      Password = string.Empty;
      QuarorioImportCompareResults = new List<IQuarorioImportCompareResult>();
      RelatedExportImportTasks = new Dictionary<Guid, List<IExportImportTask>>();
      ActionType = QuarorioExportImportConstantsEnums.QuarorioActionType.Export;
    }

    #endregion

    #region Properties

    protected QuarorioExportImportContainer ExportImportContainer
    {
      get { return _exportImportContainer; }
    }

    protected IExportImportEntityTool ExportImportTool
    {
      get { return _exportImportTool; }
    }

    protected IExportImportSystem ExportImportSystem
    {
      get { return _exportImportSystem; }
    }

    protected IWorkflowPools SystemPools
    {
      get { return ((IWorkflowSystem)_exportImportSystem).WorkflowPools; }
    }

    /// <summary>Errors found by the import checks; the import goes on only while it is empty.</summary>
    protected List<QuarorioExportImportException> CollectedErrors
    {
      get { return _collectedErrors; }
    }

    /// <summary>Name of the entity kind, used in the messages of the task.</summary>
    protected virtual string ResourceTypeName
    {
      get { return GetType().Name.Replace("QuarorioExportImport", string.Empty); }
    }

    public bool ExportReferences { get; set; }

    /// <summary>Set where the entity is imported as one that another imported entity uses.</summary>
    public bool ContextUsedObject { get; set; }

    public List<string> RefreshList
    {
      get { return _refreshList; }
    }

    public DoRepairMissingFile CallDoRepairMissingFile { get; set; }

    public bool Aborted
    {
      get { return _aborted; }
      set { _aborted = value; }
    }

    public string OutputFolder { get; set; }

    public FileInfo FileName { get; set; }

    public bool CopyToFTP { get; set; }

    public bool DeleteFileAfterFtpUpload { get; set; }

    public bool UsePasswordProtection { get; set; }

    public string Password { get; set; }

    public bool LegacyVersion { get; protected set; }

    public bool CP523Version { get; set; }

    public Thread ExecutingTread { get; set; }

    public QuarorioExportImportConstantsEnums.QuarorioActionType ActionType { get; set; }

    public int NumberOfEntitiesForExport
    {
      get { return _numberOfEntitiesForExport; }
      set { _numberOfEntitiesForExport = value; }
    }

    public Version CP05Version { get; set; }

    public List<IQuarorioImportCompareResult> QuarorioImportCompareResults { get; set; }

    public XmlDocument ResourceXml
    {
      get { return _resourceXml; }
    }

    public bool IsDeserializationFinished { get; set; }

    public bool ImportAsReference { get; set; }

    public Guid RemoteSiteID { get; set; }

    public string RemoteSiteName { get; set; }

    public Dictionary<Guid, List<IExportImportTask>> RelatedExportImportTasks { get; set; }

    #endregion

    #region Events

    public event EventHandler<QuarorioExportImportErrorOcuredEventArgs> ErrorOcured;
    public event EventHandler<QuarorioExportImportJobChangedEventArgs> JobChanged;
    public event EventHandler<QuarorioExportImportJobChangedEventArgs> JobProgressMessage;
    public event EventHandler<QuarorioExportImportProgressChangedEventArgs> ProgressChanged;
    public event EventHandler<QuarorioExportImportJobFinishedEventArgs> JobFinished;
    public event EventHandler<QuarorioExportImportJobImportFinalizedEventArgs> ImportFinalized;
    public event EventHandler<EventArgs> DecisionRequired;
    public event EventHandler<QuarorioFolderPathsFixNeddedEventArgs> FolderPathsFixNedded;
    public event EventHandler<QuarorioExportImportInterruptedEventArgs> ExportImportInterrupted;

    #endregion

    #region Entity specific steps

    /// <summary>Prepares the entity before its XML is taken.</summary>
    protected virtual void SerializationPrepareEntity()
    {
    }

    /// <summary>Selects the entity with index _currentEntityIndex, for tasks that export several.</summary>
    protected virtual void SerializationSetCurrentEntity()
    {
    }

    /// <summary>Fills _resourceXml with the XML of the current entity.</summary>
    protected abstract void SerializationGetXml();

    /// <summary>Marks the file references of _resourceXml that go into the export file.</summary>
    protected virtual void SerializationMarkResources()
    {
    }

    /// <summary>Serializes the entities that the current one refers to.</summary>
    protected virtual void SerializeReference()
    {
    }

    protected abstract Guid SerializationDeserializationGetID();

    /// <summary>Creates the entity from _resourceXml.</summary>
    protected abstract void DeserializationCreateObject();

    /// <summary>Deserializes the entities that the current one refers to.</summary>
    protected virtual void DeserializeReference()
    {
    }

    /// <summary>Compares the entity with the one of the system and adds the compare result.</summary>
    protected virtual void DeserializeCompareDataTypeInstance()
    {
    }

    /// <summary>Keeps the deserialized entity, for tasks that import several.</summary>
    protected virtual void DeserializationAddCurrentInListOfImported()
    {
    }

    protected virtual void SaveEntityToColorProof()
    {
    }

    protected virtual void ActivateEntity()
    {
    }

    /// <summary>Reads an export of an older version (no container) from the given folder into the container.</summary>
    protected virtual void AddLegacyEntityXmlInContainer(string directoryPath)
    {
    }

    /// <summary>Deletes what an interrupted import has already created.</summary>
    protected virtual void OnCancelDeleteResources()
    {
    }

    #endregion

    #region Export

    public virtual bool Export()
    {
      string workDirectory = null;
      try
      {
        if (FileName == null)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportFailedToWriteFile,
            string.Format(QuarorioExportImportResource.QuarorioExportImport_FileNotFound, OutputFolder));
        }

        ActionType = QuarorioExportImportConstantsEnums.QuarorioActionType.Export;
        ExportImportContainer.Clear();
        ExportImportContainer.MainIDs.Clear();

        int count = Math.Max(1, NumberOfEntitiesForExport);
        for (_currentEntityIndex = 0; _currentEntityIndex < count && !_aborted; _currentEntityIndex++)
        {
          SerializeObject(true);
          OnProgressChanged(0, 80, (_currentEntityIndex + 1) * 100.0 / count);
        }

        if (_aborted)
        {
          OnExportImportInterrupted(false, string.Empty);
          OnJobFinished(new QuarorioExportImportJobFinishedEventArgs(string.Empty, QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError) { WasCanceled = true });
          return false;
        }

        workDirectory = CreateTempDirectory();
        XmlDocument containerXml = ExportImportContainer.GetXml();
        ArchiveMarkedFiles(containerXml, workDirectory);
        containerXml.Save(Path.Combine(workDirectory, ContainerFileName));
        OnProgressChanged(90);

        try
        {
          ExportImportTool.Pack(workDirectory, FileName.FullName, UsePasswordProtection ? Password : null);
        }
        catch (Exception ex)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportFailedToCompressFile, ex.Message);
        }

        OnProgressChanged(100);
        OnJobFinished(new QuarorioExportImportJobFinishedEventArgs(string.Empty, QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError));
        return true;
      }
      catch (QuarorioExportImportException ex)
      {
        OnErrorOcured(ex.ErrorType, ex.ImportExportErrorMessage);
        OnJobFinished(new QuarorioExportImportJobFinishedEventArgs(ex.ImportExportErrorMessage, ex.ErrorType));
        return false;
      }
      catch (Exception ex)
      {
        OnErrorOcured(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException, ex.Message);
        OnJobFinished(new QuarorioExportImportJobFinishedEventArgs(ex.Message, QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException));
        return false;
      }
      finally
      {
        DeleteDirectory(workDirectory);
        foreach (string file in _filesForDeleteAfterTaskFinished)
        {
          DeleteFile(file);
        }
        _filesForDeleteAfterTaskFinished.Clear();
      }
    }

    /// <summary>
    /// Serializes the current entity into the container; a main object is one the user chose,
    /// the others are there as references. An entity already in the container is not added twice.
    /// </summary>
    public void SerializeObject(bool mainObject)
    {
      XmlDocument xml = GetSerializeObject(mainObject);
      Guid id = SerializationDeserializationGetID();

      if (!ExportImportContainer.ContainsItemWithID(id))
      {
        ExportImportContainer.Add(xml.OuterXml, id);
      }

      if (mainObject && !ExportImportContainer.MainIDs.Contains(id))
      {
        ExportImportContainer.MainIDs.Add(id);
      }
    }

    public XmlDocument GetSerializeObject(bool mainObject)
    {
      _resourceXml = new XmlDocument();

      SerializationSetCurrentEntity();
      SerializationPrepareEntity();
      SerializationGetXml();
      SerializationMarkResources();
      // Each task decides itself (ExportReferences) which of its references it exports.
      SerializeReference();

      OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectFilesArchived, ResourceTypeName), QuarorioExportImportMessageType.Regular);
      return _resourceXml;
    }

    #endregion

    #region Import

    public bool Import()
    {
      QuarorioExportImportJobFinishedEventArgs eventArgs;
      return Import(out eventArgs);
    }

    public virtual bool Import(out QuarorioExportImportJobFinishedEventArgs eventArgs)
    {
      try
      {
        if (ActionType == QuarorioExportImportConstantsEnums.QuarorioActionType.Export)
        {
          ActionType = QuarorioExportImportConstantsEnums.QuarorioActionType.ManualImport;
        }

        if (FileName == null || !FileName.Exists)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.FileNotFound,
            string.Format(QuarorioExportImportResource.QuarorioExportImport_FileNotFound, FileName != null ? FileName.FullName : string.Empty));
        }

        string directory = CreateTempDirectory();
        try
        {
          ExportImportTool.Unpack(FileName.FullName, directory, UsePasswordProtection ? Password : null);
        }
        catch (Exception ex)
        {
          throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ImportFailedToExtractFile, ex.Message);
        }

        ContinueWithImport(directory);

        eventArgs = new QuarorioExportImportJobFinishedEventArgs(string.Empty, QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError);
        eventArgs.WasCanceled = _aborted;
      }
      catch (QuarorioExportImportException ex)
      {
        OnErrorOcured(ex.ErrorType, ex.ImportExportErrorMessage);
        eventArgs = new QuarorioExportImportJobFinishedEventArgs(ex.ImportExportErrorMessage, ex.ErrorType);
      }
      catch (QuarorioExportImportToolException ex)
      {
        // Stopped from inside the import (the user cancelled it when a file was missing).
        OnCancelDeleteResources();
        eventArgs = new QuarorioExportImportJobFinishedEventArgs(ex.Message, QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError);
        eventArgs.WasCanceled = ex.ErrorType == Constants.QuarorioExportImportToolError.ImportCanceled;
        OnExportImportInterrupted(false, ex.Message);
      }
      catch (Exception ex)
      {
        OnErrorOcured(QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException, ex.Message);
        eventArgs = new QuarorioExportImportJobFinishedEventArgs(ex.Message, QuarorioExportImportConstantsEnums.QuarorioExportImportError.GeneralException);
      }

      OnJobFinished(eventArgs);
      return eventArgs.ErrorType == QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError && !eventArgs.WasCanceled;
    }

    /// <summary>
    /// Reads the unpacked export in outputFolder and deserializes its main entities; an export
    /// without container XML is an export of an older version.
    /// </summary>
    public void ContinueWithImport(string outputFolder)
    {
      _importDirectory = outputFolder;
      if (!_cleanupDirectoryList.Contains(outputFolder))
      {
        _cleanupDirectoryList.Add(outputFolder);
      }

      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_ReadingXml, QuarorioExportImportMessageType.Regular);

      ExportImportContainer.Clear();
      ExportImportContainer.MainIDs.Clear();

      string containerFile = Path.Combine(outputFolder, ContainerFileName);
      if (File.Exists(containerFile))
      {
        ExportImportContainer.AddEntityXmlInContainer(containerFile);
      }
      else
      {
        LegacyVersion = true;
        AddLegacyEntityXmlInContainer(outputFolder);
      }

      OnJobChanged(QuarorioExportImportResource.QuarorioExportImportProgressBar_XMLLoaded, QuarorioExportImportMessageType.Regular);

      int count = ExportImportContainer.MainIDs.Count;
      for (int i = 0; i < count && !_aborted; i++)
      {
        DeserializeObject(ExportImportContainer.MainIDs[i]);
        OnProgressChanged(0, 100, (i + 1) * 100.0 / count);
      }

      IsDeserializationFinished = true;
    }

    /// <summary>Deserializes the container item with the given id and compares it with the system.</summary>
    public bool DeserializeObject(Guid id)
    {
      QuarorioExportImportContainerItem item = ExportImportContainer[id];
      if (item == null)
      {
        return false;
      }

      _resourceXml = new XmlDocument();
      _resourceXml.LoadXml(item.Value);

      DeserializationCreateObject();
      DeserializeReference();
      DeserializeCompareDataTypeInstance();
      DeserializationAddCurrentInListOfImported();

      item.Imported = true;
      OnJobChanged(string.Format(QuarorioExportImportResource.QuarorioExportImportProgressBar_ObjectDeserialized, ResourceTypeName), QuarorioExportImportMessageType.Regular);
      return true;
    }

    /// <summary>
    /// Activates the items of the system that the deserialized entities name, then saves the
    /// entities (the save leaves out the maker's items that the activation reads).
    /// </summary>
    public void DeserializeSaveInColorProof(bool showProgress = false)
    {
      QuarorioExportImportConstantsEnums.QuarorioExportImportError error = QuarorioExportImportConstantsEnums.QuarorioExportImportError.NoError;
      try
      {
        ActivateEntity();
        if (showProgress)
        {
          OnProgressChanged(50);
        }

        SaveEntityToColorProof();
        if (showProgress)
        {
          OnProgressChanged(100);
        }
      }
      catch (QuarorioExportImportException ex)
      {
        error = ex.ErrorType;
        OnErrorOcured(ex.ErrorType, ex.ImportExportErrorMessage);
      }

      EventHandler<QuarorioExportImportJobImportFinalizedEventArgs> handler = ImportFinalized;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportJobImportFinalizedEventArgs(error, ActionType));
      }
    }

    public void Abort()
    {
      _aborted = true;
      OnCancelDeleteResources();
      OnExportImportInterrupted(false, string.Empty);
    }

    /// <summary>Deletes the temporary folders and files of the task.</summary>
    public virtual bool CleanTempResources()
    {
      bool result = true;
      foreach (string directory in _cleanupDirectoryList)
      {
        result &= DeleteDirectory(directory);
      }
      _cleanupDirectoryList.Clear();

      foreach (string file in _filesForDeleteAfterTaskFinished)
      {
        result &= DeleteFile(file);
      }
      _filesForDeleteAfterTaskFinished.Clear();
      return result;
    }

    #endregion

    #region Compare messages

    public string CreateIdenticalItemMessage()
    {
      return string.Format(QuarorioExportImportResource.CompareDataTypeInstance_IdenticalItem, ResourceTypeName);
    }

    protected string CreateIdenticalReadOnlyItemMessage()
    {
      return string.Format(QuarorioExportImportResource.CompareDataTypeInstance_IdenticalReadOnlyItem, ResourceTypeName);
    }

    protected string CreateIdenticalDeactivatedItemMessage()
    {
      return string.Format(QuarorioExportImportResource.CompareDataTypeInstance_IdenticalDeactivatedItem, ResourceTypeName);
    }

    #endregion

    #region Installed printers

    /// <summary>True where a binding of the calibration set is for the type of an installed printer.</summary>
    protected bool IsCalibrationCompatibleWithInstalledPrinters(Guid caliContainerId)
    {
      QUARORIO.CP.CaliContainers.CaliContainer caliContainer = SystemPools.CaliContainers.Get(caliContainerId);
      if (caliContainer == null)
      {
        return false;
      }

      List<Guid> installedPrinterTypes = GetInstalledPrinterTypeIds();
      return caliContainer.Bindings.Any(binding => installedPrinterTypes.Contains(binding.PrinterType));
    }

    /// <summary>True where an installed printer can use the paper type.</summary>
    protected bool IsPaperCompatibleWithInstalledPrinters(Guid paperTypeId)
    {
      return SystemPools.PrinterPool.GetAllPapersInInstalledPrinters().Contains(paperTypeId)
        || SystemPools.PrinterPool.GetPrintersForPaperType(paperTypeId).Length > 0;
    }

    /// <summary>True where one of the calibration sets of the detail suits an installed printer.</summary>
    protected bool IsSpotColorDetailCompatibleWithInstalledPrinter(QUARORIO.CP.SpotColors.SpotColorDetail detail)
    {
      return detail.CaliContainerIDs.Any(IsCalibrationCompatibleWithInstalledPrinters);
    }

    /// <summary>True where one of the calibration sets of the detail suits an installed printer.</summary>
    protected bool IsStdDetailCompatibleWithInstalledPrinters(QUARORIO.CP.Standard.StandardDetail detail)
    {
      return detail.CaliContainerIDs.Any(IsCalibrationCompatibleWithInstalledPrinters);
    }

    /// <summary>An OpenColor detail (one with an MXN profile) needs the OpenColor standard licence.</summary>
    protected bool HasOpenColorLicence(QUARORIO.CP.Standard.StandardDetail detail)
    {
      if (string.IsNullOrEmpty(detail.MXN))
      {
        return true;
      }
      return ((IWorkflowSystem)ExportImportSystem).ProductInfo.IsLicenseAvailable(QUARORIO.CPTypes.ProductInfo.Licenses.OpenColorStandard);
    }

    private List<Guid> GetInstalledPrinterTypeIds()
    {
      return SystemPools.PrinterPool.GetAllInstalledPrinters().Select(printer => printer.PrinterTypeID).Distinct().ToList();
    }

    #endregion

    #region Archived files

    /// <summary>
    /// Puts a copy of each restored file that could not go back to the path it had on the
    /// exporting system at that path, where it is free now; the entity keeps the restored path.
    /// </summary>
    public void MoveReferencedFilesToOriginalPath()
    {
      foreach (KeyValuePair<string, string> file in _filesNotAtOriginalPath)
      {
        try
        {
          if (File.Exists(file.Key) && !File.Exists(file.Value))
          {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Value));
            File.Copy(file.Key, file.Value);
          }
        }
        catch (Exception ex)
        {
          global::BasicTools.Logging.Logging.LogException(ex);
        }
      }
      _filesNotAtOriginalPath.Clear();
    }

    /// <summary>
    /// Marks the nodes that xpath selects in xml as (not) to be archived in the export file; the
    /// path of an archived node is made absolute, so the file can be found when packing.
    /// </summary>
    protected void AddArchivedAttribute(XmlDocument xml, string xpath, bool isArchive)
    {
      XmlNodeList nodes = xml.SelectNodes(xpath);
      if (nodes == null)
      {
        return;
      }

      foreach (XmlNode node in nodes)
      {
        QUARORIO.ExportImport.CommonHelpers.CommonHelpers.AddArchivedAttribute(xml, node, isArchive, ((IWorkflowSystem)ExportImportSystem).PathTranslator);
      }
    }

    /// <summary>Same as above, and records the kind of file in the FileType attribute.</summary>
    protected void AddArchivedAttribute(XmlDocument xml, string xpath, bool isArchive, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource fileResource)
    {
      AddArchivedAttribute(xml, xpath, isArchive);

      XmlNodeList nodes = xml.SelectNodes(xpath);
      if (nodes == null)
      {
        return;
      }

      foreach (XmlNode node in nodes)
      {
        SetAttribute(xml, node, QuarorioExportImportConstants.AttributeFileType, fileResource.ToString());
      }
    }

    /// <summary>Same as above for one node.</summary>
    protected void AddArchivedAttribute(XmlDocument xml, XmlNode node, bool isArchive, QuarorioExportImportConstantsEnums.QuarorioExportImportFileResource fileResource)
    {
      if (node == null)
      {
        return;
      }

      QUARORIO.ExportImport.CommonHelpers.CommonHelpers.AddArchivedAttribute(xml, node, isArchive, ((IWorkflowSystem)ExportImportSystem).PathTranslator);
      SetAttribute(xml, node, QuarorioExportImportConstants.AttributeFileType, fileResource.ToString());
    }

    /// <summary>
    /// Records the path of each node that xpath selects, relative to the system folders where it
    /// lies in one, so the import can put the file back at its place on the target system.
    /// </summary>
    protected void AddOriginalFilePathAttribute(XmlDocument xml, string xpath)
    {
      XmlNodeList nodes = xml.SelectNodes(xpath);
      if (nodes == null)
      {
        return;
      }

      IPathTranslate pathTranslator = ((IWorkflowSystem)ExportImportSystem).PathTranslator;
      foreach (XmlNode node in nodes)
      {
        if (string.IsNullOrEmpty(node.InnerText))
        {
          continue;
        }

        string path = node.InnerText;
        string relativePath = string.Empty;
        PathType pathType = PathType.Absolute;
        if (pathTranslator != null && pathTranslator.TranslateToRelativePath(path, ref relativePath, ref pathType) && !string.IsNullOrEmpty(relativePath))
        {
          path = relativePath;
        }

        SetAttribute(xml, node, QUARORIO.ExportImport.CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString(), path);
      }
    }

    /// <summary>Creates the folder where it does not exist yet.</summary>
    protected void SafeCreateDirectory(string path)
    {
      try
      {
        if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
        {
          Directory.CreateDirectory(path);
        }
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
      }
    }

    /// <summary>
    /// Puts the files archived in the export file back on the system and writes their new paths
    /// into the XML: where the original path lies in a system folder the file goes back there,
    /// else into the folder of imported files. False where an archived file could not be put
    /// back; newXml is then still the XML with the paths that could.
    /// </summary>
    protected bool RestoreArchivedFiles(string xml, out string newXml)
    {
      newXml = xml;
      if (string.IsNullOrEmpty(xml))
      {
        return false;
      }

      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xml);

      bool result = true;
      foreach (XmlNode node in doc.SelectNodes("//*[@" + QuarorioExportImportConstants.AttributeArchived + "]").Cast<XmlNode>().ToList())
      {
        if (!IsTrue(node.Attributes[QuarorioExportImportConstants.AttributeArchived].Value) || string.IsNullOrEmpty(node.InnerText))
        {
          continue;
        }

        string restoredPath = RestoreArchivedFile(node);
        if (restoredPath == null)
        {
          result = false;
          continue;
        }
        node.InnerText = restoredPath;
      }

      newXml = doc.DocumentElement.OuterXml;
      return result;
    }

    /// <summary>Gives the XML without the attributes that export and import add to it.</summary>
    protected void ClearArchivedAndRelatedAttributes(string xml, out string newXml)
    {
      XmlDocument doc = new XmlDocument();
      doc.LoadXml(xml);

      string[] attributes =
      {
        QuarorioExportImportConstants.AttributeArchived,
        QuarorioExportImportConstants.AttributeFileType,
        QUARORIO.ExportImport.CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString(),
        AttributeArchiveFile,
        AttributeIsFolder
      };

      foreach (XmlElement element in doc.SelectNodes("//*").Cast<XmlElement>())
      {
        foreach (string attribute in attributes)
        {
          element.RemoveAttribute(attribute);
        }
      }

      newXml = doc.DocumentElement.OuterXml;
    }

    private string RestoreArchivedFile(XmlNode node)
    {
      XmlAttribute archiveFile = node.Attributes[AttributeArchiveFile];
      string source = archiveFile != null && _importDirectory != null ? Path.Combine(_importDirectory, archiveFile.Value) : null;

      if (source == null || !File.Exists(source))
      {
        if (File.Exists(node.InnerText))
        {
          return node.InnerText;
        }

        string repaired = CallDoRepairMissingFile != null ? CallDoRepairMissingFile(node.InnerText) : null;
        return !string.IsNullOrEmpty(repaired) && File.Exists(repaired) ? repaired : null;
      }

      string target = GetRestoreTarget(node);
      try
      {
        Directory.CreateDirectory(Path.GetDirectoryName(target));
        if (File.Exists(target) && !FilesAreEqual(source, target))
        {
          target = GetUniqueFileName(Path.Combine(GetImportedFilesFolder(), Path.GetFileName(target)));
        }
        if (!File.Exists(target))
        {
          File.Copy(source, target);
        }
        if (!string.Equals(target, node.InnerText, StringComparison.OrdinalIgnoreCase) && Path.IsPathRooted(node.InnerText))
        {
          _filesNotAtOriginalPath[target] = node.InnerText;
        }
        return target;
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
        return null;
      }
    }

    private string GetRestoreTarget(XmlNode node)
    {
      XmlAttribute original = node.Attributes[QUARORIO.ExportImport.CommonDefinitions.XmlNodes.NodeAttributes.OriginalFilePath.ToString()];
      IPathTranslate pathTranslator = ((IWorkflowSystem)ExportImportSystem).PathTranslator;

      if (original != null && pathTranslator != null && !string.IsNullOrEmpty(original.Value))
      {
        string absolutePath = string.Empty;
        PathType pathType = PathType.Absolute;
        if (pathTranslator.TranslateToAbsolutePath(original.Value, ref absolutePath, ref pathType) && pathType != PathType.Absolute && !string.IsNullOrEmpty(absolutePath))
        {
          return absolutePath;
        }
      }

      return Path.Combine(GetImportedFilesFolder(), GetFileName(node.InnerText));
    }

    /// <summary>
    /// The files of one import keep a folder of their own, laid out as in the export (an importer
    /// that moves a file out removes the folder it leaves empty together with its parent).
    /// </summary>
    private string GetImportedFilesFolder()
    {
      IPathTranslate pathTranslator = ((IWorkflowSystem)ExportImportSystem).PathTranslator;
      string root = pathTranslator != null && !string.IsNullOrEmpty(pathTranslator.SystemPath) ? pathTranslator.SystemPath : Path.GetTempPath();
      return Path.Combine(root, QuarorioExportImportConstants.DefaultImportedFilesFolderName, Path.GetFileName(_importDirectory), ArchivedFilesFolderName);
    }

    /// <summary>
    /// Copies each existing file of a node marked as archived into the work folder and notes its
    /// place there in the node, so the import finds it.
    /// </summary>
    private void ArchiveMarkedFiles(XmlDocument containerXml, string workDirectory)
    {
      string filesDirectory = Path.Combine(workDirectory, ArchivedFilesFolderName);
      Dictionary<string, string> archived = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      foreach (XmlNode node in containerXml.SelectNodes("//*[@" + QuarorioExportImportConstants.AttributeArchived + "]"))
      {
        if (!IsTrue(node.Attributes[QuarorioExportImportConstants.AttributeArchived].Value) || !File.Exists(node.InnerText))
        {
          continue;
        }

        string archiveName;
        if (!archived.TryGetValue(node.InnerText, out archiveName))
        {
          Directory.CreateDirectory(filesDirectory);
          archiveName = Path.Combine(ArchivedFilesFolderName, Guid.NewGuid().ToString("N") + Path.GetExtension(node.InnerText));
          File.Copy(node.InnerText, Path.Combine(workDirectory, archiveName));
          archived.Add(node.InnerText, archiveName);
        }

        SetAttribute(containerXml, node, AttributeArchiveFile, archiveName);
      }
    }

    #endregion

    #region Events raising

    protected void OnJobChanged(string message)
    {
      OnJobChanged(message, QuarorioExportImportMessageType.Regular);
    }

    protected void OnJobChanged(string message, QuarorioExportImportMessageType messageType)
    {
      EventHandler<QuarorioExportImportJobChangedEventArgs> handler = JobChanged;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportJobChangedEventArgs(message, this, -1, messageType));
      }
    }

    protected void OnJobChanged(string message, int progress)
    {
      EventHandler<QuarorioExportImportJobChangedEventArgs> handler = JobChanged;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportJobChangedEventArgs(message, this, progress));
      }
    }

    protected void OnJobProgressMessage(string message)
    {
      OnJobProgressMessage(message, QuarorioExportImportMessageType.Regular);
    }

    protected void OnJobProgressMessage(string message, QuarorioExportImportMessageType messageType)
    {
      EventHandler<QuarorioExportImportJobChangedEventArgs> handler = JobProgressMessage;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportJobChangedEventArgs(message, this, -1, messageType));
      }
    }

    protected void OnProgressChanged(int progress)
    {
      EventHandler<QuarorioExportImportProgressChangedEventArgs> handler = ProgressChanged;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportProgressChangedEventArgs(progress));
      }
    }

    /// <summary>Reports percent of the part of the task that runs from start to end (both in percent).</summary>
    protected void OnProgressChanged(double start, double end, double percent)
    {
      OnProgressChanged((int)Math.Round(start + (end - start) * percent / 100.0));
    }

    protected void OnErrorOcured(QuarorioExportImportConstantsEnums.QuarorioExportImportError errorType, string message)
    {
      EventHandler<QuarorioExportImportErrorOcuredEventArgs> handler = ErrorOcured;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportErrorOcuredEventArgs(message, errorType));
      }
    }

    protected void OnJobFinished(QuarorioExportImportJobFinishedEventArgs eventArgs)
    {
      EventHandler<QuarorioExportImportJobFinishedEventArgs> handler = JobFinished;
      if (handler != null)
      {
        handler(this, eventArgs);
      }
    }

    protected void OnExportImportInterrupted(bool inError, string message)
    {
      EventHandler<QuarorioExportImportInterruptedEventArgs> handler = ExportImportInterrupted;
      if (handler != null)
      {
        handler(this, new QuarorioExportImportInterruptedEventArgs(inError, message));
      }
    }

    /// <summary>Hands the events of a task of a referenced entity on as events of this task.</summary>
    protected void ExportImport_ReferenceChanged(object sender, QuarorioExportImportJobChangedEventArgs e)
    {
      EventHandler<QuarorioExportImportJobChangedEventArgs> handler = JobChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Error handling

    protected void HandleSerializationGetXmlExcpetion(Exception exception)
    {
      global::BasicTools.Logging.Logging.LogException(exception);
      if (exception is QuarorioExportImportException)
      {
        throw exception;
      }
      throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.XmlNotValid,
        string.Format(QuarorioExportImportResource.QuarorioExportImport_FailedToGetXml, ResourceTypeName, exception.Message));
    }

    protected void HandleSerializationMarkResourcesExcpetion(Exception exception)
    {
      global::BasicTools.Logging.Logging.LogException(exception);
      if (exception is QuarorioExportImportException)
      {
        throw exception;
      }
      throw new QuarorioExportImportException(QuarorioExportImportConstantsEnums.QuarorioExportImportError.ExportFailedToAddArchivedAttribute, exception.Message);
    }

    #endregion

    #region Helpers

    private string CreateTempDirectory()
    {
      string directory = Path.Combine(Path.GetTempPath(), "QUARORIO_ExportImport", Guid.NewGuid().ToString("N").Substring(0, QuarorioExportImportConstants.ImportDirectoryNameLength));
      Directory.CreateDirectory(directory);
      return directory;
    }

    private static void SetAttribute(XmlDocument xml, XmlNode node, string name, string value)
    {
      XmlAttribute attribute = node.Attributes[name];
      if (attribute == null)
      {
        attribute = (node.OwnerDocument ?? xml).CreateAttribute(name);
        node.Attributes.Append(attribute);
      }
      attribute.Value = value;
    }

    private static bool IsTrue(string value)
    {
      bool result;
      return bool.TryParse(value, out result) && result;
    }

    private static string GetFileName(string path)
    {
      int index = Math.Max(path.LastIndexOf('\\'), path.LastIndexOf('/'));
      return index >= 0 ? path.Substring(index + 1) : path;
    }

    private static string GetUniqueFileName(string path)
    {
      string directory = Path.GetDirectoryName(path);
      string name = Path.GetFileNameWithoutExtension(path);
      string extension = Path.GetExtension(path);
      for (int i = 1; File.Exists(path); i++)
      {
        path = Path.Combine(directory, string.Format("{0}_{1}{2}", name, i, extension));
      }
      return path;
    }

    private static bool FilesAreEqual(string first, string second)
    {
      FileInfo a = new FileInfo(first);
      FileInfo b = new FileInfo(second);
      return a.Length == b.Length && File.ReadAllBytes(first).SequenceEqual(File.ReadAllBytes(second));
    }

    private static bool DeleteDirectory(string directory)
    {
      try
      {
        if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
        {
          Directory.Delete(directory, true);
        }
        return true;
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
        return false;
      }
    }

    private static bool DeleteFile(string file)
    {
      try
      {
        if (!string.IsNullOrEmpty(file) && File.Exists(file))
        {
          File.Delete(file);
        }
        return true;
      }
      catch (Exception ex)
      {
        global::BasicTools.Logging.Logging.LogException(ex);
        return false;
      }
    }

    #endregion
  }
}
