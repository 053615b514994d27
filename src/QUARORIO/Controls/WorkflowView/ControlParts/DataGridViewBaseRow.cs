/*
 * Abstract grid row that holds the identifiers, row kind, two file counts, a Guid-keyed text map
 * and a list of inactive output ids, all passed in through the constructor. ID, HFID, RowType and
 * both collections are read-only after construction. Total and OverallTotal are virtual so derived
 * rows can refresh a display cell whenever a count is assigned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Enums;

namespace QUARORIO.Controls.WorkflowView.ControlParts
{
    public abstract class DataGridViewBaseRow : DataGridViewRow
    {

        #region Variables

        private Guid _id;
        private Guid _hfId;

        private RowType _rowType;

        private int _total;
        private int _overallTotal;

        private Dictionary<Guid, string> _cellValues;
        private List<Guid> _inactiveOutputIDs;

        #endregion

        #region Constructor

        /// <summary>
        /// The dictionary and list references are stored as given, so the caller's later changes
        /// show through CellValues and InactiveOutputIDs; header and recognized rows pass null for
        /// both.
        /// </summary>
        public DataGridViewBaseRow(Guid id, Guid hfId, RowType rowType, int total, int overallTotal, Dictionary<Guid, string> cellValues, List<Guid> inactiveOutputIds)
        {
            _id = id;
            _hfId = hfId;
            _rowType = rowType;
            _total = total;
            _overallTotal = overallTotal;

            _cellValues = cellValues;
            _inactiveOutputIDs = inactiveOutputIds;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Id of unit represented by a row
        /// </summary>
        public Guid ID { get { return _id; } }

        public Guid HFID { get { return _hfId; } }
        
        public RowType RowType { get { return _rowType; } }

        /// <summary>
        /// The base setter only stores the value; overrides add the cell refresh.
        /// </summary>
        public virtual int Total { get { return _total; } set { _total = value; } }

        public virtual int OverallTotal { get { return _overallTotal; } set { _overallTotal = value; } }

        public Dictionary<Guid, string> CellValues { get { return _cellValues; } }

        public List<Guid> InactiveOutputIDs { get { return _inactiveOutputIDs; } }

        #endregion
    }
}
