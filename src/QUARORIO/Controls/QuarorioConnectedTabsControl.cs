namespace QUARORIO.Controls
{
    /// <summary>
    /// <see cref="QuarorioTabControl"/> whose selected tab is drawn joined to the content area:
    /// framed on three sides and without a line between it and the content.
    /// </summary>
    public class QuarorioConnectedTabsControl : QuarorioTabControl
    {
        /// <summary>
        /// The selected tab is joined to the content area.
        /// </summary>
        protected override bool ConnectSelectedTab
        {
            get { return true; }
        }
    }
}
