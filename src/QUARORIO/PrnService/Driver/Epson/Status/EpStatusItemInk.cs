
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Printer;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
    class EpStatusItemInk : IInkStatus
    {
        public InkColorEnum Color
        {
            get
            {
                return _color;
            }
        }

        public int Level
        {
            get
            {
                return _level;
            }
        }

        public EpStatusItemInk(InkColorEnum color, int level)
        {
            _color = color;
            _level = level;
        }

        /// <summary>
        /// Builds an entry from one 4-byte record of the status message; only the name byte and the
        /// remaining byte are used, so inkColor and capacity have no effect.
        /// </summary>
        public EpStatusItemInk(byte inkName, byte inkColor, byte remaining, byte capacity)
        {
            switch (inkName)
            {
                case 0x00: _color = InkColorEnum.MatteBlack; break;		// Matte Black 1
                case 0x01: _color = InkColorEnum.PhotoBlack; break;		// Photo Black 1
                case 0x03: _color = InkColorEnum.Cyan; break;		// C2
                case 0x04: _color = InkColorEnum.Magenta; break;		// M2
                case 0x05: _color = InkColorEnum.Yellow; break;		// Y2
                case 0x06: _color = InkColorEnum.EXTRA_DARK_PHOTO_CYAN; break;		// C1
                case 0x07: _color = InkColorEnum.EXTRA_DARK_PHOTO_MAGENTA; break;		// M1
                case 0x0a: _color = InkColorEnum.Red; break;		// Red
                case 0x0b: _color = InkColorEnum.VIVID_YELLOW; break;		// Vivid Yellow
                case 0x0c: _color = InkColorEnum.VIVID_MAGENTA; break;		// Vibrant M2
                case 0x0d: _color = InkColorEnum.Orange; break;		// Orange
                case 0x0f: _color = InkColorEnum.LightCyan; break;		// LC1
                case 0x10: _color = InkColorEnum.LightMagenta; break;	// LM1
                case 0x11: _color = InkColorEnum.Green; break;		// Green
                case 0x12: _color = InkColorEnum.Violet; break;		// Violet
                case 0x13: _color = InkColorEnum.Gray; break;		// LK2
                case 0x14: _color = InkColorEnum.LightGray; break;	// MK2
                // Codes that are not listed map to UNKNOWN; the caller drops
                // UNKNOWN entries, which makes these cartridges vanish from the list.
                default: _color = InkColorEnum.Unknown; break;		// Unknown (not supported)
            }

            // The remaining byte is stored as it arrives, so Level is always 0..255 and no scaling
            // against capacity takes place.
            _level = remaining;
        }

        private InkColorEnum _color;
        private int _level;
    }
}
