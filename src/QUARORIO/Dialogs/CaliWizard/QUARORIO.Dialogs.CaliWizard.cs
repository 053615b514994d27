/*
 * Shared look-and-feel and layout values for the calibration wizard dialogs: colors, fonts, sizes,
 * positions, paddings and number and date format strings, all exposed as static fields of one
 * class. Nothing in it holds mutable state. The readonly fields are built once, when the type is
 * first used, and every caller then shares those same Color, Font, Point and Padding values.
 * Several constants are derived from others, or add up to them, so changing one size may put
 * related sizes out of step.
 */
using System.Drawing;
using System.Windows.Forms;

using CPTools.ProductInfo.Boundaries;

using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.Dialogs.CaliWizard
{
    public class QuarorioCaliWizardConstants
    {
        /// <summary>
        /// Palette colors are read from ProductPalette.Current once, during type initialization, so
        /// a palette switched later is not picked up by these static fields.
        /// </summary>
        public static readonly System.Drawing.Color ActionGridViewHeaderRowColor = ProductPalette.Current.GetColor(ProductColors.Other_Grey_2);
        public static readonly System.Drawing.Color ActionGridViewHeaderRowFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color ActionGridViewHeaderCellSeparatorColor = System.Drawing.Color.FromArgb(255, 255, 255);
        public static readonly System.Drawing.Color ActionGridViewOddRowsColor = ProductPalette.Current.GetColor(ProductColors.Other_Grey_1);
        public static readonly System.Drawing.Color ActionGridViewEvenRowsColor = System.Drawing.Color.FromArgb(255, 255, 255);
        public static readonly System.Drawing.Color ActionGridViewSelectedRowColor = System.Drawing.Color.FromArgb(222, 232, 241);
        public static readonly System.Drawing.Color ActionGridViewSelectedRowBorder = System.Drawing.Color.FromArgb(95, 144, 190);
        /// <summary>
        /// Invalid values use this red and valid values (next field) use this green, so the two
        /// states differ in color alone.
        /// </summary>
        public static readonly System.Drawing.Color ActionGridViewInvalidValueColor = System.Drawing.Color.FromArgb(226, 0, 26);
        public static readonly System.Drawing.Color ActionGridViewValidValueColor = System.Drawing.Color.FromArgb(22, 116, 82);
        public static readonly System.Drawing.Color ActionGridViewIterationValueColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color ActionGridViewRowMouseOverBorderColor = System.Drawing.Color.FromArgb(165, 204, 243);
        public static readonly System.Drawing.Color ActionGridViewRowMouseOverColor = System.Drawing.Color.FromArgb(243, 246, 251);

        /// <summary>
        /// Each font is one shared instance for the whole process, sized 12 in GraphicsUnit.Pixel,
        /// so the text height stays fixed in pixels whatever the display scaling; disposing one
        /// from a control would break every other user.
        /// </summary>
        public static readonly System.Drawing.Font ActionGridViewHeaderRowFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font ActionGridViewValueRowFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        /// <summary>
        /// Derived from the value-row font rather than built from a name, so it keeps that face and
        /// size and only adds bold.
        /// </summary>
        public static readonly System.Drawing.Font ActionGridViewValueRowBoldFont = new System.Drawing.Font(ActionGridViewValueRowFont, FontStyle.Bold);
        public static readonly System.Drawing.Font GroupFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font TitleFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font InfoFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font VariableGroupFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font VariableNameFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font VariableChangeableFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font VariableStaticNumbersFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font VariableStaticStringsFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font StatusFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// Uses the same palette entry as the grid header row and the property editor group rows,
        /// so changing that palette color changes all three.
        /// </summary>
        public static readonly System.Drawing.Color LineColor = ProductPalette.Current.GetColor(ProductColors.Other_Grey_2);
        public static readonly System.Drawing.Color GroupFontColor = System.Drawing.Color.FromArgb(0, 70, 185);
        public static readonly System.Drawing.Color TitleFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color InfoFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color VariableGroupFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color VariableNameFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color VariableChangeableFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color VariableStaticNumbersFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color VariableStaticLabelsFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color StatusFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        public static readonly System.Drawing.Color PropertyEditorGroupRowBackColor = ProductPalette.Current.GetColor(ProductColors.Other_Grey_2);

 
        /// <summary>
        /// The six column widths below add up to ActionGridViewMinimumWidth: 88 for iteration, plus
        /// 4 × 100 for the value columns, plus 108 for the result column, gives 596.
        /// </summary>
        public const int ActionGridViewNoOfColumns = 6;
        /// <summary>
        /// 120 is the standard Windows wheel delta for one detent, so dividing a wheel Delta by it
        /// counts notches; for example, −240 gives −2.
        /// </summary>
        public const int ActionGridViewNumberOfDetentsOnMouseWheel = 120;
        public const int ActionGridViewIterationColumnWidth = 88;
        public const int ActionGridViewValueColumnsWidth = 100;
        public const int ActionGridViewResultColumnWidth = 108;
        public const int ActionGridViewHeaderRowHeight = 22;
        public const int ActionGridViewRowHeight = 20;
        public const int ActionGridScrollBarWidth = 18;
        /// <summary>
        /// Scroll bar range settings: the minimum is zero, one arrow click moves 1 step and a page
        /// click moves 2.
        /// </summary>
        public const int ActionGridViewScrollBarMinimum = 0;
        public const int ActionGridViewScrollBarSmallChange = 1;
        public const int ActionGridViewScrollBarLargeChange = 2;
        /// <summary>
        /// Keep this equal to the sum of the column widths above if any of them changes.
        /// </summary>
        public const int ActionGridViewMinimumWidth = 596;
        /// <summary>
        /// "0.00" always shows two decimals, so 1.236 becomes "1.24"; the iteration format "0"
        /// rounds to a whole number, so 2.6 becomes "3".
        /// </summary>
        public const string ActionGridViewDefaultCellStyleFormat = "0.00";
        public const string ActionGridViewIterationColumnCellStyleFormat = "0";

        public static readonly System.Drawing.Font QuarorioCaliWizardTitleFontMeasureDataValue = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Font QuarorioCaliWizardTitleFontMeasureDataLabel = new System.Drawing.Font("Verdana", 12F, FontStyle.Bold, GraphicsUnit.Pixel);

        public static readonly System.Drawing.Color QuarorioCaliWizardTitleBackgroundColor = System.Drawing.Color.FromArgb(227, 227, 227);
        public static readonly System.Drawing.Color QuarorioCaliWizardTitleLabelsColor = System.Drawing.Color.FromArgb(0, 0, 0);

        /// <summary>
        /// The label column starts at x 22 and the value column at x 182. Rows are 15 pixels apart:
        /// calibration set at y 13, printer at 28, media at 43 and instrument at 58.
        /// </summary>
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblCalibrationSetLocation = new System.Drawing.Point(22, 13);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblPrinterLocation = new System.Drawing.Point(22, 28);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblInstrumentLocation = new System.Drawing.Point(22, 58);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblMediaLocation = new System.Drawing.Point(22, 43);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblCalibrationSetValueLocation = new System.Drawing.Point(182, 13);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblPrinterValueLocation = new System.Drawing.Point(182, 28);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblIntrumentValueLocation = new System.Drawing.Point(182, 58);
        public static readonly System.Drawing.Point QuarorioCaliWizardTitlelblMediaValueLocation = new System.Drawing.Point(182, 43);

        /// <summary>
        /// The title's minimum height of 87 is reused below as TopPanelMinHeight.
        /// </summary>
        public const int QuarorioCaliWizardTitleMinPointX = 692;
        public const int QuarorioCaliWizardTitleMinPointY = 87;

        public static readonly System.Drawing.Font ButtonEnabledFont = new System.Drawing.Font("Verdana", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
        public static readonly System.Drawing.Color ButtonEnabledFontColor = System.Drawing.Color.FromArgb(0, 0, 0);
        /// <summary>
        /// The Next and Back paddings mirror each other, with 19 and 22 swapped between the left
        /// and right sides.
        /// </summary>
        public static readonly System.Windows.Forms.Padding ButtonNextPadding = new System.Windows.Forms.Padding(19, 0, 22, 0);
        public static readonly System.Windows.Forms.Padding ButtonBackPadding = new System.Windows.Forms.Padding(22, 0, 19, 0);

        public const int ButtonMinWidth = 115;
        public const int ButtonMinHeight = 23;

        public const int FrameMinWidth = 638;
        public const int FrameMinHeigth = 400;
        public const int FrameLineWidth = 2;

        public const int FormMinWidth = 958;
        public const int FormMinHeight = 634;

        public const int TopPanelMinWidth = 690;
        /// <summary>
        /// Tied to the title's minimum height, so the top panel always fits the title area.
        /// </summary>
        public const int TopPanelMinHeight = QuarorioCaliWizardTitleMinPointY;
        public const int LeftPanelMinWidth = 260;
        /// <summary>
        /// Equals the stacked minimum heights of the top, middle and bottom panels: 87 + 448 + 45 =
        /// 580.
        /// </summary>
        public const int LeftPanelMinHeight = 580;
        public const int MiddlePanelMinWidth = 690;
        public const int MiddlePanelMinHeight = 448;
        public const int BottomPanelMinWidth = 690;
        public const int BottomPanelMinHeight = 45;
		
        public const int MarginSpace = 26;
        public const int MarginSpaceTop = 37;
        public const int MarginSpaceBottom = 8;

        public const int QuarorioCaliWizardSettingsStepMinSizeX = 692;
        public const int QuarorioCaliWizardSettingsStepMinSizeY = 445;
        /// <summary>
        /// Integer arithmetic cancels the width, so 692 * 35 / 692 gives 35; the next line gives 65
        /// the same way.
        /// </summary>
        public const int QuarorioCaliWizardSettingsStepPnlColorPatchesXLocation = QuarorioCaliWizardSettingsStepMinSizeX * 35 / QuarorioCaliWizardSettingsStepMinSizeX;
        public const int QuarorioCaliWizardSettingsStepPnlBlackPatchesXLocation = QuarorioCaliWizardSettingsStepMinSizeX * 65 / QuarorioCaliWizardSettingsStepMinSizeX;
        public const int QuarorioCaliWizardSettingsStepPanelsYLocation = 18;
        //"NONE" symbol to be shown when no previous settings were done, when printer only settings are done, or what instrument only settings are done
        public const string QuarorioCaliWizardSettingsStepNoPreviousValuesSymbol = "-";

        /// <summary>
        /// The second frame starts at y 323 and is 114 high, so it ends at 437, inside the step's
        /// minimum height of 445.
        /// </summary>
        public const int QuarorioCaliWizardSettingsStepFirstFrameHeight = 260;
        public const int QuarorioCaliWizardSettingsStepSecondFrameHeight = 114;
        public const int QuarorioCaliWizardSettingsStepSecondFrameLocationY = 323;
        /// <summary>
        /// Both defaults are 3.
        /// </summary>
        public const int QuarorioCaliWizardPrintingStepDefaultHorizontalResolutionDpm = 3;
        public const int QuarorioCaliWizardPrintingStepDefaultVerticalResolutionDpm = 3;
        /// <summary>
        /// A blank and an underscore character kept as a pair for the printing step.
        /// </summary>
        public const char QuarorioCaliWizardPrintingStepEmptyChar = ' ';
        public const char QuarorioCaliWizardPrintingStepUnderscoredChar = '_';

        public static readonly System.Windows.Forms.Padding QuarorioCaliWizardPrintingStepBtnStartPrintingPadding = new System.Windows.Forms.Padding(10, 0, 19, 0);
        public const int QuarorioCaliWizardPrintingStepPictureBoxLocationX = 20;
        public const int QuarorioCaliWizardPrintingStepPictureBoxLocationY = 72;
        public const int QuarorioCaliWizardPrintingStepMargin = 19;
        public const int QuarorioCaliWizardPrintingSteplblStatusLocation = 15;
        public const int QuarorioCaliWizardPrintingStepProgressBarButtonDistance = 8;
        public const int QuarorioCaliWizardPrintingStepProgressBarHeight = 22;
        public const int QuarorioCaliWizardPrintingSteplblStatusBottomDistance = 63;
        public const int QuarorioCaliWizardPrintingStepProgressBarBottomDistance = 45;
        public const int QuarorioCaliWizardPrintingStepbtnStartPrintingBottomDistance = 46;
        public const int QuarorioCaliWizardPrintingSteplblInfoBottomDistance = 34;
        public const int QuarorioCaliWizardPrintingSteplblInfoPictureBoxDistance = 45;
        public const int QuarorioCaliWizardPrintingStepPictureBoxMinBottomDistance = 112;
        /// <summary>
        /// The printing-step chart tab starts at (25, 36) and measures 640 by 403, so it reaches x
        /// 665 and y 439.
        /// </summary>
        public static readonly System.Drawing.Point QuarorioCaliWizardPrintingStepPicBoxCalibrationChartLocation = new System.Drawing.Point(19, 70);
        public static readonly System.Drawing.Point QuarorioCaliWizardPrintingSteplblPrintCalibrationChartLocation = new System.Drawing.Point(21, 18);
        public static readonly System.Drawing.Point QuarorioCaliWizardPrintingSteptabChartPagesLocation = new System.Drawing.Point(25, 36);
        public static readonly System.Drawing.Size QuarorioCaliWizardPrintingSteptabChartPagesSize = new System.Drawing.Size(640, 403);

        //Formats
        public const string ErrorFormat = "0.00";
        /// <summary>
        /// "0.0##" always shows at least one decimal and at most three: 2 gives "2.0", and 1.23456
        /// gives "1.235".
        /// </summary>
        public const string QuarorioInvariantNumerFormat = "0.0##";
        /// <summary>
        /// In .NET custom formats ':' is the current culture's time separator, so every colon here,
        /// including those between day, month and year, follows the culture. The two spaces
        /// separate the date from the 24-hour time.
        /// </summary>
        public const string QuarorioDateFormat = "dd:MM:yyyy  HH:mm";
        /// <summary>
        /// The bullet has a space on each side, so it can be placed directly between two texts.
        /// </summary>
        public const string BulletString = " • ";
    }
}
