using System;
using System.Windows.Forms;
using System.Drawing;
using BasicTools;
using QUARORIO.Controls.PropertyControls;

namespace QUARORIO.Controls
{
/// <summary>
/// Combo box that shows a tooltip beside a drop-down item whose text is wider than the control's
/// client area.
/// </summary>
public class QuarorioComboBoxWithToolTip: ComboBox
{

    //items whose text extends beyond the end
    //of the edit window are identified with a pop up tool-tip
    //win msg events occur very frequently
    #region PointOfInterest
    bool PointOfInterest(Point pt, IntPtr lbhWnd)
    {
        // GetWindowRect fills this in screen coordinates, matching the global mouse position it is
        // compared with.
        Rectangle r = new Rectangle(0, 0, 0, 0);
        if (!NativeOSCalls.GetWindowRect(lbhWnd, ref r))
            return false;
        if (r.Left <= pt.X && r.Right >= pt.X && r.Top <= pt.Y && r.Bottom >= pt.Y)
            return true;
        // Leaving the list area hides any tooltip still showing for an earlier item.
        _toolTip.Hide();
        return false;
    }

    //get the current item the mouse pointer is pointing at
    //use the scrollbar position of the drop-down list
    int IndexFromPoint(int Y, IntPtr lbhWnd, ref int offset)
    {
        //the index of the item is determined by the position
        //including visible and invisible area of the drop-down
        //list
        offset = NativeOSCalls.GetScrollPos(lbhWnd, NativeOSCalls.SB_VERT);

        //find the actual index of the item from the point
        int index = offset - 1;
        //above
        if (Math.Sign(Y) == -1)
            index += (int)Math.Ceiling((float)(DropDownHeight + Y) / (float)ItemHeight);
        //below
        else
            index += (int)Math.Ceiling((float)(Y - ClientSize.Height) / (float)ItemHeight);

        //return a valid index
        if ((index >= 0) && (index < Items.Count))
            return index;
            // Points that resolve outside 0..Items.Count-1 yield -1, which RefreshToolTip treats
            // as no item.
            return -1;
    }

    //refresh the tool-tip
    void RefreshToolTip(IntPtr lbhWnd)
    {
        // Derived combos can switch the item tool-tips off.
        if (!ToolTipsEnabled)
            return;

        //initialize the tool-tip if its null
        if (_toolTip == null)
            _toolTip = new ToolTipWindow();

        //
        //check if the mouse pointer is pointing to the
        //drop-down area. we cannot use the client area for this purpose
        //since at the bottom of the combo box
        //the client area of the combo box is inclusive to the top half
        //of its edit control
        //

        //note the mouse search is GLOBAL
        Point pt = Control.MousePosition;

        //is this point of interest, if no then hide
        if (!PointOfInterest(pt, lbhWnd))
            return;

        //convert the mouse position to client coordinates
        pt = (PointToClient(pt));

        //
        //now lets find the item the pointer is
        //currently pointing to
        //

        //ix receives the scroll bar position of the drop-down
        int ix = -1;
        // ix comes back as the scroll offset, so itemIndex - ix is the item's row among the
        // visible rows when the tooltip is placed.
        int itemIndex = IndexFromPoint(pt.Y, lbhWnd, ref ix);
        if (itemIndex == -1)
            return;

        //find the text of the item
        string itemText = string.Empty;
        ObjectCollection items = Items;

        //Note: this control only supports a ListItem of type PropertyEditorListItem
        if (items[itemIndex] is PropertyEditorListItem)
            itemText = (items[itemIndex] as PropertyEditorListItem).Text.ToString().Replace(Environment.NewLine, "X");
        else
            itemText = Items[itemIndex].ToString().Replace(Environment.NewLine, "X");


        // This Graphics is used for both measurements and is disposed once they are done.
        Graphics g = CreateGraphics();
        Size s = ClientSize;
        // Only text wider than the client width gets a tooltip, and the check runs in this
        // control's font.
        if ((g.MeasureString(itemText, Font).Width) > s.Width)
        {
            //
            //set tool-tip to the item
            //

            //calculate the coordinates to where to place
            //the tool-tip
            if (Math.Sign(pt.Y) == 1)
                pt = new Point(s.Width, 1 + s.Height + (ItemHeight * (itemIndex - ix)));
            else
                pt = new Point(s.Width, 1 - DropDownHeight + (ItemHeight * (itemIndex - ix)));

            // The point was built in client coordinates relative to the list position, so it must
            // be turned into screen coordinates before it becomes the tooltip location.
            pt = PointToScreen(pt);

            //calculate the size of the tool-tip text
            //also adjust for borders
            _toolTip.Size = g.MeasureString(itemText, _toolTip.Font).ToSize();
            ++_toolTip.Width; // for border

            _toolTip.Text = itemText;

            //set the location and show the tool-tip
            _toolTip.Location = pt;
            _toolTip.Show();
        }
        else	//make it invisible
            _toolTip.Hide();
        g.Dispose();
    }
    #endregion

        #region "WndProc"
    private const int WM_CTLCOLORLISTBOX = 0x134;

    //this method gets called for all win messages
    protected override void WndProc(ref Message m)
    {
        // The base handler runs first so the list box message is handled normally before the
        // tooltip is refreshed.
        base.WndProc(ref m);

        //intercept the drop-down list box msg, its LParam is the list box handle
        if (m.Msg == WM_CTLCOLORLISTBOX)
            RefreshToolTip(m.LParam);
    }
        #endregion

        #region "Dispose"
    protected override void Dispose(bool disposing)
    {
        //dispose the tool-tip that we have created
        if (disposing && (_toolTip != null))
        {
            // The tooltip window is created lazily by this control, so it is released here only on
            // explicit disposal.
            _toolTip.Dispose();
            _toolTip = null;
        }

        base.Dispose(disposing);
    }
        #endregion

        #region "Events"
    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        // A new selection closes the list, so any tooltip left showing is hidden.
        base.OnSelectedIndexChanged(e);

        //hide the tool-tip (if it is visible)
        if (_toolTip != null)
            _toolTip.Hide();
    }
    #endregion
        #region "HideToolTip"
    private void HideToolTip(Object sender, EventArgs e)
    {
        if (_toolTip != null)
            _toolTip.Hide();
    }
#endregion

    /// <summary>
    /// Gets whether the tool-tip for item texts wider than the control is shown.
    /// </summary>
    protected virtual bool ToolTipsEnabled
    {
        get { return true; }
    }

    ToolTipWindow _toolTip;
}
}
