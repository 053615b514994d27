/*
 * Deletes log files and packs them into error-report zip archives. Logs are taken from the main
 * directory plus those additional directories that exist. DoErrorReportPacking selects all logs,
 * the newest N, or those written in the last few hours. It then writes three generated XML files
 * into the main directory (about check, workflow protocols and a list of packed files) and zips
 * each file, optionally sending files with a given name prefix to a separate archive. The finally
 * block deletes the generated files even when packing throws.
 * FileInfoLastWriteTimeComparerNewerFirst orders files for the count and hours selections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BasicTools.Logging;
using QUARORIO.CPTypes.ErrorReporting;
using QUARORIO.CPTypes.Interfaces.Controller.LogsProcessing;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using QUARORIO.Shared.Tools.ExportImportTool;
using QUARORIO.Types;

namespace CPTools.Controller.LogsProcessing
{
  public class LogsProcessingController : ILogsProcessingController
  {
    #region Members

    private readonly IDbGUI _dbGui;
    private readonly IWorkflowPool _workflowPool;
    private readonly IHotfolderPool _hotfolderPool;
    private readonly IQuarorioAssemblyAbout _quarorioAssemblyAbout;

    private readonly string _mainLogDirectoryPath;
    private readonly string[] _additionalLogDirectoriesPaths;

    #endregion

    #region Constructors

    public LogsProcessingController(IDbGUI dbGui,
                                     IWorkflowPool workflowPool,
                                     IHotfolderPool hotfolderPool,
                                     IQuarorioAssemblyAbout quarorioAssemblyAbout,
                                     string mainLogDirectoryPath,
                                     string[] additionalLogDirectoriesPaths)
    {
      // The four services and a non-empty main log path are required; any missing one raises a
      // single ArgumentNullException with no parameter name. The additional paths are not checked
      // here.
      if (dbGui == null ||
          workflowPool == null ||
          hotfolderPool == null ||
          quarorioAssemblyAbout == null ||
          String.IsNullOrEmpty(mainLogDirectoryPath))
      {
        throw new ArgumentNullException();
      }

      this._dbGui = dbGui;
      this._workflowPool = workflowPool;
      this._hotfolderPool = hotfolderPool;
      this._quarorioAssemblyAbout = quarorioAssemblyAbout;
      this._mainLogDirectoryPath = mainLogDirectoryPath;
      this._additionalLogDirectoriesPaths = additionalLogDirectoriesPaths;
    }

    #endregion

    #region Methods


    /// <summary>
    /// Only top-level files are deleted. A file that cannot be deleted is logged and the loop moves
    /// on, but a missing main directory makes GetFiles throw before the loop starts.
    /// </summary>
    public void DoMainLogsCleanup()
    {
      foreach (string fileToDelete in Directory.GetFiles(this._mainLogDirectoryPath))
      {
        try
        {
          File.Delete(fileToDelete);
        }
        catch (Exception e)
        {
          Logging.LogException(e);
        }
      }
    }

    public void DoAdditionalLogsCleanup()
    {
      List<string> logFiles = new List<string>();

      // As in GetAllLogs, folders that do not exist hold no logs.
      _additionalLogDirectoriesPaths.ToList().Where(Directory.Exists).ToList().ForEach(x => logFiles.AddRange(Directory.GetFiles(x).ToList()));

      foreach (string fileToDelete in logFiles)
      {
        try
        {
          File.Delete(fileToDelete);
        }
        catch (Exception e)
        {
          Logging.LogException(e);
        }
      }
    }

    /// <summary>
    /// Count keeps the filesCountLimitation newest files, TimeIntervall keeps files written within
    /// filesAgeLimitation hours, and any other value packs every log.
    /// </summary>
    public void DoErrorReportPacking(string errorReportFilePath, TypeOfErrorReporting typeOfErrorReporting, int filesCountLimitation, 
      int filesAgeLimitation, SeparateLogFile separateLogFile)
    {
      string aboutLogFilePath = Path.Combine(_mainLogDirectoryPath, "AboutCheck.xml");
      string workflowLogFilePath = Path.Combine(_mainLogDirectoryPath, "WorkflowsLog.xml");
      string zipProtocolFilePath = Path.Combine(_mainLogDirectoryPath, "ZipProtocol.xml");

      try
      {
        List<string> logFiles;

        if (typeOfErrorReporting == TypeOfErrorReporting.Count)
        {
          logFiles = GetLastLogsByCount(filesCountLimitation);
        }
        else if (typeOfErrorReporting == TypeOfErrorReporting.TimeIntervall)
        {
          logFiles = GetLastLogsByHours(filesAgeLimitation);
        }
        else
        {
          logFiles = GetAllLogs();
        }

        // The generated files sit in the main log directory, so a selection may already contain
        // them; the Contains checks keep each from being added twice.
        _quarorioAssemblyAbout.MakeAboutCheckXml(aboutLogFilePath);

        if (!logFiles.Contains(aboutLogFilePath))
          logFiles.Add(aboutLogFilePath);

        if (!logFiles.Contains(workflowLogFilePath))
          logFiles.Add(workflowLogFilePath);

        GetWorkflowLogFilesXml().Save(workflowLogFilePath);

        if (!logFiles.Contains(zipProtocolFilePath))
          logFiles.Add(zipProtocolFilePath);

        // The protocol is saved after all three generated paths have been added, so the list it
        // writes includes itself.
        GetProtocolForZipArchive(logFiles).Save(zipProtocolFilePath);

        string[] logFilesArr = logFiles.ToArray();
        
        // The list holds at least the three generated paths, so the array is never empty here.
        if (logFilesArr[0] != null)
        {
          // Both archive files are removed before the loop, which calls Zip once per log file with
          // the same archive path.
          if (File.Exists(errorReportFilePath))
          {
            File.Delete(errorReportFilePath);
          }

          if (separateLogFile != null && File.Exists(separateLogFile.ArchiveFilePath))
          {
            File.Delete(separateLogFile.ArchiveFilePath);
          }

          foreach (string logFile in logFilesArr)
          {

            if (separateLogFile != null)
            {
              if (String.Compare(Path.GetFileName(separateLogFile.ArchiveFilePath),
              logFile, StringComparison.InvariantCultureIgnoreCase) == 0)
              {
                continue;
              }
              else
              {
                // A file whose name starts with the prefix goes only into the separate archive.
                // With the prefix "Print", "Print_01.log" goes there and never into the main
                // report.
                string logFileName = Path.GetFileName(logFile);
                bool isNeededLogFile = (!string.IsNullOrEmpty(logFileName) && logFileName.StartsWith(separateLogFile.PrefixIdentifier));

                if (isNeededLogFile)
                {
                  // A failed separate zip is only logged; the file is still skipped for the main
                  // archive.
                  if (!new ZipHelper().Zip(separateLogFile.ArchiveFilePath, logFile))
                  {
                    Logging.LogMessage("Separate report archiving failed.");
                  }

                  continue;
                }
              }
            }

            if (String.Compare(Path.GetFileName(errorReportFilePath),
              logFile, StringComparison.InvariantCultureIgnoreCase) != 0)
            {
              // Each file is zipped on its own call. A failure is logged and the remaining files
              // are still processed.
              if (!new ZipHelper().Zip(errorReportFilePath, logFile))
              {
                Logging.LogMessage(string.Format("Error report archiving failed for the file {0}", logFile));
              }
            }
          }

        }
      }
      finally
      {
        // Cleanup errors are logged and not rethrown, so an exception from the packing block still
        // reaches the caller.
        try
        {
          if (File.Exists(aboutLogFilePath))
            File.Delete(aboutLogFilePath);

          if (File.Exists(workflowLogFilePath))
            File.Delete(workflowLogFilePath);

          if (File.Exists(zipProtocolFilePath))
            File.Delete(zipProtocolFilePath);
        }
        catch (Exception e)
        { 
          Logging.LogException(e);
        }
      }
    }

    /// <summary>
    /// Builds a WorkflowsLog document with one Workflow element per workflow, holding its name, id,
    /// hotfolder name and id, and its whole protocol. A null workflow list gives an empty root
    /// element.
    /// </summary>
    private XmlDocument GetWorkflowLogFilesXml()
    {
      XmlDocument document = new XmlDocument();

      Dictionary<Guid, string> itemList = _workflowPool.GetWorkflowList();

      StringBuilder sb = new StringBuilder();

      using (XmlWriter writer = XmlWriter.Create(sb))
      {
        writer.WriteStartDocument();
        writer.WriteStartElement("WorkflowsLog");

        if (itemList != null)
        {
          foreach (KeyValuePair<Guid, string> item in itemList)
          {
            writer.WriteStartElement("Workflow");
            writer.WriteElementString("WorkflowName", item.Value);
            writer.WriteElementString("WorkflowID", item.Key.ToString());

            IWorkflow workflow = _workflowPool.GetWorkflow(item.Key);
            IHotfolder hotfolder = _hotfolderPool.GetHotfolder(workflow.Hotfolder);

            writer.WriteElementString("HotfolderName", hotfolder.Name);
            writer.WriteElementString("HotfolderID", hotfolder.ID.ToString());

            writer.WriteStartElement("Log");

            string logXML;
            _dbGui.GetWorkflowProtocol(item.Key, QUARORIO.WorkflowProtocol.WorkflowProtocolFilter.whole, out logXML);

            // The protocol string is parsed so that only its root element is embedded raw, without
            // its XML declaration. The same XmlDocument is reused for every workflow and for the
            // final result.
            document.LoadXml(logXML);

            writer.WriteRaw(document.DocumentElement.OuterXml);

            writer.WriteEndElement();
            writer.WriteEndElement();
          }
        }

        writer.WriteEndElement();
        writer.WriteEndDocument();
      }

      // The written text is parsed back into a document so that the caller can Save it to a file.
      document.LoadXml(sb.ToString());

      return document;
    }

    /// <summary>
    /// Sorts all logs newest first and stops once count paths are taken; for example, 10 files and
    /// count 3 give the 3 newest. Because the check is for equality after each add, a count of 0 or
    /// less returns every file.
    /// </summary>
    private List<string> GetLastLogsByCount(int count)
    {
      List<string> retVal = new List<string>();
      List<FileInfo> fileInfoList = new List<FileInfo>();

      foreach (string currentLog in GetAllLogs())
      {
        FileInfo f = new FileInfo(currentLog);
        
        fileInfoList.Add(f);
      }

      fileInfoList.Sort(new FileInfoLastWriteTimeComparerNewerFirst());

      int counter = 0;

      foreach (FileInfo fileInfo in fileInfoList)
      {
        retVal.Add(fileInfo.FullName);

        ++counter;

        if (counter == (count))
        {
          break;
        }
      }

      return retVal;
    }

    /// <summary>
    /// Keeps every file whose age in local time is at most the given hours. With 24, a file written
    /// 23.5 hours ago is kept and one written 25 hours ago is not. Files with future timestamps
    /// have a negative age and are kept. Sorting only affects the order of the result.
    /// </summary>
    private List<string> GetLastLogsByHours(int hours)
    {
      List<string> retVal = new List<string>();
      List<FileInfo> fileInfoList = new List<FileInfo>();

      foreach (string currentLog in GetAllLogs())
      {
        FileInfo f = new FileInfo(currentLog);
        
        fileInfoList.Add(f);
      }

      fileInfoList.Sort(new FileInfoLastWriteTimeComparerNewerFirst());

      DateTime now = DateTime.Now;

      foreach (FileInfo fileInfo in fileInfoList)
      {
        var diff = now - fileInfo.LastWriteTime;

        if (diff.TotalHours <= hours)
          retVal.Add(fileInfo.FullName);

      }

      return retVal;
    }

    /// <summary>
    /// Only top-level files are listed. Missing additional directories are skipped, but the main
    /// directory must exist.
    /// </summary>
    private List<string> GetAllLogs()
    {
      List<string> retVal = Directory.GetFiles(_mainLogDirectoryPath).ToList();

      _additionalLogDirectoriesPaths.ToList().Where(Directory.Exists).ToList()
        .ForEach(x => retVal.AddRange(Directory.GetFiles(x).ToList()));

      return retVal;
    }

    /// <summary>
    /// Lists the full path of each packed file, then the Windows user name and a creation time in
    /// the sortable "s" format, which carries no time zone.
    /// </summary>
    private XmlDocument GetProtocolForZipArchive(IEnumerable<string> files)
    {
      XmlDocument document = new XmlDocument();

      StringBuilder sb = new StringBuilder();

      using (XmlWriter writer = XmlWriter.Create(sb))
      {
        writer.WriteStartDocument();
        writer.WriteStartElement("ErrorReportProtocol");

        writer.WriteStartElement("Files");

        foreach (string file in files)
        {
          writer.WriteElementString("File", file);
        }

        writer.WriteEndElement();

        writer.WriteElementString("WindowsUser", Environment.UserName);
        writer.WriteElementString("ReportCreationDate", DateTime.Now.ToString("s"));

        writer.WriteEndElement();
        writer.WriteEndDocument();
      }

      document.LoadXml(sb.ToString());

      return document;
    }

    #endregion
  }

  /// <summary>
  /// Orders files by last write time with the newest first and nulls last; a file written at 10:00
  /// sorts before one written at 09:00, and equal times compare as 0.
  /// </summary>
  public class FileInfoLastWriteTimeComparerNewerFirst : IComparer<FileInfo>
  {
    public int Compare(FileInfo x, FileInfo y)
    {
      if (x == null && y == null) return 0;
      if (x == null) return 1;
      if (y == null) return -1;

      if (x.LastWriteTime > y.LastWriteTime) return -1;
      if (x.LastWriteTime < y.LastWriteTime) return 1;
      return 0;
    }
  }
}
