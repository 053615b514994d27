// Stand-in for the hotfolder service, a program of its own that is not part of this one. It drives the
// program's side of its protocol (IDbHotFolder2 on DbLocalHotFolder) in rounds: each active hotfolder's
// folder is scanned (StartHFFile, RegisterHFFile, StopHFFile), its new files are typed with the image
// analysis of the hotfolder engine stand-in (HFTools) and given to the first of the hotfolder's workflows
// whose whole filter takes them: type and name, and the colour spaces and depths that combining applies
// to the file's image (else they are not recognised); a file that Rescan set New is taken up as a file
// just registered. The workflows that got files, and those that a round or the start left uncombined,
// are combined (StartHFCombine; CombineHFFiles for the files of its pattern, and page by page for the
// PDF files it hands back: the engine stand-in types only PDF, TIFF and JPEG files, so PostScript, EPS
// and DCS files are not recognised; StopHFCombine, which writes the workflow's protocol of that
// combination), and every frame combined is closed. A hotfolder whose folder can't be read is skipped
// for the round. After each round the job creator (src/JobCreator/), started with the running program's product
// info, runs its round, which makes jobs of the closed frames. The main window starts it. It lives here,
// beside the interface, because it uses the program's own types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using QUARORIO.BasicTypes.States;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.DB;
using HFCombineFile = QUARORIO.Db.Entities.HFCombineFile;
using HFCombineFileCollection = QUARORIO.Db.Entities.HFCombineFileCollection;
using QUARORIO.Caching.Factories;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.Tools.XML;
using QUARORIO.Types;
using QUARORIO.Workflow;

namespace QUARORIO.Db
{
    public class HotfolderService
    {
        private readonly DbLocalHotFolder _service;
        private readonly IDbGUI _db;
        private readonly DbAccessFactory _factory;
        private readonly JobCreator.IJobCreator _jobCreator;
        private readonly HashSet<Guid> _uncombined = new HashSet<Guid>();
        private readonly HashSet<Guid> _started = new HashSet<Guid>();
        private volatile bool _stop;

        public HotfolderService(ConnectionStringBase connectionString)
        {
            _service = new DbLocalHotFolder(connectionString);
            _db = new DbLocalGUI(connectionString);
            _factory = new DbAccessFactory(connectionString);
        }

        public HotfolderService(ConnectionStringBase connectionString, CPTypes.ProductInfo.IProductInfo productInfo)
            : this(connectionString)
        {
            _jobCreator = new JobCreator.JobCreator(productInfo);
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
                if (_jobCreator != null)
                    _jobCreator.Exit();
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
                if (!_db.Entities.GetWorkflows(hotfolder.ID, out workflows).Succeeded || !Scan(hotfolder))
                    continue;
                // The workflows typed for, and those whose combine a round (or the start, until the hotfolder's first
                // round that reaches them) left undone, are combined.
                _uncombined.UnionWith(Type(hotfolder, workflows.OfType<IWorkflow>().ToList()));
                foreach (IWorkflow workflow in workflows.OfType<IWorkflow>().Where(w => !_started.Contains(hotfolder.ID) || _uncombined.Contains(w.ID)))
                {
                    Combine(hotfolder, workflow);
                    _uncombined.Remove(workflow.ID);
                }
                _started.Add(hotfolder.ID);
            }
            ((IDbHotFolder2)_service).NextRoundHF();
            if (_jobCreator != null)
                _jobCreator.Execute();
        }

