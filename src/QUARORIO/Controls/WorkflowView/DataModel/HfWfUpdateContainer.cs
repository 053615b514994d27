/*
 * Mutable holder for hotfolder and printer lists, plus the comparers that order hotfolders and
 * printers by name and workflows by sequence number. The list getters return the internal lists
 * themselves, so callers fill and reorder them in place. HfWfUpdateDataSnapshot later copies them
 * into read-only arrays. Dispose releases the printers only; hotfolders need no disposal here.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class HfWfUpdateContainer : Interfaces.IHfWfUpdateContainer, IDisposable
    {
        #region Fields

        private readonly List<Interfaces.IHotfolderContainer> _hotfolders = new List<Interfaces.IHotfolderContainer>();
        private readonly List<Interfaces.IPrinterContainer> _printers = new List<Interfaces.IPrinterContainer>();
        private readonly IComparer<Interfaces.IHotfolderContainer> _hotfolderComparer = new HotfolderContainerComparer();
        private readonly IComparer<Interfaces.IPrinterContainer> _printerComparer = new PrinterContainerComparer();
        /// <summary>
        /// Each comparer is created once per container and handed out through the properties below.
        /// </summary>
        private readonly IComparer<Interfaces.IWorkflowContainer> _workflowComparer = new WorkflowContainerComparer();
        #endregion Fields

        #region Properties

        public List<Interfaces.IHotfolderContainer> Hotfolders
        {
            get { return _hotfolders; }
        }

        public List<Interfaces.IPrinterContainer> Printers
        {
            get { return _printers; }
        }

        public IComparer<Interfaces.IHotfolderContainer> HotfoldersComparer
        {
            get { return _hotfolderComparer; }
        }

        public IComparer<Interfaces.IPrinterContainer> PrinterComparer
        {
            get { return _printerComparer; }
        }

        public IComparer<Interfaces.IWorkflowContainer> WorkflowComparer
        {
            get { return _workflowComparer; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Printers are disposed but stay in the list, and a snapshot made earlier holds the same
        /// printer objects, so their images are released for it as well.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in _printers)
            {
                item.Dispose();
            }
        }

        #endregion Methods
    }
}
