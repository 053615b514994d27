using System.Windows.Forms;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Flow panel that stacks its controls from top to bottom without wrapping and stretches each
    /// one to the full inner width (less its margins), also when the vertical scroll bar appears.
    /// </summary>
    public class TopDownFullWidthPanel : FlowLayoutPanel
    {
        public TopDownFullWidthPanel()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Mono counts a shown vertical scroll bar in the client size, and shows it only after the
            // layout: it is there when the controls are higher than the panel.
            bool verticalScrollBar = AutoScroll && PreferredSize.Height > ClientSize.Height;
            int width = ClientSize.Width - (verticalScrollBar ? SystemInformation.VerticalScrollBarWidth : 0) - Padding.Horizontal;
            foreach (Control control in Controls)
            {
                int controlWidth = width - control.Margin.Horizontal;
                if (controlWidth > 0 && control.Width != controlWidth)
                    control.Width = controlWidth;
            }
            base.OnLayout(levent);
        }
    }
}
