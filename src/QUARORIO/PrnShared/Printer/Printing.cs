using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.Shared.Tools;

namespace QUARORIO.PrnShared.Printer
{
    /// <summary>
    /// Printing capabilities read from a manufacturer configuration (an external file named by its
    /// Guid): the papers and print modes of one model, and which print modes each paper allows. The
    /// derived class names the manufacturer type to read and, where the file holds several, the model.
    /// </summary>
    public abstract class Printing : ICapPrinting
    {
        private readonly Guid _configFileId;
        private readonly string _modelName;
        private readonly object _lock = new object();
        private Manufacturer _manufacturer;
        private Model _model;
        private Dictionary<string, List<int>> _papersAndPrintModes;
        private IEnumerable<ICapOption> _options = new ICapOption[0];

        /// <summary>
        /// The first instance to read each configuration, by printing type, configuration file and
        /// model. The printer models hand every caller its own instance for its installed options;
        /// those instances take the configuration from here instead of reading the file again.
        /// </summary>
        private static readonly Dictionary<Tuple<Type, Guid, string>, Printing> s_loaded = new Dictionary<Tuple<Type, Guid, string>, Printing>();

        protected Printing(Guid configFileId)
            : this(null, configFileId)
        {
        }

        protected Printing(string modelName, Guid configFileId)
        {
            _modelName = modelName;
            _configFileId = configFileId;
        }

        /// <summary>
        /// The Manufacturer type the configuration is deserialized as.
        /// </summary>
        protected abstract Type ManufacturerType { get; }

        /// <summary>
        /// The model of the configuration; null takes the first model.
        /// </summary>
        protected virtual string ModelName
        {
            get { return _modelName; }
        }

        protected Manufacturer Manufacturer
        {
            get
            {
                Load();
                return _manufacturer;
            }
        }

        public Model Model
        {
            get
            {
                Load();
                return _model;
            }
        }

        public virtual ICapPaper[] Papers
        {
            get
            {
                Paper[] papers = Model.Papers ?? new Paper[0];
                return Array.ConvertAll<Paper, ICapPaper>(papers, p => p);
            }
        }

        public ICapPrintmode[] PrintModes
        {
            get
            {
                PrintMode[] modes = Model.PrintModes ?? new PrintMode[0];
                return Array.ConvertAll<PrintMode, ICapPrintmode>(modes, pm => pm);
            }
        }

        public virtual ICapCopyCreator CopyCreator
        {
            get { return new HostBasedCopyCreator(); }
        }

        public ICapPrintmode[] GetPrintmodes(ICapPaper paper)
        {
            return GetPrintmodes(paper.Name);
        }

        /// <summary>
        /// The options installed on the printer (e.g. the ink set); they restrict the print modes
        /// offered from now on.
        /// </summary>
        public void SetOption(IEnumerable<ICapOption> installed)
        {
            _options = installed ?? new ICapOption[0];
        }

        /// <summary>
        /// The print modes the paper allows, in the order of the configuration; none for an unknown
        /// paper.
        /// </summary>
        protected virtual ICapPrintmode[] GetPrintmodes(string paperName)
        {
            Load();
            List<int> indexes;
            if (paperName == null || !_papersAndPrintModes.TryGetValue(paperName, out indexes))
                return new ICapPrintmode[0];
            List<PrintMode> modes = indexes.ConvertAll(i => _model.PrintModes[i]);

            // With an installed ink set that the model lists, only the modes of that ink set remain.
            InkSetPrintModes inkSetModes = null;
            foreach (ICapOption option in _options)
            {
                ICapInkSet inkSet = option as ICapInkSet;
                if (inkSet != null && _model.InkSetPrintModes != null)
                    inkSetModes = Array.Find(_model.InkSetPrintModes, i => i.InkSetName == inkSet.Name) ?? inkSetModes;
            }
            if (inkSetModes != null && inkSetModes.PrintModeIds != null)
                modes = modes.FindAll(pm => Array.IndexOf(inkSetModes.PrintModeIds, pm.Id) >= 0);

            return modes.ConvertAll<ICapPrintmode>(pm => pm).ToArray();
        }

        /// <summary>
        /// The colour modes of the model; printers without colour modes have none.
        /// </summary>
        public virtual ICapColorMode[] GetColorModes()
        {
            return new ICapColorMode[0];
        }

        public virtual ICapColorMode[] GetColorModes(ICapPaper paper)
        {
            return new ICapColorMode[0];
        }

        /// <summary>
        /// Called once the configuration is read and the model chosen, before the paper table is built.
        /// </summary>
        protected virtual void FinishDeserialization()
        {
        }

        /// <summary>
        /// Paper name to the indexes (into Model.PrintModes) of the print modes it allows, from the
        /// model's PaperPrintModes; print mode ids without a mode are skipped.
        /// </summary>
        protected virtual Dictionary<string, List<int>> InitPapersAndPrintModes()
        {
            Dictionary<string, List<int>> papersAndPrintModes = new Dictionary<string, List<int>>();
            if (Model.PaperPrintModes == null || Model.Papers == null || Model.PrintModes == null)
                return papersAndPrintModes;

            foreach (PaperPrintModes paperPrintModes in Model.PaperPrintModes)
            {
                Paper paper = Array.Find(Model.Papers, p => p.Id == paperPrintModes.PaperId);
                if (paper == null || paper.Name == null)
                    continue;

                List<int> indexes;
                if (!papersAndPrintModes.TryGetValue(paper.Name, out indexes))
                {
                    indexes = new List<int>();
                    papersAndPrintModes.Add(paper.Name, indexes);
                }
                foreach (Guid printModeId in paperPrintModes.PrintModeIds ?? new Guid[0])
                {
                    int index = Array.FindIndex(Model.PrintModes, pm => pm.Id == printModeId);
                    if (index >= 0 && !indexes.Contains(index))
                        indexes.Add(index);
                }
            }
            return papersAndPrintModes;
        }

        /// <summary>
        /// Reads the configuration on first use; an instance of the same type, file and model that
        /// has read it already lends it its manufacturer and model.
        /// </summary>
        private void Load()
        {
            lock (_lock)
            {
                if (_model != null)
                    return;

                string modelName = ModelName;
                Tuple<Type, Guid, string> key = Tuple.Create(GetType(), _configFileId, modelName);
                Printing loaded;
                lock (s_loaded)
                {
                    s_loaded.TryGetValue(key, out loaded);
                }

                if (loaded != null)
                {
                    _manufacturer = loaded._manufacturer;
                    _model = loaded._model;
                }
                else
                {
                    Manufacturer manufacturer;
                    using (Stream stream = ExternalFileReader.ReadFile(new ExternalFile(_configFileId).Id))
                    {
                        manufacturer = (Manufacturer)new XmlSerializer(ManufacturerType).Deserialize(stream);
                    }
                    manufacturer.FinalizeDeserialization();

                    Model[] models = manufacturer.Models ?? new Model[0];
                    Model model = modelName == null
                        ? (models.Length > 0 ? models[0] : null)
                        : Array.Find(models, m => string.Equals(m.Name, modelName, StringComparison.OrdinalIgnoreCase));
                    if (model == null)
                        throw new InvalidDataException(string.Format("Printer configuration {0} has no model {1}", _configFileId, modelName));

                    _manufacturer = manufacturer;
                    _model = model;
                    lock (s_loaded)
                    {
                        s_loaded[key] = this;
                    }
                }
                FinishDeserialization();
                _papersAndPrintModes = InitPapersAndPrintModes();
            }
        }
    }
}
