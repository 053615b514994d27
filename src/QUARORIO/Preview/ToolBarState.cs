using System.Windows.Forms;

using QUARORIO.CP.Controller;
using QUARORIO.CP.Queue;
using QUARORIO.CPTypes;
using QUARORIO.Caching.Controller.Preview;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Preview
{
    /// <summary>
    /// designs the toolBar item, used for controlling the mpcControl
    /// </summary>
    public enum ToolBarState
    {
        HAND = 0,         //hand (scrolling over the image is allowed)
        PIPETTE = 1,      //pipette tool (information about pixel color value)
        FILTER = 2,       // filter tool
        ZOOM = 3,
        /// <summary>
        /// The value 4 is skipped; the numbers are explicit, so keep them as they are.
        /// </summary>
        CHANNELS = 5     //the channel-selector-thing
    }
}
