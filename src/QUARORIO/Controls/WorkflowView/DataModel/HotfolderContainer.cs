/*
 * Holds one hotfolder row of the overview together with the workflows nested under it. The ID is
 * fixed at construction. Workflows always returns the same list, which callers fill, while
 * CellValues can be replaced outright.
 */
using System;
using System.Collections.Generic;

using QUARORIO.Types;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class HotfolderContainer : Interfaces.IHotfolderContainer
    {
        #region Fields

        private readonly Guid _id;
        private string _name;
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        private int _recognizedFiles;
        private int _unrecognizedFiles;
        private List<Interfaces.IWorkflowContainer> _workflows;
        private bool _isCollapsed;
        /// <summary>
        /// Cell texts keyed by Guid; the constructor starts this empty, so readers need no null
        /// check until the setter stores null.
        /// </summary>
        private Dictionary<Guid, string> _cellVaules;
        private int _overallTotal;
        private int _total;
        private HotfolderType _hotfolderType;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// No check is made on the id, so Guid.Empty is accepted like any other value.
        /// </summary>
        public HotfolderContainer(Guid id)
        {
            _id = id;
            _workflows = new List<Interfaces.IWorkflowContainer>();
            _cellVaules = new Dictionary<Guid, string>();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Starts as false, so a new hotfolder row shows expanded unless a caller collapses it.
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set { _isCollapsed = value; }
        }

        public Guid ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Until set, this holds the enum's zero value.
        /// </summary>
        public HotfolderType HotfolderType
        {
            get { return _hotfolderType; }
            set { _hotfolderType = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Null until a caller sets it.
        /// </summary>
        public string Path { get; set; }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public int RecognizedFiles
        {
            get { return _recognizedFiles; }
            set { _recognizedFiles = value; }
        }

        public int UnrecognizedFiles
        {
            get { return _unrecognizedFiles; }
            set { _unrecognizedFiles = value; }
        }

        public List<Interfaces.IWorkflowContainer> Workflows
        {
            get { return _workflows; }
        }

        public Dictionary<Guid, string> CellValues
        {
            get { return _cellVaules; }
            set { _cellVaules = value; }
        }

        /// <summary>
        /// OverallTotal and Total are stored as given; nothing here derives them from the file
        /// counts or the workflows.
        /// </summary>
        public int OverallTotal
        {
            get { return _overallTotal; }
            set { _overallTotal = value; }
        }

        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }

        #endregion Properties
    }
}
