using System;
using System.Drawing;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// One media entry of a load balancing row's media combo: the media (paper type) and the
    /// group it is listed under (Guid.Empty for none).
    /// </summary>
    public class MediaComboItem
    {
        public MediaComboItem(Guid groupID, Guid mediaID, string mediaName, Image image)
        {
            GroupID = groupID;
            MediaID = mediaID;
            MediaName = mediaName;
            Image = image;
        }

        public Guid GroupID { get; private set; }

        public Guid MediaID { get; private set; }

        public string MediaName { get; private set; }

        public Image Image { get; private set; }

        public override string ToString()
        {
            return MediaName;
        }
    }
}
