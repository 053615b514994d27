namespace QUARORIO.Controls
{
    /// <summary>
    /// Handler of a click on a <see cref="QUARORIOTabButton"/>: the button, its description and
    /// the command id it was created with.
    /// </summary>
    public delegate void TabActionHandler(object sender, string descr, string id);
}
