namespace QUARORIO.CP.Printer
{
    /// <summary>
    /// An item found by a printer search.
    /// </summary>
    public interface ICommsItem
    {
        /// <summary>
        /// Gets the display text.
        /// </summary>
        string Display { get; }

        /// <summary>
        /// The item as a string.
        /// </summary>
        string ToString();
    }
}
