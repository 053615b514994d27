/*
 * Holds one workflow row beneath a hotfolder, tied to it only by the HFID value. It carries a
 * status, Guid-keyed cell texts, a list of inactive output Guids and a SequenceNumber.
 * WorkflowContainerComparer orders rows by that SequenceNumber. All members are freely settable,
 * including the collections.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.Controls.WorkflowView.DataModel
{
    public class WorkflowContainer : Interfaces.IWorkflowContainer
    {
        #region Fields

        /// <summary>
        /// ID and HFID stay Guid.Empty until set.
        /// </summary>
        private Guid _id;
        private Guid _hfId;
        private string _name;
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        private string _standardName;
        /// <summary>
        /// Starts empty from the constructor; the setter may replace it with another list or with
        /// null.
        /// </summary>
        private List<Guid> _inactiveOutputIDs;
        private Dictionary<Guid, string> _cellValues;
        private int _total;
        private int _sequenceNumber;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Both collections start empty rather than null, so a fresh workflow can be read and
        /// filled at once.
        /// </summary>
        public WorkflowContainer()
        {
            _inactiveOutputIDs = new List<Guid>();
            _cellValues = new Dictionary<Guid, string>();
        }

        #endregion Constructors

        #region Properties

        public Guid ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public Guid HFID
        {
            get { return _hfId; }
            set { _hfId = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string StandardName
        {
            get { return _standardName; }
            set { _standardName = value; }
        }

        public List<Guid> InactiveOutputIDs
        {
            get { return _inactiveOutputIDs; }
            set { _inactiveOutputIDs = value; }
        }

        public Dictionary<Guid, string> CellValues
        {
            get { return _cellValues; }
            set { _cellValues = value; }
        }

        /// <summary>
        /// Stored as given; nothing here sums the cell values.
        /// </summary>
        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }

        /// <summary>
        /// Defaults to 0, so workflows never given a number all compare equal.
        /// </summary>
        public int SequenceNumber
        {
            get { return _sequenceNumber; }
            set { _sequenceNumber = value; }
        }

        #endregion Properties
    }
}
