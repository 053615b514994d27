using System.Collections.Generic;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CP.Boundaries
{
    /// <summary>
    /// The data a dialog edits (DataRoot) and the elements chosen in it. A selection is kept as
    /// given; with none the selection is empty.
    /// </summary>
    public class SelectionProvider<ItemType> : ISelectionProvider<ItemType> where ItemType : class
    {
        private readonly object _lock = new object();
        private readonly List<ItemType> _selection = new List<ItemType>();

        public ItemType DataRoot { get; set; }

        /// <summary>
        /// The edited data as the pages read it; the same object as DataRoot.
        /// </summary>
        public ItemType ReadonlyData
        {
            get { return DataRoot; }
        }

        /// <summary>
        /// Adds the chosen elements to selectedItems (which is created when null).
        /// </summary>
        public IQuarorioResult GetSelection(ref IList<ItemType> selectedItems)
        {
            if (selectedItems == null)
            {
                selectedItems = new List<ItemType>();
            }

            lock (_lock)
            {
                foreach (ItemType item in _selection)
                {
                    selectedItems.Add(item);
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult SetSelection(IList<ItemType> items)
        {
            lock (_lock)
            {
                _selection.Clear();
                if (items != null)
                {
                    foreach (ItemType item in items)
                    {
                        if (item != null)
                        {
                            _selection.Add(item);
                        }
                    }
                }
            }
            return QuarorioResultFactory.GetSuccess();
        }
    }
}