        /// <summary>
        /// Registers the files of the hotfolder's folder; false when the folder can't be read (missing or
        /// unreachable): its run is cancelled, which keeps the files known from it.
        /// </summary>
        private bool Scan(IHotfolder hotfolder)
        {
            IDbHotFolder2 service = _service;
            string hfParams = GenericXmlTypeClassSerializer.SaveXmlToString(hotfolder);
            // A file Rescan set New is taken up as a file just registered: the scan offers it for typing.
            Guid[] renewed = new Entities.DbFile(_factory).Get(hotfolder.ID).Where(f => f.stat == FileStatus.New).Select(f => f.id).ToArray();
            if (renewed.Length > 0)
            {
                using (IDbCommitableModify accessor = _factory.BeginTransaction())
                {
                    if (renewed.All(id => Entities.DbFileAccess.UpdateFileStatus(accessor, id, FileStatus.Registered, null)))
                        accessor.Commit();
                }
            }
            service.StartHFFile(hotfolder.ID);
            string[] files;
            try
            {
                files = Directory.GetFiles(hotfolder.Path, "*", hotfolder.SearchSubFolder ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                global::BasicTools.Logging.Logging.Log(e);
                service.StopHFFile(hotfolder.ID, true);
                return false;
            }
            foreach (string file in files)
                service.RegisterHFFile(hotfolder.ID, file, File.GetCreationTime(file).Ticks, File.GetLastWriteTime(file).Ticks,
                    !hotfolder.IgnoreCreationTime, !hotfolder.IgnoreModificationTime, hfParams);
            service.StopHFFile(hotfolder.ID, false);
            return true;
        }

        /// <summary>
        /// Types the new files of the hotfolder; returns the workflows that files were typed for.
        /// </summary>
        private HashSet<Guid> Type(IHotfolder hotfolder, List<IWorkflow> workflows)
        {
            IDbHotFolder2 service = _service;
            HashSet<Guid> typedFor = new HashSet<Guid>();
            string filesXml = string.Empty;
            if (!service.StartHFType(hotfolder.ID, ref filesXml))
                return typedFor;
            foreach (XElement file in XElement.Parse(filesXml).Elements("File"))
            {
                XElement info = null;
                try { info = HFTools.ReadImageInfo(file.Element("URL").Value); }
                catch (Exception) { }
                Guid type = info == null ? Guid.Empty : new Guid(info.Element("common").Element("FoundCLSID").Value);
                List<string> colors = info == null ? new List<string>() : info.Element("page").Elements("colorInfo").Select(c => c.Element("color").Value).ToList();
                IWorkflow workflow = info == null ? null : workflows.FirstOrDefault(w => Takes(w.Filter, file.Element("URL").Value, type, colors));
                string fileParams = info == null ? string.Empty : new XElement("Properties", new XElement("fileTypeFlag", 0),
                    new XElement("page", new XElement("id", type),
                        new XElement("colors", colors.Select(c => new XElement("color", c))))).ToString(SaveOptions.DisableFormatting);
                if (workflow != null)
                    typedFor.Add(workflow.ID);
                service.TypeHFFile(new Guid(file.Element("ID").Value), workflow == null ? Guid.Empty : workflow.ID, fileParams,
                    (int)(workflow == null ? FileStatus.Error : FileStatus.HasType));
            }
            service.StopHFType();
            return typedFor;
        }

        /// <summary>
        /// A workflow takes a file of one of its file formats (any, when it names none) whose name matches one of
        /// its include filters (any, when it has none) and none of its ignore filters, and whose image (the
        /// file's channels) passes the filter that combining applies to the workflow's frames.
        /// </summary>
        private bool Takes(IFilterTemplate filter, string file, Guid type, List<string> colors)
        {
            string name = Path.GetFileName(file);
            Func<IFileFilterElement, bool> matches = f =>
                f.FilterType == FileFilterType.BeginsWith ? name.StartsWith(f.FilterText, StringComparison.OrdinalIgnoreCase)
                : f.FilterType == FileFilterType.EndsWith ? name.EndsWith(f.FilterText, StringComparison.OrdinalIgnoreCase)
                : (f.FilterType == FileFilterType.ContainsFilePath ? file : name).IndexOf(f.FilterText, StringComparison.OrdinalIgnoreCase) >= 0;
            if (!((filter.FileFormatFilterCollection.Count == 0 || filter.FileFormatFilterCollection.Contains(type))
                && (filter.NameIncludeFilters.Count == 0 || filter.NameIncludeFilters.Any(matches))
                && !filter.NameIgnoreFilters.Any(matches)))
                return false;

            JobElementFactory factory = new JobElementFactory();
            IImage image = factory.GetImage();
            image.SourceImageDescription = new SourceImageDescription();
            image.Channels = colors.Select(c => (IChannel)new Channel { ColorDefinition = new ColorDefinition((ChannelType)Enum.Parse(typeof(ChannelType), c), 0) }).ToList();
            IFrame frame = factory.GetFrame();
            frame.AddChild(image);
            IFilterJobElementTree combineFilter;
            bool accepted = FilterJobElementTreeFactory.Create(new FilterTemplate(filter), _service, out combineFilter).Succeeded;
            if (accepted && combineFilter != null)
                combineFilter.AcceptJobElementTree(frame, out accepted);
            return accepted;
        }

        private void Combine(IHotfolder hotfolder, IWorkflow workflow)
        {
            HFCombineFileCollection files, ignored;
            _service.StartHFCombine(workflow.ID, hotfolder.ID, out files, out ignored);
            IDbHotFolder2 service = _service;
            Guid pattern = workflow.InputSeparation.SeparationPatternCollection.FirstOrDefault();
            foreach (HFCombineFile file in files.Where(f => f.stat == FileStatus.HasType))
                Combine(workflow, pattern, file, 0);
            // The files the pattern leaves out (PDF, PostScript, EPS, DCS) are combined without it, file by file, page by
            // page as far as the engine counts them.
            foreach (HFCombineFile file in ignored.Where(f => f.stat == FileStatus.HasType))
            {
                int pageCount;
                string[] pageNumbers;
                string imagesXml;
                service.GetPageCount(file.filePathName, Guid.Empty, out pageCount, out pageNumbers, out imagesXml);
                for (int page = 0; page < Math.Max(pageCount, 1); page++)
                    Combine(workflow, Guid.Empty, file, page);
            }
            service.StopHFCombine(string.Empty, false);
        }

        /// <summary>
        /// Combines the page of the file and closes the frames made of it: CombineHFFiles returns the first, its image
        /// tree names each (a copy has a frame of its own).
        /// </summary>
        private void Combine(IWorkflow workflow, Guid pattern, HFCombineFile file, int page)
        {
            IDbHotFolder2 service = _service;
            string filesXml = new XElement("Files", new XElement("File", new XElement("FileID", file.id), new XElement("FilePageNo", page))).ToString();
            Guid frameID;
            string imageTreeXml = string.Empty;
            if (!service.CombineHFFiles(workflow.ID, pattern, filesXml, out frameID, ref imageTreeXml, page))
            {
                service.CombineHFFilesError(filesXml);
                return;
            }
            using (IDbCommitableModify accessor = _factory.BeginTransaction())
            {
                if (XElement.Parse(imageTreeXml).Descendants("idImage").Select(i => new Guid(i.Value)).Concat(new[] { frameID }).Distinct()
                    .All(id => JobTree.FrameDbUtil.SetFrameState(accessor, Caching.Interfaces.FrameState.Closed, id).Succeeded))
                    accessor.Commit();
            }
        }
    }
}
