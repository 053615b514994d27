/*
 * Carries drag-and-drop payloads: an event-args wrapper around an IDragDropData, a holder for
 * dragged items with sender and printer-type ids, and a parameter object listing the printer ids
 * compatible with a target printer. The three types only hold data and do not call each other.
 */
using System;
using System.Collections.Generic;

namespace BasicTools.DragDrop
{
    public class DragDropDataEventArgs : EventArgs
    {
        public IDragDropData DragDropData
        {
            get { return _dragDropData; }
            set { _dragDropData = value; }
        }
        private IDragDropData _dragDropData;

        public DragDropDataEventArgs(IDragDropData dragDropData) 
        {
            _dragDropData = dragDropData;
        }
    }

    public class PrinterQueueDragDropData
    {
        /// <summary>
        /// The list reference is stored as given, replacing the field's empty initial list, so a
        /// null argument leaves SelectedItems null.
        /// </summary>
        public PrinterQueueDragDropData(List<object> selectedItems, Guid senderId, Guid senderPrinterTypeId)
        {
            _selectedItems = selectedItems;
            _senderId = senderId;
            _senderPrinterTypeId = senderPrinterTypeId;
        }

        public Guid SenderPrinterTypeId
        {
            get
            {
                return _senderPrinterTypeId;
            }
        }


        public List<object> SelectedItems
        {
            get { return _selectedItems; }
        }

        public Guid SenderId
        {
            get { return _senderId; }
        }
        List<object> _selectedItems = new List<object>();
        Guid _senderId;
        Guid _senderPrinterTypeId;
    }

    public class PrinterQueueDragDropParameter
    {
        public List<Guid> CompatiblePrinters
        {
            get { return _compatiblePrinters; }
            set { _compatiblePrinters = value; }
        }
        List<Guid> _compatiblePrinters = new List<Guid>();

        /// <summary>
        /// Each id is copied into this object's own list, so later changes to the caller's list do
        /// not reach it; the setter, however, swaps in the given list itself.
        /// </summary>
        public PrinterQueueDragDropParameter(List<Guid> compatiblePrinters, Guid printerId)
        {
            foreach (Guid item in compatiblePrinters)
                _compatiblePrinters.Add(item);
            _printerId = printerId;
        }

        public Guid PrinterId
        {
            get { return _printerId; }
            set { _printerId = value; }
        }

        Guid _printerId;

        /// <summary>
        /// Only the printer id is rendered, e.g. for display in a list.
        /// </summary>
        public override string ToString()
        {
            return _printerId.ToString();
        }
    }
}
