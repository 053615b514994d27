namespace QUARORIO.Controls
{
    /// <summary>
    /// Handler of <see cref="IDataGridItemChanged.ItemChanged"/>: the item that changed and the
    /// index of the changed column, -1 for the whole item.
    /// </summary>
    public delegate void DataGridViewListChangedDelegate(object sender, int index);

    /// <summary>
    /// A row object of a <see cref="DataGridViewList{T}"/> that reports its own changes, so the
    /// list can tell the grid and its listeners.
    /// </summary>
    public interface IDataGridItemChanged
    {
        event DataGridViewListChangedDelegate ItemChanged;
    }
}
