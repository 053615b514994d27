/*
 * BiDirItemBase subclass that pairs a display name with an integer table height. The parameterless
 * constructor leaves the height at -1. The two-argument constructor passes the name to the base
 * and also stores it in mDisplayName.
 */
#region Using directives

using System.Data.SqlTypes;

#endregion

namespace QUARORIO.CP.Printer
{
    public class TableHeightBiDirItem : BiDirItemBase
    {
        int _tableHeight = -1;
        public int TableHeight
        {
            get { return _tableHeight; }
            set
            {
                _tableHeight = value;
            }
        }

        public TableHeightBiDirItem()
        {
        }

        public TableHeightBiDirItem(string tableStringName, int tableHeight)
            : base(tableStringName)
        {
            mDisplayName = tableStringName;
            _tableHeight = tableHeight;
        }
    }
}
