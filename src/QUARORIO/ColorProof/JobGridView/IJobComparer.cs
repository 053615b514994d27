using System.Collections.Generic;

namespace QUARORIO.ColorProof.JobGridView
{
    /// <summary>
    /// Comparer of the job list for one column; the grid creates it from the column's comparer
    /// type with the property name and the sort order.
    /// </summary>
    public interface IJobComparer<T> : IComparer<T>
    {
    }
}
