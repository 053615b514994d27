// Stand-in for the hotfolder service, a program of its own that is not part of this one. It drives the
// program's side of its protocol (IDbHotFolder2 on DbLocalHotFolder) in rounds: each active hotfolder's
// folder is scanned (StartHFFile, RegisterHFFile, StopHFFile), its new files are typed with the image
// analysis of the hotfolder engine stand-in (HFTools) and given to the first of the hotfolder's workflows
// whose filter takes their type and name (else they are not recognised), and the typed files of each
// workflow are combined to images once (StartHFCombine, CombineHFFiles, StopHFCombine, which writes the
// workflow's protocol of that combination). The main window starts it. It lives here, beside the
// interface, because it uses the program's own types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.DB;
using HFCombineFile = QUARORIO.Db.Entities.HFCombineFile;
using HFCombineFileCollection = QUARORIO.Db.Entities.HFCombineFileCollection;
using QUARORIO.Tools.XML;
using QUARORIO.Types;

namespace QUARORIO.Db
{
    public class HotfolderService
    {
        private readonly DbLocalHotFolder _service;
        private readonly IDbGUI _db;
        private readonly HashSet<Guid> _combined = new HashSet<Guid>();
        private volatile bool _stop;

        public HotfolderService(ConnectionStringBase connectionString)
        {
            _service = new DbLocalHotFolder(connectionString);
            _db = new DbLocalGUI(connectionString);
        }

        /// <summary>
        /// Runs a round every few seconds on a background thread until Stop.
        /// </summary>
        public void Start()
        {
            new Thread(() =>
            {
                while (!_stop)
                {
                    try { Round(); }
                    catch (Exception e) { global::BasicTools.Logging.Logging.Log(e); }
                    Thread.Sleep(3000);
                }
            }) { IsBackground = true, Name = "HotfolderService" }.Start();
        }

        public void Stop()
        {
            _stop = true;
        }

        public void Round()
        {
            List<IWorkflowElement> hotfolders;
            if (!_db.Entities.GetHotfolders(out hotfolders).Succeeded)
                return;
            foreach (IHotfolder hotfolder in hotfolders.OfType<IHotfolder>().Where(h => h.CurrentState == HotFolderState.Active))
            {
                List<IWorkflowElement> workflows;
                if (!_db.Entities.GetWorkflows(hotfolder.ID, out workflows).Succeeded)
                    continue;
                Scan(hotfolder);
                Type(hotfolder, workflows.OfType<IWorkflow>().ToList());
                foreach (IWorkflow workflow in workflows.OfType<IWorkflow>())
                    Combine(hotfolder, workflow);
            }
            ((IDbHotFolder2)_service).NextRoundHF();
        }

        private void Scan(IHotfolder hotfolder)
        {
            IDbHotFolder2 service = _service;
            string hfParams = GenericXmlTypeClassSerializer.SaveXmlToString(hotfolder);
            service.StartHFFile(hotfolder.ID);
            foreach (string file in Directory.GetFiles(hotfolder.Path, "*", hotfolder.SearchSubFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                service.RegisterHFFile(hotfolder.ID, file, File.GetCreationTime(file).Ticks, File.GetLastWriteTime(file).Ticks,
                    !hotfolder.IgnoreCreationTime, !hotfolder.IgnoreModificationTime, hfParams);
            service.StopHFFile(hotfolder.ID, false);
        }

        private void Type(IHotfolder hotfolder, List<IWorkflow> workflows)
        {
            IDbHotFolder2 service = _service;
            string filesXml = string.Empty;
            if (!service.StartHFType(hotfolder.ID, ref filesXml))
                return;
            foreach (XElement file in XElement.Parse(filesXml).Elements("File"))
            {
                XElement info = null;
                try { info = HFTools.ReadImageInfo(file.Element("URL").Value); }
                catch (Exception) { }
                Guid type = info == null ? Guid.Empty : new Guid(info.Element("common").Element("FoundCLSID").Value);
                IWorkflow workflow = info == null ? null : workflows.FirstOrDefault(w => Takes(w.Filter, file.Element("URL").Value, type));
                string fileParams = info == null ? string.Empty : new XElement("Properties", new XElement("fileTypeFlag", 0),
                    new XElement("page", new XElement("id", type),
                        new XElement("colors", info.Element("page").Elements("colorInfo").Select(c => new XElement("color", c.Element("color").Value))))).ToString(SaveOptions.DisableFormatting);
                service.TypeHFFile(new Guid(file.Element("ID").Value), workflow == null ? Guid.Empty : workflow.ID, fileParams,
                    (int)(workflow == null ? FileStatus.Error : FileStatus.HasType));
            }
            service.StopHFType();
        }

        /// <summary>
        /// A workflow takes a file of one of its file formats (any, when it names none) whose name matches one of
        /// its include filters (any, when it has none) and none of its ignore filters.
        /// </summary>
        private static bool Takes(IFilterTemplate filter, string file, Guid type)
        {
            string name = Path.GetFileName(file);
            Func<IFileFilterElement, bool> matches = f =>
                f.FilterType == FileFilterType.BeginsWith ? name.StartsWith(f.FilterText, StringComparison.OrdinalIgnoreCase)
                : f.FilterType == FileFilterType.EndsWith ? name.EndsWith(f.FilterText, StringComparison.OrdinalIgnoreCase)
                : (f.FilterType == FileFilterType.ContainsFilePath ? file : name).IndexOf(f.FilterText, StringComparison.OrdinalIgnoreCase) >= 0;
            return (filter.FileFormatFilterCollection.Count == 0 || filter.FileFormatFilterCollection.Contains(type))
                && (filter.NameIncludeFilters.Count == 0 || filter.NameIncludeFilters.Any(matches))
                && !filter.NameIgnoreFilters.Any(matches);
        }

        private void Combine(IHotfolder hotfolder, IWorkflow workflow)
        {
            HFCombineFileCollection files, ignored;
            _service.StartHFCombine(workflow.ID, hotfolder.ID, out files, out ignored);
            List<HFCombineFile> typed = files.Where(f => f.stat == FileStatus.HasType && _combined.Add(f.id)).ToList();
            if (typed.Count == 0)
                return;
            IDbHotFolder2 service = _service;
            Guid pattern = workflow.InputSeparation.SeparationPatternCollection.FirstOrDefault();
            foreach (HFCombineFile file in typed)
            {
                string filesXml = new XElement("Files", new XElement("File", new XElement("FileID", file.id), new XElement("FilePageNo", 0))).ToString();
                Guid frameID;
                string imageTreeXml = string.Empty;
                if (!service.CombineHFFiles(workflow.ID, pattern, filesXml, out frameID, ref imageTreeXml, 0))
                    service.CombineHFFilesError(filesXml);
            }
            service.StopHFCombine(string.Empty, false);
        }
    }
}
