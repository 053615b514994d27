/*
 * Shared look and identifier values for the workflow overview grid. Colours and the header font
 * are static readonly rather than const because Color and Font values cannot be compile-time
 * constants. The rest are plain constants for sizes, column positions, a persistence key,
 * dot-separated edit strings and window message codes. Every reader gets the same HeaderFont
 * instance, so disposing it would break all later drawing that uses it.
 */
using System.Drawing;

namespace QUARORIO.Controls.WorkflowView.Classes
{
    public class WorkflowViewConstants
    {
        public static readonly Color HeaderDefaultBackColor = Color.FromArgb(224, 234, 244);

        public static readonly Color HeaderDefaultForeColor = Color.Black;

        public static readonly Color HeaderDefaultBorderColor = Color.FromArgb(175, 197, 220);

        public static readonly Color RowDefaultForeColor = Color.Black;

        public static readonly Color SelectionRectangleColor = Color.FromArgb(177, 199, 222);

        public static readonly Color HoverBackgroundColor = Color.FromArgb(244, 247, 252);
        
        public static readonly Color RegularRowColor = Color.FromArgb(239, 239, 239);

        public static readonly Color AlternatingRowColor = Color.White;
        
        public static readonly Color HotfolderRowColor = Color.FromArgb(172, 210, 223);

        public static readonly Color CellSelectionForeColor = Color.Black;

        public static readonly Color DisabledRowForeColor = Color.FromArgb(177, 177, 177);

        public static readonly Color SelectedCellBackgroundColor = Color.FromArgb(51, 153, 255);

        public static readonly Color InactivePrinterCell = Color.FromArgb(211, 211, 211);

        public static readonly Color SelectedCellBorderColor = Color.FromArgb(108, 141, 174);

        public static readonly Font HeaderFont = new Font("Verdana", 8, FontStyle.Regular);

        public const int HeaderDefaultHeight = 75;

        /// <summary>
        /// With three non-printer columns at indices 0, 1 and 2, FILES_COLUMN_INDEX 2 is the last
        /// of them.
        /// </summary>
        public const int NUMBER_OF_NOTPRINTER_COLUMNS = 3;

        public const int FIRST_COLUMN_TEXT_INDENT_IN_PIXELS = 36;
        /// <summary>
        /// Text key under which the overview table's persisted settings are identified.
        /// </summary>
        public const string OVERVIEWTABLE_PERSISTANCEID_STR = "OverviewTable";

        public const int FILES_COLUMN_INDEX = 2;
        public const int FILES_COLUMN_WIDTH = 96;

        public const string HF_EDIT_STR = "Hotfolder.Edit";
        public const string WF_EDIT_STR = "Workflow.Edit";
        public const string SMART_HOTFOLDER_EDIT_RULE_SETS = "Hotfolder.EditRuleSets";
        public const string PRINTER_CHANGEPAPER_STR = "Printer.ChangePaper";
        /// <summary>
        /// Decimal forms of the Win32 WM_KEYDOWN, WM_KEYUP and WM_MOUSEMOVE message codes and the
        /// MK_LBUTTON key-state flag, with their hex values beside them.
        /// </summary>
        public const int WM_KEYDOWN = 256;		 //0x0100;
        public const int WM_KEYUP = 257;		 //0x0101;
        public const int WM_MOUSEMOVE = 512;	 //0x0200;
        public const int MK_LBUTTON = 1;		 //0x0001;
    }
}
