using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Db
{
    /// <summary>
    /// This class defines the number of files in the Combination WorkflowPrinter and Hotfolder.
    /// It is used only in the GUI to update the status pane
    /// </summary>
    public class WorkflowPrinterFileCount
    {
        public Guid HotfolderID = Guid.Empty;
        public Guid WorkflowID = Guid.Empty;
        public Guid PrinterID = Guid.Empty;
        /// <summary>
        /// Count for one combination of hotfolder, workflow and printer.
        /// </summary>
        public int FileCount = 0;
    }

    public class HotfolderFileCount
    {
        public Guid HotfolderID = Guid.Empty;
        public int OverallFileCount = 0;
        public int RecognizedFileCount = 0;
        public int NotRecognisedFileCount = 0;
        /// <summary>
        /// One shared instance: writing to its public fields changes it for every user of Empty.
        /// </summary>
        public static readonly HotfolderFileCount Empty = new HotfolderFileCount();
    }

    /// <summary>
    /// This class represents a job Workflow
    /// </summary>
    public class WorkflowPrinterForFrame
    {
        /// <summary>
        /// Every ID starts as Guid.Empty.
        /// </summary>
        public Guid FrameID = Guid.Empty;
        public Guid WorkflowID = Guid.Empty;               //Empty for Printer
        public Guid PrinterID = Guid.Empty;
        public Guid JobID = Guid.Empty;
        public bool ShowInOverview;
    }

    /// <summary>
    /// This class represents the Workflow, but without Open / Add files. It is only used in the GUI
    /// </summary>
    public class WorkflowLight
    {
        public Guid ID;
        public String Name;
        public Guid ProofStandardID;
        /// <summary>
        /// Created with the object, so the list is not null unless it is replaced.
        /// </summary>
        public List<WorkflowPrinterSettingsLight> WorkflowPrinterSettingsLight = new List<WorkflowPrinterSettingsLight>();

    }

    /// <summary>
    /// This class represents the Printer Settings in the Workflow, but without Open / Add files. It is only used in the GUI
    /// </summary>
    public class WorkflowPrinterSettingsLight
    {
        public Guid PrinterID;
        public bool InUse;
        public String StandardVersion;
    }
}
