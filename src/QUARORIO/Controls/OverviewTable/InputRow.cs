/*
 * Models one child row of the overview table. It holds cell text keyed by column Guid, a workflow
 * status and totals. Property setters report through OnChange, and cell edits report through
 * RowChanged. InputID, Caption, Total and OverallTotal are virtual and their fields are protected,
 * so subclasses can change when change events fire. Clear and GetCell mirror InputGroupRow.
 */
using System;
using System.Collections.Generic;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls.OverviewTable
{
    public class InputRow : IInputRow
    {
        /// <summary>
        /// Protected so subclasses can override the properties and still read and write the stored
        /// values.
        /// </summary>
        protected Guid _inputID;
        protected string _caption;
        private Dictionary<Guid, string> _cellValues;
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        protected int _total;
        protected int? _overallTotal;

        private List<Guid> _activeOutputIDs;

        public virtual Guid InputID
        {
            get
            {
                return _inputID;
            }
            set
            {
                var oldInputID = _inputID;
                _inputID = value;
                // Raised on every set; NotRecognizedFilesInputRow and RecognizedFilesInputRow
                // override this and raise nothing.
                OnChanged(new PropertyChangedEventArgs("InputID", oldInputID, _inputID));
            }
        }

        public virtual string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                var oldCaption = _caption;
                _caption = value;
                // No event when the previous caption was null, so the first assignment is silent.
                if (oldCaption != null)
                    OnChanged(new PropertyChangedEventArgs("Caption", oldCaption, _caption));
            }
        }

        public Dictionary<Guid, string> CellValues
        {
            // The live dictionary; new columns are added through it, since UpdateCell never adds
            // keys.
            get
            {
                return _cellValues;
            }
        }

        public List<Guid> InactiveOutputIDs
        {
            get
            {
                return _activeOutputIDs;
            }
        }

        public QuarorioControlConstants.OverviewWorkFlowState Status
        {
            get
            {
                return _status;
            }
            set
            {
                var oldStatus = _status;
                _status = value;
                OnChanged(new PropertyChangedEventArgs("Status", oldStatus, _status));
            }
        }

        public virtual int Total
        {
            get
            {
                return _total;
            }
            set
            {
                var oldTotal = _total;
                _total = value;
                // Raised on every set, even when the value is unchanged; the two file subclasses
                // raise only on a real change.
                OnChanged(new PropertyChangedEventArgs("Total", oldTotal, _total));
            }
        }

        public virtual int? OverallTotal
        {
            get
            {
                return _overallTotal;
            }
            set
            {
                var overallTotal = _overallTotal;
                _overallTotal = value;
                // Raised on every set, including a change to or from null.
                OnChanged(new PropertyChangedEventArgs("OverallTotal", overallTotal, _overallTotal));
            }
        }

        public void Clear()
        {
            // Key snapshot, so nulling values does not write to the dictionary while enumerating
            // its keys. Keys stay and no event is raised.
            var colIds = new Guid[_cellValues.Keys.Count];
            _cellValues.Keys.CopyTo(colIds, 0);

            foreach (var key in colIds)
            {
                _cellValues[key] = null;
            }
        }

        public InputRow()
        {
            _cellValues = new Dictionary<Guid, string>();
            _activeOutputIDs = new List<Guid>();
        }

        public event EventHandler<PropertyChangedEventArgs> OnChange;

        protected virtual void OnChanged(PropertyChangedEventArgs e)
        {
            if (OnChange != null)
                OnChange(this, e);
        }

        public event EventHandler<EventArgs> RowChanged;

        protected virtual void OnRowChanged(EventArgs e)
        {
            if (RowChanged != null)
                RowChanged(this, e);
        }

        public string GetCell(Guid columnGuid)
        {
            string returnValue = null;

            // Linear scan by key; null for a missing column or a cleared cell.
            foreach (var cell in _cellValues)
            {
                if (columnGuid == cell.Key)
                {
                    returnValue = cell.Value;
                    break;
                }
            }

            return returnValue;
        }

        public bool RemoveCell(Guid columnGuid)
        {
            return UpdateCell(columnGuid, null);
        }

        public bool UpdateCell(Guid columnGuid, string newValue)
        {
            // Returns false without an event when the column key is absent. RemoveCell uses this
            // to null a value while keeping the key.
            var updated = false;
            foreach (var cell in _cellValues)
            {
                if (cell.Key == columnGuid)
                {
                    _cellValues[cell.Key] = newValue;
                    updated = true;
                    OnRowChanged(new EventArgs());
                    break;
                }
            }

            return updated;
        }
    }

}
