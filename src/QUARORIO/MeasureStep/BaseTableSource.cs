using System;
using System.Drawing;
using System.Collections.Generic;

using ValleTro.Controls.Table.Elements;
using QUARORIO.Shared.Measurement;
using BasicTools;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Each row array is read by column position. The colour checks count from the end of the row,
    /// so ΔE must stay fourth from last and ΔL third from last.
    /// </summary>
    [Serializable]
    public class BaseTableSource : ITableSource
    {
        /// <summary>
        /// Contains the data for each row in table.
        /// The key is the number of row shown in table and value is a array of objects witch contains: 
        /// Cyan, Magenta, Yellow, Black, L, A, B, ΔE, ΔL, ΔA, ΔB
        /// </summary>
        protected Dictionary<int, object[]> _tableSource;
        protected IMeasureCondition _thresholds;

        protected BaseTableSource() { }

        public BaseTableSource(IMeasureCondition thresholds)
        {
            _thresholds = thresholds;
            _tableSource = new Dictionary<int, object[]>();
        }

        public BaseTableSource(IMeasureCondition thresholds, int nRows)
            : this(thresholds)
        {
            // This replaces the dictionary built by the chained constructor, only so that it is
            // created with capacity for nRows.
            _tableSource = new Dictionary<int, object[]>(nRows);
        }

        /// <summary>
        /// Adds the specified key and value to this data source.
        /// </summary>
        /// <param name="index">The key of the data row to add.</param>
        /// <param name="row">The data for the row being added.</param>
        public void Add(int index, object[] row)
        {
            // Throws if the index is already present; use SetTableData to replace a row.
            _tableSource.Add(index, row);
        }

        /// <summary>
        /// Gets the value at the specified rowIndex and columnID. A cell with backcolor and forecolor calculated for 
        /// color patches part of table
        /// </summary>
        /// <param name="position">An array of objects specific to a row in the table. It is used 
        /// in the implementation of ITableSource to determine a method for retrieving table data.</param>
        /// <param name="columnID">An object that uniquely identifies a column in this group. It is used 
        /// in the implementation of ITableSource to determine a method for retrieving table data.</param>
        public Cell GetTableData(object[] position, object columnID)
        {
            Cell resultCell = null;

            // Only the first element of position is used, and it must be a boxed int.
            int index = (int)position[0];

            if (_tableSource.ContainsKey(index))
            {
                object[] row = _tableSource[index];
                if (row != null)
                {
                    int colIdx = (int)columnID;
                    // A column past the end of the row, or an unknown row index, gives a null cell
                    // instead of throwing.
                    if (colIdx < row.Length)
                    {
                        // The cell is typed as double, so every non-null value in a row must be a
                        // boxed double, or the colour casts below will fail.
                        resultCell = new Cell(typeof(double), 2, double.MinValue, double.MaxValue, 0.0d, row[colIdx], true);

                        resultCell.ForeColor = GetCellForeColor(colIdx, row);
                        resultCell.BackColor = GetCellBackColor(colIdx, row);

                        resultCell.ReadOnly = true;
                    }
                }
            }

            return resultCell;
        }

        /// <summary>
        /// Set the new value for the given position and column ID
        /// </summary>
        /// <param name="position">An array of objects specific to a row in the table. It is used in the implementation 
        /// of ITableSource to determine a method for setting table data.</param>
        /// <param name="columnID">An object that uniquely identifies a column in this group. It is used in the 
        /// implementation of ITableSource to determine a method for setting table data</param>
        /// <param name="newValue">The new Value for the cell </param>
        public void SetTableData(object[] position, object columnID, object newValue)
        {
            int index = (int)position[0];
            // Unlike GetTableData, an unknown index throws KeyNotFoundException here.
            object[] row = _tableSource[index];
            if (row != null)
            {
                int colIdx = (int)columnID;
                if (colIdx < row.Length)
                {
                    row[colIdx] = newValue;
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
            int index = (int)position[0];

            if (newRow != null)
            {
                if (_tableSource.ContainsKey(index))
                    _tableSource[index] = newRow;
                else
                    _tableSource.Add(index, newRow);
            }
            else
            {
                // This happens when a row is deleted
                _tableSource.Remove(index);
            }
        }

        /// <summary>
        /// Gets the Table Rows
        /// </summary>
        public RowCollection GetRowHeaders()
        {
            RowCollection rows = new RowCollection();
            // Headers are numbered 0 to Count-1, so they match the dictionary keys only when rows
            // were added with consecutive keys from 0.
            for (int i = 0; i < _tableSource.Count; i++)
            {
                Row row = new Row(i, i.ToString());
                rows.Add(row);
            }
            return rows;
        }

        protected virtual Color GetCellForeColor(int colIndex, object[] row)
        {
            if (row[colIndex] == null)
                return Color.Black;

            double val = (double)row[colIndex];

            // The fourth column from the end is ΔE. For example, in an 11-column row this is index
            // 7. Only patches that are not pure black are checked against the ΔE limit.
            if (colIndex == row.Length - 4)
            {
                if (!IsBlackValue(row))
                {
                    // A missing threshold key means no limit, so the cell stays black.
                    if (_thresholds.CurrentThresholds.ContainsKey("CaliWizardMaxDeltaErrorKey") && _thresholds.CurrentThresholds["CaliWizardMaxDeltaErrorKey"] < val)
                        return Color.Red;
                }
            }
            else if (colIndex == row.Length - 3)
            {
                if (IsBlackValue(row))
                    if (_thresholds.CurrentThresholds.ContainsKey("CaliWizardMaxLuminanceDeltaErrorKey") && _thresholds.CurrentThresholds["CaliWizardMaxLuminanceDeltaErrorKey"] < val)
                        return Color.Red;
            }
            return Color.Black;
        }

        protected virtual Color GetCellBackColor(int colIndex, object[] row)
        {
            // Only the first column is tinted, using the CMYK values from columns 1 to 4, which
            // must all hold doubles.
            if (colIndex == 0)
            {
                double cyan = (double)row[1];
                double magenta = (double)row[2];
                double yellow = (double)row[3];
                double black = (double)row[4];

                return ColorTool.CMYK2Color(cyan, magenta, yellow, black);
            }
            
            return Color.Empty;
        }

        protected virtual bool IsBlackValue(object[] row)
        {
            double cyan = (double)row[1];
            double magenta = (double)row[2];
            double yellow = (double)row[3];
            double black = (double)row[4];

            // A patch counts as black only when C, M and Y are exactly 0 and K is above 0. Paper
            // white, with all four at 0, does not count.
            return cyan == 0d && magenta == 0d && yellow == 0d && black > 0d;
        }

        public override string ToString()
        {
            string tableText = string.Empty;

            foreach (KeyValuePair<int, object[]> row in _tableSource)
            {
                tableText += row.Key + ": ";
                foreach (object cellValue in row.Value)
                {
                    try
                    {
                        // Only double values are printed. Null and non-double entries are skipped.
                        if (cellValue != null && cellValue is double)
                            tableText += string.Format("{0:F} ", (double)cellValue);
                    }
                    catch (Exception)
                    {
                    }
                }
                tableText += Environment.NewLine;
            }

            return tableText;
        }
    }
}
