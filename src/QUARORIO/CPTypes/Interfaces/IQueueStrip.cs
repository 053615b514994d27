/*
 * Queue strip for one printer. Init connects it to the system, filter service, list source,
 * initial job list XML, item factory and an IQueueSplitterPosition observer. Control exposes the
 * strip as a WinForms control, and three rectangles mark the printer info, printer queue and RIP
 * queue areas.
 */
using System;
using System.Windows.Forms;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CPTypes.System;
using QUARORIO.FilterEngine;

using System.Drawing;

namespace QUARORIO.CPTypes.Interfaces
{
    //---------------------------------------------------------------------------
    // IQueueStrip
    //
    // This interface is for creator/user of the Queuestrip Object
    // Use Init for initialize the Strip
    //---------------------------------------------------------------------------
    public interface IQueueStrip
    {
        //---------------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------------
        IQuarorioResult Init(ICPSystem cpSystem, IFilterService filterService, IListSource listSource, string jobListXml, IQueueStripItemFactory listFactory, IQueueSplitterPosition splitterObserver, Guid printerID, bool fastAreaPreview);
        void PrinterChanged();

        //---------------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------------

        Control Control { get;}
        /// <summary>
        /// These rectangles are read-only here, so callers can query the areas but cannot move them
        /// through this interface.
        /// </summary>
        Rectangle PrinterInfoArea { get; }
        Rectangle PrinterQueueArea { get; }
        Rectangle RipQueueArea { get; }

        //---------------------------------------------------------------------------
        // RIP Button - MouseClick
        //---------------------------------------------------------------------------
        ContextMenuStrip JobQueueContextMenuStrip { set; }
    }
}
