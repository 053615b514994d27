/*
 * Models one collapsible group row in the overview table. It holds cell text keyed by column Guid,
 * a workflow status, totals and an ordered collection of child InputRow objects. Property setters
 * report through OnChange. Adding, removing or moving child rows and editing cells report through
 * RowChanged, and AddSubRowNoChangedEventFollows sends a NoRefreshEventArgs there instead of a
 * plain EventArgs. Children are looked up by InputID, or by runtime type for the recognized and
 * not-recognized rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls.OverviewTable
{
    public class InputGroupRow : IInputGroupRow
    {
        private Image _collapseImage;
        private Image _expandImage;
        private bool _isExpanded;
        private Guid _inputID;
        private string _caption;
        /// <summary>
        /// Keys are column Guids. UpdateCell and RemoveCell only touch keys already present, so
        /// columns have to be added through CellValues.
        /// </summary>
        private Dictionary<Guid, string> _cellValues;
        private QuarorioControlConstants.OverviewWorkFlowState _status;
        private int _total;
        private int? _overallTotal;
        private List<Guid> _activeOutputIDs;

        //Contains InputRows Child of this InputGroupRow
        private Collection<InputRow> _inputRows;

        public Image CollapseImage
        {
            get
            {
                return _collapseImage;
            }
            set
            {
                var oldCollapseImage = _collapseImage;
                _collapseImage = value;
                // OnChange is raised only when an image was already set, so the first assignment
                // is silent.
                if (oldCollapseImage != null)
                    OnChanged(new PropertyChangedEventArgs("CollapseImage", oldCollapseImage, _collapseImage));
            }
        }

        public Image ExpandImage
        {
            get
            {
                return _expandImage;
            }
            set
            {
                var oldExpandImage = _expandImage;
                _expandImage = value;
                // Same rule as CollapseImage: no event for the first assignment.
                if (oldExpandImage != null)
                    OnChanged(new PropertyChangedEventArgs("ExpandImage", oldExpandImage, _expandImage));
            }
        }

        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // Setting this raises no event.
                _isExpanded = value;
            }
        }

        public Guid InputID
        {
            get
            {
                return _inputID;
            }
            set
            {
                var oldInputID = _inputID;
                _inputID = value;
                // Raised on every set, even when the Guid is unchanged.
                OnChanged(new PropertyChangedEventArgs("InputID", oldInputID, _inputID));
            }
        }

        public string Caption
        {
            get
            {
                return _caption;
            }
            set
            {
                var oldCaption = _caption;
                _caption = value;
                // The first assignment, from null, is silent; later ones always raise, even with
                // an equal string.
                if (oldCaption != null)
                    OnChanged(new PropertyChangedEventArgs("Caption", oldCaption, _caption));
            }
        }

        public Dictionary<Guid, string> CellValues
        {
            // Returns the live dictionary, so changes made through it raise no event.
            get{ return _cellValues; }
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
                // Raised on every set, even when the state is unchanged.
                OnChanged(new PropertyChangedEventArgs("Status", oldStatus, _status));
            }
        }

        public int Total
        {
            get
            {
                return _total;
            }
            set
            {
                // Total and OverallTotal are stored without raising OnChange here, unlike
                // InputRow.
                _total = value;
            }
        }

        public int? OverallTotal
        {
            get
            {
                return _overallTotal;
            }
            set
            {
                _overallTotal = value;
            }
        }

        public List<Guid> InactiveOutputIDs
        {
            get { return _activeOutputIDs; }
        }

        public Collection<InputRow> InputRows
        {
            get{ return _inputRows; }
        }

        public InputGroupRow()
        {
            _cellValues = new Dictionary<Guid, string>();
            _inputRows = new Collection<InputRow>();

            _activeOutputIDs = new List<Guid>();
        }

        public void AddSubRow(InputRow inputRow)
        {
            if (InputRows.Count > 0)
                InputRows.Insert(Math.Max(0, InputRows.Count - 2), inputRow); //sort asc bug fix
            OnRowChanged(new EventArgs());
        }

        public void AddSubRowNoChangedEventFollows(InputRow inputRow)
        {
            if (InputRows.Count > 0)
                InputRows.Insert(Math.Max(0, InputRows.Count - 2), inputRow); //sort asc bug fix
            // Handlers can test for this NoRefreshEventArgs type to tell this call apart from
            // AddSubRow.
            EventArgs e = new NoRefreshEventArgs();
            OnRowChanged(e);
        }

        public bool RemoveSubRow(InputRow inputRow)
        {
            var removed = InputRows.Remove(inputRow);
            // RowChanged fires whether or not the row was found.
            OnRowChanged(new EventArgs());
            return removed;
        }

        public bool RemoveSubRow(Guid inputRowGuid)
        {
            var removed = false;
            foreach (var inputRow in InputRows)
            {
                // Guids are matched by their string form.
                if (inputRow.InputID.ToString().Equals(inputRowGuid.ToString()))
                {
                    removed = InputRows.Remove(inputRow);
                    // Stopping right after Remove keeps the foreach from going on over the changed
                    // collection.
                    break;
                }
            }
            OnRowChanged(new EventArgs());
            return removed;
        }

        public void MoveSubRow(Guid iInputRowGuid, int iNewPos)
        {
            // iNewPos may equal Count. A position outside 0..Count, or a Guid with no match,
            // changes nothing and raises no event.
            if (iNewPos >= 0 && iNewPos <= InputRows.Count)
            {
                for (var i = 0; i < InputRows.Count; i++)
                {
                    if (InputRows[i].InputID.ToString().Equals(iInputRowGuid.ToString()))
                    {
                        if (iNewPos == i) //at pos already
                            break;

                        var row = InputRows[i];
                        InputRows.Remove(row);
                        // The index is tested against the shortened list. With 3 rows, moving
                        // index 0 to 3 leaves 2 rows, so the row is inserted at 2, the end.
                        if (iNewPos < InputRows.Count)
                        {
                            InputRows.Insert(iNewPos, row);
                        }
                        else if (InputRows.Count > 0)
                        {
                            InputRows.Insert(InputRows.Count, row); //sort asc bug fix                            
                        }
                        else //not in rows list yet, add at end
                        {
                            InputRows.Add(row);
                        }
                        // RowChanged is raised only when a row actually moved.
                        OnRowChanged(new EventArgs());
                        break;
                    }
                }
            }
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

        public IInputRow GetInputRow(Guid inputRowGuid)
        {
            IInputRow inputRow = null;

            foreach (InputRow row in _inputRows)
            {
                // There is no break, so if several children share the Guid, the last one wins;
                // null if none match.
                if (row.InputID == inputRowGuid)
                    inputRow = row;
            }

            return inputRow;
        }
        /// <summary>
        /// Get only IInput row from the child assuming all are IInputrow even not recognized or recognized.
        /// </summary>
        /// <returns></returns>
        public Collection<IInputRow> GetInputRows()
        {
            // A new collection holding the same row references, so adding or removing here leaves
            // InputRows unchanged.
            Collection<IInputRow> objInputs = new Collection<IInputRow>();
            foreach (InputRow row in _inputRows)
            {                
                objInputs.Add(row);
            }
            return objInputs;
        }
        public NotRecognizedFilesInputRow GetNotRecognizedFilesInputRow()
        {
            NotRecognizedFilesInputRow inputRow = null;

            foreach (InputRow row in InputRows)
            {
                // The as cast yields null for other row types, so the loop stops at the first
                // NotRecognizedFilesInputRow; null if none exists.
                inputRow = row as NotRecognizedFilesInputRow;
                if (inputRow != null)
                    break;
            }

            return inputRow;
        }

        public RecognizedFilesInputRow GetRecognizedFilesInputRow()
        {
            RecognizedFilesInputRow inputRow = null;

            foreach (InputRow row in InputRows)
            {
                // Same first-match scan as above, for RecognizedFilesInputRow.
                inputRow = row as RecognizedFilesInputRow;
                if (inputRow != null)
                    break;
            }

            return inputRow;
        }

        public void Clear()
        {
            // Keys are copied into an array first, so the dictionary is not written to while its
            // key collection is being enumerated.
            var colIDs = new Guid[_cellValues.Keys.Count];
            _cellValues.Keys.CopyTo(colIDs, 0);

            foreach (var key in colIDs)            
            {
                // Keys are kept and values set to null, so columns survive the clear. No event is
                // raised.
                _cellValues[key] = null;
            }

            // Child rows keep their place; only their cell values are cleared.
            foreach (InputRow inputRow in InputRows)
            {
                inputRow.Clear();
            }
        }

        public string GetCell(Guid columnGuid)
        {
            // Null means either a missing column or a cleared cell; callers cannot tell which.
            string returnValue = null;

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
            // Returns false and raises nothing for a column Guid not already in CellValues; no key
            // is ever added.
            var updated = false;
            foreach (var cell in _cellValues)
            {
                if (cell.Key == columnGuid)
                {
                    _cellValues[cell.Key] = newValue;
                    updated = true;
                    OnRowChanged(new EventArgs());
                    // The break ends the enumeration right after the dictionary is written to.
                    break;
                }
            }

            return updated;
        }

        /// <summary>
        /// Carries no data; only its type is meaningful to RowChanged handlers.
        /// </summary>
        public class NoRefreshEventArgs : EventArgs
        {
            public NoRefreshEventArgs()
            {
            }
        }
    }
}
