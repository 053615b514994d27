/*
 * Supplies a placeholder calibration profile and a shared in-memory table that a table control can
 * show and edit without real measurement data. DummyProfile answers every profile, data and
 * calculation call with fixed results. On construction it builds fourteen columns in four groups
 * and takes the HashTableSource singleton as its data. HashTableSource is filled once with 1296
 * rows of fourteen random integers, keyed by CMYK level tuples. Every read and write goes through
 * a string key built from the row position, under a lock on the hashtable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

using ValleTro.Controls.Table.Elements;
using QUARORIO.Shared.Measurement;
using QUARORIO.Shared.Tools;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.BasicTypes.States;
using QUARORIO.Measurement;
using QUARORIO.ColorDomain;

namespace QUARORIO.Dialogs.CaliWizard
{
    /// <summary>
    /// Implements three profile interfaces with fixed answers: Open and Save do nothing, and no
    /// call changes the table data.
    /// </summary>
    public class DummyProfile : IProfile, IProfileData, IProfileCalculations
    {
        #region Profile Members

        private IMeasureState _measureState = null;
        public IMeasureState MeasureState
        {
            get { return _measureState; }
            set { _measureState = value; }
        }

        private string _fileName = "";
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>
        /// Defaults to Mx3Profile until a caller sets another type.
        /// </summary>
        private ProfileType _type = ProfileType.Mx3Profile;
        public ProfileType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public bool IsTemporary
        {
            get;
            set;
        }

        /// <summary>
        /// Returns this same instance rather than a new one, so the "new" profile shares every
        /// field and the table with the caller's profile.
        /// </summary>
        public IProfile CreateNew()
        {
            return this;
        }

        public void Open()
        { }

        public void Save() { }

        /// <summary>
        /// Never writes a file; it always returns an error result built from a
        /// NotImplementedException, whatever fileName is.
        /// </summary>
        public IQuarorioResult SaveAs(string fileName)
        {
            return QuarorioResultFactory.GetErrorFromException(new NotImplementedException());
        }

        #endregion

        #region IProfileData Members

        public bool HasDetails
        {
            // Always true. The constructor fills both the columns and the data source, so both are
            // non-null unless a caller replaces them.
            get { return true; }
        }

        private ITableSource _tableSource;
        public ITableSource TableSource
        {
            get { return _tableSource; }
            set { _tableSource = value; }
        }

        private GroupCollection _columns;
        public GroupCollection TableColumns
        {
            get { return _columns; }
            set { _columns = value; }
        }


        #endregion

        #region constructor

        /// <summary>
        /// Columns are built per instance, but the data source is the process-wide singleton.
        /// Replacing TableSource on one profile leaves others alone, while editing cells changes
        /// rows that every profile sees.
        /// </summary>
        public DummyProfile()
            : base()
        {
            _columns = CreateColumns();

            _tableSource = CreateDataSource();
        }


        #endregion constructor

        #region private methods
        /// <summary>
        /// Column IDs run 0 to 13 across the four groups and index directly into each
        /// fourteen-value row of HashTableSource. GetTableData returns a null cell for any ID of 14
        /// or more.
        /// </summary>
        private GroupCollection CreateColumns()
        {
            GroupCollection rez = new GroupCollection();
            Group group1 = new Group();
            group1.ID = 0;
            group1.DisplayName = "Colors";

            // Only the Cyan column gets an explicit BackColor and ForeColor here.
            Column Cyan = new Column(0, "Cyan", Color.LightCyan);
            Cyan.BackColor = Color.Cyan; Cyan.ForeColor = Color.Black;
            Column Magenta = new Column(1, "Magenta", Color.Magenta);
            Column Yellow = new Column(2, "Yellow", Color.Yellow);
            Column Black = new Column(3, "Black", Color.Gray);
            group1.Columns.Add(Cyan); group1.Columns.Add(Magenta);
            group1.Columns.Add(Yellow); group1.Columns.Add(Black);

            Group group2 = new Group();
            group2.ID = 1;
            group2.DisplayName = "Target values";
            // The target and current groups both use the headers L, a and b. Columns are told
            // apart by their IDs, 4–6 and 7–9, not by name.
            Column L = new Column(4, "L");
            Column a = new Column(5, "a");
            Column b = new Column(6, "b");
            group2.Columns.Add(L); group2.Columns.Add(a); group2.Columns.Add(b);

            Group group3 = new Group();
            group3.ID = 2;
            group3.DisplayName = "Current values";
            Column L2 = new Column(7, "L");
            Column a2 = new Column(8, "a");
            Column b2 = new Column(9, "b");
            group3.Columns.Add(L2); group3.Columns.Add(a2); group3.Columns.Add(b2);

            Group group4 = new Group();
            group4.ID = 3;
            group4.DisplayName = "Comparasion";
            Column Delta = new Column(10, "ΔE");
            Column DeltaL = new Column(11, "ΔL");
            Column DeltaA = new Column(12, "ΔA");
            Column DeltaB = new Column(13, "ΔB");
            group4.Columns.Add(Delta); group4.Columns.Add(DeltaL);
            group4.Columns.Add(DeltaA); group4.Columns.Add(DeltaB);

            rez.Add(group1); rez.Add(group2); rez.Add(group3); rez.Add(group4);
            return rez;
        }

        private ITableSource CreateDataSource()
        {
            // Returns the shared instance, whose rows were filled once when HashTableSource was
            // initialized.
            return HashTableSource.Instance;
        }

        public ColorDomain.DeviceType MeasurementDeviceType
        {
            get
            {
 	            return DeviceType.DummyType;
            }
        }

        /// <summary>
        /// These measurement and calculation members ignore their arguments and report success, so
        /// the table keeps its random fill.
        /// </summary>
        public bool SetMeasuredValues(IChart chart)
        {
 	        return true;
        }

        public IQuarorioResult SetMeasuredValues(byte[] data)
        {
 	        return QuarorioResultFactory.GetSuccess();
        }

        public IQuarorioResult SetMeasuredValues(MeasurementDataWrapper data)
        {
 	        return QuarorioResultFactory.GetSuccess();
        }

        public bool CalculateErrorValues()
        {
 	        return true;
        }

        public bool CalculateTargetValues()
        {
 	        return true;
        }

        public bool CalculatePrelinPartErrorValues(PreLinType desiredPrelinPart, int nCount, t_labResult[] pResults)
        {
 	        return true;
        }

        #endregion private methods
    }

    #region DummyHasTable

    /// <summary>
    /// Stores rows in a Hashtable keyed by a string formed from the position array. Every member
    /// that touches the table locks SyncRoot, so calls from different threads are serialized.
    /// </summary>
    public class HashTableSource : ITableSource
    {
        #region Singleton
        /// <summary>
        /// Created by the static field initializer, so the random fill runs once per application
        /// domain, no later than the first access to Instance.
        /// </summary>
        private static HashTableSource _instance = new HashTableSource();
        public static HashTableSource Instance
        {
            get 
            {
                return _instance;
            }
        }
        #endregion Singleton
        #region constructor
        private HashTableSource()
        {
            // The capacity 1296 equals 6×6×6×6, the number of rows FillTableSource adds for six
            // levels of each of four inks.
            _tableSource = new Hashtable(1296);
            FillTableSource();       
        }
        #endregion constructor

        #region ITableSource Members

        public RowCollection GetRowHeaders()
        {
            throw new Exception("Not implemented.");
        }

        private Hashtable _tableSource;

        /// <summary>
        /// Gets the value at the specified rowIndex and columnID.
        /// </summary>
        /// <param name="position">An array of objects specific to a row in the table. It is used 
        /// in the implementation of ITableSource to determine a method for retrieving table data.</param>
        /// <param name="columnID">An object that uniquely identifies a column in this group. It is used 
        /// in the implementation of ITableSource to determine a method for retrieving table data.</param>
        public Cell GetTableData(object[] position, object columnID)
        {
            // Returns null when no row exists for the key, or when the column index is past the
            // row's end, e.g. column 14 of a fourteen-value row.
            Cell resultCell = null;
            string hashKey = GetHashKey(position);
            lock (_tableSource.SyncRoot)
            {
                object[] row = (object[])_tableSource[hashKey];
                if (null != row)
                {
                    // columnID must be a boxed int; any other type throws InvalidCastException.
                    int colIdx = (int)columnID;
                    if (colIdx < row.Length)
                    {
                        // The cell receives only the stored value, not the row array, so changes
                        // made on the Cell are not written back. Rows change only through
                        // SetTableData.
                        resultCell = new Cell(typeof(Int32),
                                2, -100, 100, 5, row[colIdx], true);
                        resultCell.ForeColor = Color.Black;                                              
                    }
                }
            }
            return resultCell;
        }

        /// <summary>
        /// Overwrites one value inside the existing row array. An unknown row key, or a column
        /// index past the row's end, is ignored, so this overload never creates rows.
        /// </summary>
        public void SetTableData(object[] position, object columnID, object newValue)
        {
            string hashKey = GetHashKey(position);
            lock (_tableSource.SyncRoot)
            {
                object[] row = (object[])_tableSource[hashKey];
                if (null != row)
                {
                    int colIdx = (int)columnID;
                    if (colIdx < row.Length)
                    {
                        row[colIdx] = newValue;
                    }
                }
            }
        }

        /// <summary>
        /// Sets all values for the given position
        /// </summary>
        /// <param name="position">An array of objects specific to a row in the table. It is used in the implementation of ITableSource to determine a method for setting table data.</param>
        /// <param name="newRow">array of values for the new Row at the specified position.</param>
        public void SetTableData(object[] position, object[] newRow)
        {
            // Replaces or inserts the whole row under its key; a null newRow removes it instead,
            // and removing an absent key does nothing.
            string hashKey = GetHashKey(position);
            lock (_tableSource.SyncRoot)
            {
                if (newRow != null)
                {
                    // Hashtable.Add throws on an existing key, so existing rows are replaced
                    // through the indexer instead.
                    if (_tableSource.ContainsKey(hashKey))
                        _tableSource[hashKey] = newRow;
                    else
                        _tableSource.Add(hashKey, newRow);

                }
                else
                {
                    // This happens when a row is deleted
                    _tableSource.Remove(hashKey);
                }
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Produces one line per row as "key: v1, v2, ..., ", with a comma after the last value
        /// too. Rows appear in the hashtable's enumeration order, not in fill order.
        /// </summary>
        public override string ToString()
        {
            string all = "";
            lock (_tableSource.SyncRoot)
            {
                foreach (string s in _tableSource.Keys)
                {
                    object[] values = (object[])_tableSource[s];
                    all += s + ": ";
                    foreach (object o in values)
                    {
                        all += o.ToString() + ", ";
                    }
                    all += Environment.NewLine;
                }
            }

            return all;
        }

        /// <summary>
        /// Concatenates every element right-aligned to at least two characters, so {0, 10, 20, 100}
        /// gives " 01020100". A lookup hits an existing row only when it passes the same values in
        /// the same order as the fill.
        /// </summary>
        private string GetHashKey(object[] rowID)
        {
            string hashKey = "";
            foreach (object o in rowID)
            {
                hashKey += string.Format("{0,2:G}", (object)o);
            }
            return hashKey;
        }

        private void FillTableSource()
        {
#pragma warning disable SpellCheckingInspection
            int[] Cyan = new int[] { 0, 10, 20, 40, 70, 100 };
            int[] Magenta = new int[] { 0, 10, 20, 40, 70, 100 };
            int[] Yellow = new int[] { 0, 10, 20, 40, 70, 100 };
            int[] Black = new int[] { 0, 10, 20, 40, 70, 100 };
#pragma warning restore SpellCheckingInspection

            // The Random has no fixed seed, so the values differ between runs. Next(0, 100) yields
            // 0 to 99 because its upper bound is exclusive.
            Random r = new Random();
            lock (_tableSource.SyncRoot)
            {
                foreach (int c in Cyan)
                {
                    foreach (int m in Magenta)
                    {
                        foreach (int y in Yellow)
                        {
                            foreach (int b in Black)
                            {
                                string hashKey = GetHashKey(new object[] { c, m, y, b });
                                // Fourteen values per row, one for each column ID 0–13 that
                                // DummyProfile defines.
                                object[] values = new object[] { r.Next(0, 100), r.Next(0, 100), r.Next(0, 100), r.Next(0, 100),
                                                           r.Next(0, 100), r.Next(0, 100), r.Next(0, 100), r.Next(0, 100),
                                                           r.Next(0, 100), r.Next(0, 100), r.Next(0, 100), r.Next(0, 100),
                                                           r.Next(0, 100), r.Next(0, 100)};
   
                                _tableSource.Add(hashKey, values);
                            }
                        }
                    }                
                }            
            }
        }
        #endregion methods

    }
    #endregion DummyHasTable
}
