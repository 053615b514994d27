using QUARORIO.CP;
using QUARORIO.CP.Printer;
using System;

namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    /// <summary>
    /// One row of the ink table: the ink code as the printer reports it, the colour it maps to, and
    /// the short name used in text output.
    /// </summary>
    class MutohInkItem
    {
        private uint _inkId;
        private InkColorEnum _mappedInk;
        private string _shortName;
        public MutohInkItem(uint inkId, InkColorEnum mappedInk, string shortName)
        {
            _inkId = inkId;
            _mappedInk = mappedInk;
            _shortName = shortName;
        }
        public UInt32 InkId
        {
            get
            {
                return _inkId;
            }

            set
            {
                _inkId = value;
            }
        }

        public InkColorEnum MappedInk
        {
            get
            {
                return _mappedInk;
            }

            set
            {
                _mappedInk = value;
            }
        }

        public string ShortName
        {
            get
            {
                return _shortName;
            }

            set
            {
                _shortName = value;
            }
        }
    }

    /// <summary>
    /// Lookup from printer ink codes to colours. Several codes map to the same colour because each
    /// ink table has its own code range, and some of those codes share a short name.
    /// </summary>
    class MutohInkMapping
    {
        private static MutohInkItem[] _mappings = 
        {
            // 16bit ink table
            new MutohInkItem(0x0000, InkColorEnum.BLACK, "K"),
            new MutohInkItem(0x0001, InkColorEnum.CYAN, "C"),
            new MutohInkItem(0x0002, InkColorEnum.MAGENTA, "M"),
            new MutohInkItem(0x0003, InkColorEnum.YELLOW, "Y"),
            new MutohInkItem(0x0004, InkColorEnum.LIGHT_CYAN, "Lc"),
            new MutohInkItem(0x0005, InkColorEnum.LIGHT_MAGENTA, "Lm"),
            new MutohInkItem(0x0006, InkColorEnum.ORANGE, "O"),
            new MutohInkItem(0x0007, InkColorEnum.GREEN, "Gr"),
            new MutohInkItem(0x0008, InkColorEnum.WHITE, "W"),
            new MutohInkItem(0x0009, InkColorEnum.GLOSS_LEVELER, "Gl"),
            new MutohInkItem(0x000b, InkColorEnum.LIGHT_BLACK, "Lk"),
            new MutohInkItem(0x000d, InkColorEnum.PL_RED, "Pr"),
            new MutohInkItem(0x000e, InkColorEnum.RED, "R"),

            // Extended 16bit VOC ink table
            new MutohInkItem(0x0050, InkColorEnum.BLACK, "K"),
            new MutohInkItem(0x00c0, InkColorEnum.BLACK, "K"),
            new MutohInkItem(0x0051, InkColorEnum.CYAN, "C"),
            new MutohInkItem(0x00c1, InkColorEnum.CYAN, "C"),
            new MutohInkItem(0x0052, InkColorEnum.MAGENTA, "M"),
            new MutohInkItem(0x00c2, InkColorEnum.MAGENTA, "M"),
            new MutohInkItem(0x0053, InkColorEnum.YELLOW, "Y"),
            new MutohInkItem(0x00c3, InkColorEnum.YELLOW, "Y"),
            new MutohInkItem(0x0054, InkColorEnum.LIGHT_CYAN, "Lc"),
            new MutohInkItem(0x00c4, InkColorEnum.LIGHT_CYAN, "Lc"),
            new MutohInkItem(0x0055, InkColorEnum.LIGHT_MAGENTA, "Lm"),
            new MutohInkItem(0x00c5, InkColorEnum.LIGHT_MAGENTA, "Lm"),
            new MutohInkItem(0x0058, InkColorEnum.WHITE, "W"),
            new MutohInkItem(0x00c8, InkColorEnum.WHITE, "W"),
            new MutohInkItem(0x005a, InkColorEnum.MIST, "Mt"),
            new MutohInkItem(0x00ca, InkColorEnum.MIST, "Mt"),
            new MutohInkItem(0x00cb, InkColorEnum.LIGHT_BLACK, "Lk"),

            // Extended 8bit HD ink table
            new MutohInkItem(0x0090, InkColorEnum.BLACK, "K"),
            new MutohInkItem(0x0091, InkColorEnum.CYAN, "C"),
            new MutohInkItem(0x0092, InkColorEnum.MAGENTA, "M"),
            new MutohInkItem(0x0093, InkColorEnum.YELLOW, "Y"),
            new MutohInkItem(0x0098, InkColorEnum.WHITE, "W"),
            new MutohInkItem(0x0099, InkColorEnum.GLOSS_LEVELER, "Gl"),
            
            // Extended 8bit HQ ink table
            new MutohInkItem(0x00a0, InkColorEnum.BLACK, "K"),
            new MutohInkItem(0x00a1, InkColorEnum.CYAN, "C"),
            new MutohInkItem(0x00a2, InkColorEnum.MAGENTA, "M"),
            new MutohInkItem(0x00a3, InkColorEnum.YELLOW, "Y"),
            new MutohInkItem(0x00a8, InkColorEnum.WHITE, "W"),
            new MutohInkItem(0x00a9, InkColorEnum.GLOSS_LEVELER, "Gl"),
            
            // 8bit BK ink table
            new MutohInkItem(0x00f8, InkColorEnum.GLOSS_LEVELER, "CL"),

            // 8bit InkjetXQ ink table
            new MutohInkItem(0x00fe, InkColorEnum.CLEARCOAT_MATTE, "CL"),
        };

        /// <summary>
        /// Returns the first entry whose code matches. An unknown code falls back to the first
        /// table entry (0x0000, black), so the result is never null, and an unknown ink shows up as
        /// black.
        /// </summary>
        public static MutohInkItem GetInkItem(UInt32 id)
        {
            MutohInkItem found = Array.Find(_mappings, (item) => { return item.InkId == id; });
            if (found != null)
            {
                return found;
            }

            // Relies on the table being non-empty and on black being its first entry.
            return _mappings[0];
        }
    }
}
