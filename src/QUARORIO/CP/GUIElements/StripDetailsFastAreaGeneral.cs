/*
 * Fills the general details page for a strip: the constructor adds one labelled group each for
 * measurement device and type, and the write-only properties send the strip name to the base
 * page's ItemName and the device and type text into those groups.
 */
using System.Windows.Forms;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// General page of the strip details: name, measurement device and type of the selected strip.
    /// </summary>
    public class StripDetailsFastAreaGeneral : DetailsFastAreaGeneral
    {
        private readonly Label _device;
        private readonly Label _type;

        public StripDetailsFastAreaGeneral()
        {
            _device = AddGroup(Resources.GUIElements_StripDetailsFastAreaGeneral_MeasureDevice);
            _type = AddGroup(Resources.GUIElements_StripDetailsFastAreaGeneral_Type);
        }

        public string StripName
        {
            set { ItemName = value; }
        }

        public string Device
        {
            set { SetValue(_device, value); }
        }

        public string Type
        {
            set { SetValue(_type, value); }
        }
    }
}
