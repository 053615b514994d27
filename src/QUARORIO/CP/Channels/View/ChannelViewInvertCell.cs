namespace QUARORIO.CP.Channels.View
{
    /// <summary>
    /// Invert check box of a channel row; shown, and committed at once, like the enable box.
    /// </summary>
    internal class ChannelViewInvertCell : ChannelViewEnableCell
    {
    }
}
