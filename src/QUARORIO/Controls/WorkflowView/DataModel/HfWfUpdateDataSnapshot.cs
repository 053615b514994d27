/*
 * Copies the container's two lists into fresh arrays wrapped read-only, so later adds, removes or
 * sorts on the source lists do not show here. The hotfolder and printer objects themselves are
 * shared, not cloned, so changes to their properties still show.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    /// <summary>
    /// Use to make a read only snapshot of your changable data, to allow for threading or caching.
    /// </summary>
    public class HfWfUpdateDataSnapshot : Interfaces.IHfWfUpdateData
    {
        #region Fields

        private readonly ReadOnlyCollection<Interfaces.IHotfolderContainer> _hotfolders;
        private readonly ReadOnlyCollection<Interfaces.IPrinterContainer> _printers;

        #endregion Fields

        #region Constructors

        public HfWfUpdateDataSnapshot(Interfaces.IHfWfUpdateContainer source)
        {
            // List.ToArray copies only the references, in the order they have at this moment; a
            // null source throws here.
            _hotfolders = Array.AsReadOnly<Interfaces.IHotfolderContainer>(source.Hotfolders.ToArray());
            _printers = Array.AsReadOnly<Interfaces.IPrinterContainer>(source.Printers.ToArray());
        }

        #endregion Constructors

        #region Properties

        public ReadOnlyCollection<Interfaces.IHotfolderContainer> Hotfolders
        {
            get { return _hotfolders; }
        }

        public ReadOnlyCollection<Interfaces.IPrinterContainer> Printers
        {
            get { return _printers; }
        }
        #endregion Properties
    }
}
