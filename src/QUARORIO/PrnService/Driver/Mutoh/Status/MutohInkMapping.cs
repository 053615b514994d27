/*
 * Translates numeric ink codes reported by the printer into a color and a short display name.
 * GetInkItem searches a static table of MutohInkItem rows, and MutohStatusInkStatus calls it once
 * per parsed cartridge code. Several codes from different tables share one color, so the color
 * alone does not identify the code. A code missing from the table resolves to the first row rather
 * than null, so callers always get an item back.
 */
using QUARORIO.CP;
using QUARORIO.CP.Printer;
using System;

namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    /// <summary>
    /// One table row: the printer's ink code, the color it maps to, and the short name that
    /// MutohStatusItemInk.ToString returns. GetInkItem hands out the table's own instances, so
    /// setting a property here changes that entry for every later lookup.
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

    class MutohInkMapping
    {
        /// <summary>
        /// Every code in the table is unique, so search order affects only the fallback. Index 0
        /// (code 0x0000, Black, "K") must stay first because GetInkItem returns it for unknown
        /// codes. Different codes can share a row's meaning: 0x0050 and 0x00c0 both resolve to
        /// Black with the name "K".
        /// </summary>
        private static MutohInkItem[] _mappings = 
        {
            // 16bit ink table
            new MutohInkItem(0x0000, InkColorEnum.Black, "K"),
            new MutohInkItem(0x0001, InkColorEnum.Cyan, "C"),
            new MutohInkItem(0x0002, InkColorEnum.Magenta, "M"),
            new MutohInkItem(0x0003, InkColorEnum.Yellow, "Y"),
            new MutohInkItem(0x0004, InkColorEnum.LightCyan, "Lc"),
            new MutohInkItem(0x0005, InkColorEnum.LightMagenta, "Lm"),
            new MutohInkItem(0x0006, InkColorEnum.Orange, "O"),
            new MutohInkItem(0x0007, InkColorEnum.Green, "Gr"),
            new MutohInkItem(0x0008, InkColorEnum.White, "W"),
            new MutohInkItem(0x0009, InkColorEnum.GLOSS_LEVELER, "Gl"),
            new MutohInkItem(0x000b, InkColorEnum.LightBlack, "Lk"),
            new MutohInkItem(0x000d, InkColorEnum.PL_RED, "Pr"),
            new MutohInkItem(0x000e, InkColorEnum.Red, "R"),

            // Extended 16bit VOC ink table
            new MutohInkItem(0x0050, InkColorEnum.Black, "K"),
            new MutohInkItem(0x00c0, InkColorEnum.Black, "K"),
            new MutohInkItem(0x0051, InkColorEnum.Cyan, "C"),
            new MutohInkItem(0x00c1, InkColorEnum.Cyan, "C"),
            new MutohInkItem(0x0052, InkColorEnum.Magenta, "M"),
            new MutohInkItem(0x00c2, InkColorEnum.Magenta, "M"),
            new MutohInkItem(0x0053, InkColorEnum.Yellow, "Y"),
            new MutohInkItem(0x00c3, InkColorEnum.Yellow, "Y"),
            new MutohInkItem(0x0054, InkColorEnum.LightCyan, "Lc"),
            new MutohInkItem(0x00c4, InkColorEnum.LightCyan, "Lc"),
            new MutohInkItem(0x0055, InkColorEnum.LightMagenta, "Lm"),
            new MutohInkItem(0x00c5, InkColorEnum.LightMagenta, "Lm"),
            new MutohInkItem(0x0058, InkColorEnum.White, "W"),
            new MutohInkItem(0x00c8, InkColorEnum.White, "W"),
            new MutohInkItem(0x005a, InkColorEnum.MIST, "Mt"),
            new MutohInkItem(0x00ca, InkColorEnum.MIST, "Mt"),
            new MutohInkItem(0x00cb, InkColorEnum.LightBlack, "Lk"),

            // Extended 8bit HD ink table
            new MutohInkItem(0x0090, InkColorEnum.Black, "K"),
            new MutohInkItem(0x0091, InkColorEnum.Cyan, "C"),
            new MutohInkItem(0x0092, InkColorEnum.Magenta, "M"),
            new MutohInkItem(0x0093, InkColorEnum.Yellow, "Y"),
            new MutohInkItem(0x0098, InkColorEnum.White, "W"),
            new MutohInkItem(0x0099, InkColorEnum.GLOSS_LEVELER, "Gl"),
            
            // Extended 8bit HQ ink table
            new MutohInkItem(0x00a0, InkColorEnum.Black, "K"),
            new MutohInkItem(0x00a1, InkColorEnum.Cyan, "C"),
            new MutohInkItem(0x00a2, InkColorEnum.Magenta, "M"),
            new MutohInkItem(0x00a3, InkColorEnum.Yellow, "Y"),
            new MutohInkItem(0x00a8, InkColorEnum.White, "W"),
            new MutohInkItem(0x00a9, InkColorEnum.GLOSS_LEVELER, "Gl"),
            
            // 8bit BK ink table
            new MutohInkItem(0x00f8, InkColorEnum.GLOSS_LEVELER, "CL"),

            // 8bit InkjetXQ ink table
            new MutohInkItem(0x00fe, InkColorEnum.CLEARCOAT_MATTE, "CL"),
        };

        public static MutohInkItem GetInkItem(UInt32 id)
        {
            // Array.Find returns the first row whose InkId equals id, or null when none does.
            // Example: 0x00c3 finds the Yellow "Y" row, while 0x000a has no row and falls through.
            MutohInkItem found = Array.Find(_mappings, (item) => { return item.InkId == id; });
            if (found != null)
            {
                return found;
            }

            // Unknown codes come back as Black "K" instead of null, so MutohStatusItemInk always
            // holds a real row and its Color and ToString cannot hit a missing entry.
            return _mappings[0];
        }
    }
}
