using QUARORIO.CP.GUIElements;
using System;

namespace QUARORIO.CP.GUIElements.WorkflowTab.Temp
{
    /// <summary>
    /// Defines one listview item. usually does not change
    /// </summary>
    public class LItem
    {
        public readonly Guid ID; // Id of item object in Database
        public readonly string Name; // Name of item in database

        public LItem(Guid id, string name) { ID = id; Name = name;  }

        /// <summary>
        /// List controls display an item through ToString, so the database name is what appears in
        /// the list.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
