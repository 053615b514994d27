using System;
using System.Linq;
using System.Drawing;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Holds one shared look for all controls of the library. The readonly Font, Pen and Image
    /// fields are single instances that every control reads, so no control may dispose or change
    /// them. Setting Width or Color on one of these pens changes it for every user. The public
    /// const values are copied into calling assemblies when they compile, so a new value only
    /// reaches them after they are rebuilt. The type initializer builds the readonly fields,
    /// including the tab navigation images read from the resources. If any of them throws, every
    /// later access to this class fails with a TypeInitializationException.
    /// </summary>
    public static class QuarorioControlConstants
    {
        #region TabControl

        /// <summary>
        /// Defines the header item height
        /// </summary>
        public const int TabHeaderItemHeight = 34;

        /// <summary>
        /// Defines the width between the bottom of the header and the beginning of the tab
        /// </summary>
        public const int TabHeaderItemWidth = 5;

        /// <summary>
        /// Defines the distance between the headeritems
        /// </summary>
        public const int TabHeaderItemDistance = 10;

        /// <summary>
        /// Defines the font used as the tabheader font
        /// </summary>
        public static Font CreateTabHeaderTextFont()
        {
            // Returns a new Font on each call, which the caller owns and must dispose. No
            // GraphicsUnit is passed, so the size is 12 points, not the 12 pixels used by the
            // other Verdana fonts here. At 96 dpi that is 16 pixels.
            return new Font(QuarorioJobStateControlLogFont, 12, FontStyle.Bold);
        }

        /// <summary>
        /// Defines the color used as the tab background
        /// </summary>
        public static readonly Color TabHeaderColor = Color.FromArgb(206, 225, 242);

        /// <summary>
        /// Gets the color for the selected background
        /// </summary>
        public static readonly Color TabHeaderSelectedColor = Color.White;

        /// <summary>
        /// Gets the color of the disabled tabheaderitem
        /// </summary>
        public static readonly Color TabHeaderDisabledColor = Color.FromArgb(239, 239, 239);

        /// <summary>
        /// Gets the color of the selected item text
        /// </summary>
        public static readonly Color TabHeaderTextColor = Color.FromArgb(0, 70, 185);

        /// <summary>
        /// Gets the color of the disabled item text
        /// </summary>
        public static readonly Color TabHeaderDisabledTextColor = Color.FromArgb(219, 219, 219);

        /// <summary>
        /// Gets the color for the hovering background
        /// </summary>
        public static readonly Color TabHeaderHoverColor = Color.FromArgb(237, 244, 251);

        /// <summary>
        /// Gets the color for the Tabpage background
        /// </summary>
        public static readonly Color TabBackgroundColor = Color.White;

        /// <summary>
        /// Gets the Pen for the bordercolor
        /// </summary>
        public static readonly Pen TabBorderPen = new Pen(Color.FromArgb(174, 198, 222), 2f);

        /// <summary>
        /// Gets the Pen for the border of the bordercolor (disabled)
        /// </summary>
        public static readonly Pen TabBorderDisabledPen = new Pen(Color.FromArgb(219, 219, 219), 2f);

        /// <summary>
        /// Gets an image used as a leftpage navigation button
        /// </summary>
        public static readonly Image TabGoLeftImage = QuarorioControlResources.back_enabled;

        /// <summary>
        /// Gets an image used as a leftpage navigation button (disabled)
        /// </summary>
        public static readonly Image TabGoLeftImageDisabled = QuarorioControlResources.back_disabled;

        /// <summary>
        /// Gets an image used as a rightpage navigation button
        /// </summary>
        public static readonly Image TabGoRightImage = QuarorioControlResources.forward_enabled;

        /// <summary>
        /// Gets an image used as rightpage navigation button (disabled)
        /// </summary>
        public static readonly Image TabGoRightImageDisabled = QuarorioControlResources.forward_disabled;

        #endregion // TabControl.

        #region VisualStepsControl

        /// <summary>
        /// Defines the key for the selected style of the item
        /// </summary>
        public const string VisualStepsSelectedStyleKey = "Selected";

        /// <summary>
        /// Defines the state model changed event key
        /// </summary>
        public const string VisualStepsChangedState = "State";

        /// <summary>
        /// Defines the picture changed event key
        /// </summary>
        public const string VisualStepsChangedPicture = "Picture";

        /// <summary>
        /// Defines the Text changed event key
        /// </summary>
        public const string VisualStepsChangedText = "Text";

        /// <summary>
        /// Defines the IsActive changed event key
        /// </summary>
        public const string NavigationButtonChangedIsActive = "IsActive";

        /// <summary>
        /// Defines the AlternateStep changed event key
        /// </summary>
        public const string VisualStepsChangedAlternateStep = "AlternateStep";

        /// <summary>
        /// The minimum width of the visual steps overview control
        /// </summary>
        public const int VisualStepsMinWidth = 260;

        /// <summary>
        /// The minimum height of the visual steps overview control
        /// </summary>
        public const int VisualStepsMinHeight = 509;

        /// <summary>
        /// The height of the title
        /// </summary>
        public const int VisualStepsHeaderHeight = 87;

        /// <summary>
        /// the Distance from the top of the control to the picture
        /// </summary>
        public const int VisualStepsDist = 109;

        /// <summary>
        /// The height of an item
        /// </summary>
        public const int VisualStepsHeight = 80;

        /// <summary>
        /// The width of the area containing the jumo arrow icons
        /// </summary>
        public const int VisualStepsJumpArrowDist = 20;

        /// <summary>
        /// The distance from the left of the control the the left of the picture
        /// </summary>
        public const int VisualStepsImageDist = 45;

        /// <summary>
        /// The distance from the left of the control to the checkmark
        /// </summary>
        public const int VisualStepsCheckMarkDist = 115;

        /// <summary>
        /// The Distance from the left of the control the the text
        /// </summary>
        public const int VisualStepsTextDist = 150;

        /// <summary>
        /// Defines the distance to the little arrow
        /// </summary>
        public const int VisualStepsLittleArrowDist = 68;

        /// <summary>
        /// Gets the position of the control's logo
        /// </summary>
        public static readonly Point VisualStepsLogoPosition = new Point(15, 7);

        /// <summary>
        /// Gets the size of all all pictures 
        /// </summary>
        public static readonly Size VisualStepsImageSize = new Size(64, 64);

        /// <summary>
        /// Gets the background color
        /// </summary>
        public static readonly Color VisualStepsBackColor = Color.FromArgb(181, 203, 224);

        /// <summary>
        /// Gets the selected color
        /// </summary>
        public static readonly Color VisualStepsSelectedColor = Color.FromArgb(0, 70, 185);

        /// <summary>
        /// font for the step selected font
        /// </summary>
        public static readonly Font VisualStepsSelectedFont = CreateFont(QuarorioJobStateControlLogFont, 12, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// font for the step regular font
        /// </summary>
        public static readonly Font VisualStepsRegularFont = CreateFont(QuarorioJobStateControlLogFont, 12, FontStyle.Regular, GraphicsUnit.Pixel);

        #endregion // VisualStepsControl.

        /// <summary>
        /// Gets the active font color for the buttons
        /// </summary>
        public static readonly Color ButtonsActiveFontColor = Color.FromArgb(0, 70, 185);

        /// <summary>
        /// Gets the Color of the progressBar block
        /// </summary>
        public static readonly Color ProgressBarBlockColor = Color.FromArgb(50, 163, 23);

        /// <summary>
        /// Gets the color of the progressBar block corners;
        /// </summary>
        public static readonly Color ProgressBarBlockCornerColor = Color.FromArgb(153, 208, 143);

        /// <summary>
        /// Gets the color of the progressBar border
        /// </summary>
        public static readonly Color ProgressBarBorderColor = Color.FromArgb(127, 157, 185);

        /// <summary>
        /// Gets the color of the progressBar corner;
        /// </summary>
        public static readonly Color ProgressBarCornerColor = Color.FromArgb(193, 206, 222);

        /// <summary>
        /// The width of the progressBarblocks
        /// </summary>
        public const int ProgressBarBlockWidth = 6;

        /// <summary>
        /// The min height of the progressBarblocks
        /// </summary>
        public const int ProgressBarBlockMinHeight = 18;

        /// <summary>
        /// The thickness of the progressBorder
        /// </summary>
        public const int ProgressBarBorderWidth = 1;

        /// <summary>
        /// The width of the gap between te progressbar blocks
        /// </summary>
        public const int ProgressBarBlockGap = 1;

        /// <summary>
        /// The distance between the progressbar borders and the progressbarblocks
        /// </summary>
        public const int ProgresBarBlockDist = 2;

        /// <summary>
        /// defines the default selected font color
        /// </summary>
        public static readonly Color JobSelectedLabelsFontColor = Color.FromArgb(0, 70, 185);

        /// <summary>
        /// defines the default unselected font color
        /// </summary>
        public static readonly Color JobUnselectedLabelsFontColor = Color.FromArgb(0, 0, 0);

        /// <summary>
        /// defines the default control background color
        /// </summary>
        public static readonly Color QuarorioJobStateControlBackColor = Color.FromArgb(181, 203, 224);

        /// <summary>
        /// Gets the font family name of the control
        /// </summary>
        public const string QuarorioJobStateControlLogFont = "Verdana";


        /// <summary>
        /// The default equals the minimum, so a column starts at its lower bound. Raising the
        /// minimum above 100 without also raising the default leaves the default below the minimum.
        /// </summary>
        public const int TotalColumnMinimumWidth = 100;
        public const int TotalColumnDefaultWidth = 100;
        public const int BorderWidth = 2;

        /// <summary>
        /// Height of the overview table header that displays all the resources assigned to current control.
        /// </summary>
        public const int OverviewTableHeaderDefaultHeight = 75;

        /// <summary>
        /// Background color of the overview table header.
        /// </summary>
        public static readonly Color OverviewTableHeaderDefaultBackColor = Color.FromArgb(224, 234, 244);

        /// <summary>
        /// Color of the thin spacer.
        /// </summary>
        public static readonly Color OverviewTableHeaderDefaultThinSpacerColor = Color.FromArgb(189, 199, 211);

        /// <summary>
        /// Color of the thick spacer.
        /// </summary>
        public static readonly Color OverviewTableHeaderDefaultThickSpacerColor = Color.FromArgb(175, 197, 220);
		
        /// <summary>
        /// Width of the white line in the overview table
        /// </summary>
        public const float OverviewTableWhiteLineWidth = 2.0f;

        /// <summary>
        /// These category names are const rather than readonly so they stay usable as attribute
        /// arguments, which must be compile-time constants.
        /// </summary>
        public const string CategoryOverviewTableCtrlBorder = "OverviewTableCtrl Border";
        public const string CategoryOverviewTableCtrlColors = "OverviewTableCtrl Colors";
        public const string CategoryOverviewTableCtrlContexMenu = "OverviewTableCtrl ContexMenu";
        public const string CategoryOverviewTableCtrlTextFont = "OverviewTableCtrl TextFont";
        public const string CategoryOverviewTableCtrlSize = "OverviewTableCtrl Size";
        public const string CategoryOverviewTableCtrlImages = "OverviewTableCtrl Images";

        /// <summary>
        /// the default border width for the selected cell
        /// </summary>
        public const int SelectedCellBorderWidth = 2;

        public static readonly Color OverviewTableSelectionRectangleColor = Color.FromArgb(177, 199, 222);

        public static readonly Color HoverBackgroundColor = Color.FromArgb(244, 247, 252);

        /// <summary>
        /// Defines the header font
        /// </summary>
        public static readonly Font OverviewTableHeaderFont = new Font("Arial", 8, FontStyle.Bold);

        /// <summary>
        /// Background color of selected cell.
        /// </summary>
        public static readonly Color SelectedCellBackgroundColor = Color.FromArgb(242, 246, 249);

        /// <summary>
        /// Border color of the selected cell.
        /// </summary>
        public static readonly Color SelectedCellBorderColor = Color.FromArgb(108, 141, 174);

        /// <summary>
        /// Defines color of the control border.
        /// </summary>
        public static readonly Color BorderColor = Color.FromArgb(181, 203, 224);

        /// <summary>
        /// Defines color of the regular row.
        /// </summary>
        public static readonly Color RegularRowColor = Color.FromArgb(239, 239, 239);

        /// <summary>
        /// Defines background color of the regular row's empty cell.
        /// </summary>
        public static readonly Color RegularRowEmptyCellColor = Color.FromArgb(239, 239, 239);

        /// <summary>
        /// Defines background color of the alternating row.
        /// </summary>
        public static readonly Color AlternatingRowColor = Color.White;

        /// <summary>
        /// Defines color background color of the alternating row's empty cell.
        /// </summary>
        public static readonly Color AlternatingRowEmptyCellColor = Color.White;

        /// <summary>
        /// Defines background color of the group row.
        /// </summary>
        public static readonly Color GroupRowColor = Color.FromArgb(172, 210, 223);

        /// <summary>
        /// Defines Fore color of selected cell. 
        /// </summary>
        public static readonly Color CellSelectionForeColor = Color.Black;

        /// <summary>
        /// Defines color of the disabled row.
        /// </summary>
        public static readonly Color DisabledRowForeColor = Color.FromArgb(177, 177, 177);

        /// <summary>
        /// Defines the Font of a WarningControlButton
        /// </summary>
        public static readonly Font DefaultMessageFont = CreateFont("Verdana", 11, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Defines the shadow and border color of a WarningControlButton
        /// </summary>
        public static readonly Color WarningControlButtonShadowColor = Color.FromArgb(127, 129, 126);

        /// <summary>
        /// Defines the Fill color of a WarningControlButton
        /// </summary>
        public static readonly Color WarningControlButtonColor = Color.FromArgb(167, 202, 240);

        /// <summary>
        /// Defines the Fill color of a WarningControlButton if the Mouse is over the Button
        /// </summary>
        public static readonly Color WarningControlButtonOverColor = Color.FromArgb(223, 233, 242);

        public const double NavigationButtonOpacityWidth = 18d;


        #region QuarorioJobStateControl

        /// <summary>
        /// Font for the QuarorioJobStateControl
        /// </summary>
        public static readonly Font DefaultQuarorioJobStateControlFont = CreateFont("Verdana", 12f, FontStyle.Bold, GraphicsUnit.Pixel);

        #endregion // QuarorioJobStateControl.

        #region ValueComponent

        /// <summary>
        /// Defines the NavigationButton up (second) color
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorUpSecond = Color.FromArgb(181, 203, 224);

        /// <summary>
        /// Defines the NavigationButton up (first) color
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorUpFirst = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Defines the NavigationButton active (first) color
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorActiveFirst = Color.FromArgb(209, 206, 209);

        /// <summary>
        /// Defines the NavigationButton active (second) color (255,255,255)
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorActiveSecond = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Defines the NavigationButton over (first) color (209,206,209)
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorOverFirst = Color.FromArgb(209, 206, 209);

        /// <summary>
        /// Defines the NavigationButton over (second) color (218,229,240)
        /// </summary>
        public static readonly Color NavigationButtonOpacityColorOverSecond = Color.FromArgb(218, 229, 240);

        /// <summary>
        /// Defines the NavigationButton edge color top (255,255,255)
        /// </summary>
        public static readonly Color NavigationButtonEdgeColorTop = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Defines the NavigationButton edge color bottom (150, 171, 191)
        /// </summary>
        public static readonly Color NavigationButtonEdgeColorBottom = Color.FromArgb(150, 171, 191);

        /// <summary>
        /// Defines the active NavigationButton text font (Verdana 11 Bold)
        /// </summary>
        public static Font CreateNavigationActiveButtonFont()
        {
            // GraphicsUnit.Pixel keeps the text at 11 pixels at any dpi. Each call returns a new
            // Font that the caller must dispose.
            return new Font(QuarorioJobStateControlLogFont, 11, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Defines the NavigationButton text font (Verdana 11 Regular)
        /// </summary>
        public static Font CreateNavigationButtonFont()
        {
            // Same as the active font except for the style. Each call returns a new instance that
            // the caller disposes.
            return new Font(QuarorioJobStateControlLogFont, 11, FontStyle.Regular, GraphicsUnit.Pixel);
        }
        
        /// <summary>
        /// Defines the NavigationButton text color (red)
        /// </summary>
        public static readonly Color NavigationButtonTextColor = Color.Red;

         /// <summary>
        /// Defines the empty shadow to the backgroung color (127,144,161)
        /// </summary>
        public static readonly Color NavigationButtonShadowOpacColor = Color.FromArgb(127, 144, 161);

        /// <summary>
        /// Defines the width of the shadow above the nacigationbutton style
        /// </summary>
        public const int NavigationButtonShadowWidth = 6;

        /// <summary>
        /// Defines the text font (Verdana 12 Bold)
        /// </summary>
        public static Font CreateNavigationButtonTextFont()
        {
            // Unlike the two factories above, this one goes through CreateFont. The caller still
            // owns and disposes the result.
            return CreateFont(QuarorioJobStateControlLogFont, 12, FontStyle.Bold, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Defines the outer frame color if the toolbar is active
        /// </summary>
        public static readonly Color NavigationToolbarOuterFrameActiveColor = Color.FromArgb(137, 156, 173);

        /// <summary>
        /// Defines the outer frame color if the toolbar is not active
        /// </summary>
        public static readonly Color NavigationToolbarOuterFrameIdleColor = Color.FromArgb(137, 156, 173);

        /// <summary>
        /// Defines the color of the back if the toolbar is active
        /// </summary>
        public static readonly Color NavigationToolbarBackActiveColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Defines the color of the back if the toolbar is not active
        /// </summary>
        public static readonly Color NavigationToolbarBackIdleColor = Color.FromArgb(181, 203, 224);

        /// <summary>
        /// Defines the font color of the title if the toolbar is active
        /// </summary>
        public static readonly Color NavigationToolbarTitleActiveColor = Color.FromArgb(0, 70, 186);

        /// <summary>
        /// Defines the font color of the title if the toolbar is not active
        /// </summary>
        public static readonly Color NavigationToolbarTitleIdleColor = Color.FromArgb(255, 255, 255);

        /// <summary>
        /// Defines the font of the title if the toolbar is active
        /// </summary>
        public static readonly Font NavigationToolbarTitleActiveFont = CreateFont("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Defines the font of the title if the toolbar is not active
        /// </summary>
        public static readonly Font NavigationToolbarTitleIdleFont = CreateFont("Verdana", 12, FontStyle.Bold, GraphicsUnit.Pixel);

        /// <summary>
        /// Builds a font from a named family in the unit requested. The FontFamily is only needed
        /// while the Font is constructed and is disposed right after. The returned Font belongs to
        /// the caller, or to the static field it initializes. The FontFamily constructor throws
        /// ArgumentException when the family is not installed. Most callers are static field
        /// initializers, so that exception surfaces as a TypeInitializationException for the whole
        /// class.
        /// </summary>
        private static Font CreateFont(string fontFamilyName, float emSize, FontStyle style, GraphicsUnit unit)
        {
            using (FontFamily fontFamily = new FontFamily(fontFamilyName))
                return new Font(fontFamily, emSize, style, unit);
        }
        #endregion // ValueComponent

        #region OptionGroupBoxCtrl

        /// <summary>
        /// The explicit numbers keep each member's int value fixed if members are reordered or
        /// inserted, so any stored or cast value stays valid. default(ButtonType) is Radio.
        /// </summary>
        public enum ButtonType
        {
            Radio = 0,
            Normal = 1,
            Picture = 2
        }
        
        /// <summary>
        /// Each state has one first/second colour pair among the NavigationButtonOpacityColor
        /// fields: Up, Active and Over. default(ButtonState) is Up.
        /// </summary>
        public enum ButtonState
        {
            Up = 0,
            Active = 1,
            Over = 2
        }

        /// <summary>
        /// Like the overview table categories, these are kept const so they can be passed as
        /// attribute arguments.
        /// </summary>
        public const string OptionGroupBoxPropertyCategoryHeader = "Header";

        public const string OptionGroupBoxPropertyCategoryBorder = "Border";

        public const string OptionGroupBoxPropertyCategoryCell = "Cells";

        public const string OptionGroupBoxPropertyCategoryRowsAndColumns = "Rows And columns";

        public static readonly Color OptionGroupBoxCheckBoxTextColor = Color.FromArgb(0, 0, 0);

        public static readonly Color OptionGroupBoxRegularRowColor = Color.FromArgb(239, 239, 239);

        public static readonly Color OptionGroupBoxRowAlternateColor = Color.FromArgb(255, 255, 255);

        public static readonly Color OptionGroupBoxSelectedCellColor = Color.FromArgb(222, 232, 241);

        public static readonly Color OptionGroupBoxHeaderBackGroundColor = Color.FromArgb(175, 201, 224);

        public static readonly Color OptionGroupBoxHeaderTextColor = Color.FromArgb(0, 0, 0);


        public static readonly Color OptionGroupBoxHeaderTextColorOfNumberSelected = Color.FromArgb(63, 97, 193);
        
        /// <summary>
        /// All three header parts share y = 3. The collapse/expand image starts at x = 3, ahead of
        /// the header image and text.
        /// </summary>
        public static readonly Point OptionGroupBoxHeaderCollapseExpandImageLocation = new Point(3, 3);

        public static readonly Point OptionGroupBoxLocationHeaderImage = new Point(28, 3);

        public static readonly Point OptionGroupBoxLocationHeaderText = new Point(30, 3);

        /// <summary>
        /// These are three separate Font instances with the same settings. Each can be replaced
        /// without touching the others, but none may be disposed, since they are shared.
        /// </summary>
        public static readonly Font OptionGroupBoxHeaderTextFont = CreateFont("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel);

        public static readonly Font OptionGroupBoxHeaderTextFontOfNumberSelected = CreateFont("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel);

        public static readonly Font OptionGroupBoxCheckBoxTextFont = CreateFont("Verdana", 12, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// The default grid is a single cell, one row by one column.
        /// </summary>
        public const int OptionGroupBoxNumberOfRows = 1;

        public const int OptionGroupBoxNumberOfColumns = 1;

        /// <summary>
        /// The header and each row share the 21-pixel height.
        /// </summary>
        public const int OptionGroupBoxHeightRow = 21;

        public const int OptionGroupBoxHeightHeader = 21;

        public const int OptionGroupBoxBorderWidth = 2;

        /// <summary>
        /// Worked layout in a cell: the 14-pixel check box starts at x = 5 and ends at x = 19,
        /// leaving 1 pixel before the text at x = 20. If the box or its offset grows by more than 1
        /// pixel, it overlaps the text unless OptionGroupLocationOfTextCell grows too.
        /// </summary>
        public const int OptionGroupSizeOfCheckBoxInCell = 14;

        public const int OptionGroupLocationOfCheckBoxInCell = 5;

        public const int OptionGroupLocationOfTextCell = 20;

        /// <summary>
        /// By default, the header does not show the number of selected items.
        /// </summary>
        public const bool OptionGroupBoxHeaderShowNumberSelected = false;

        public const bool OptionGroupBoxIsChecked = true;

        public const int OptionGroupBoxDistanceHeaderTextOfNumberSelected = 2;

        #endregion // OptionGroupBoxCtrl

        #region VisualStepsCtrl

        /// <summary>
        /// Values rise from Waiting (0) to Finished (2), so comparisons such as state &gt;= InCycle
        /// follow this order. default(VisualStepState) is Waiting.
        /// </summary>
        public enum VisualStepState
        {
            Waiting = 0,
            InCycle = 1,
            Finished = 2,
        }
					
		#endregion // VisualStepsCtrl.

		#region NoteEmlDetailsCtrl

		/// <summary>
		/// Values 0 to 5 are fixed explicitly. The comma after the last member is allowed and
		/// changes nothing. default(OverviewWorkFlowState) is Held.
		/// </summary>
		public enum OverviewWorkFlowState
		{
            Held = 0,
			InProces = 1,
			Error = 2,
			Warning = 3,
			Deactivated = 4,
            NotCalibrated = 5,
            Ready = 6,
		}
		#endregion

		#region "JobStateControl"

		/// <summary>
		/// The explicit values fix the order Distilling, ColorManagement, Ripping.
		/// default(JobStateProcess) is Distilling.
		/// </summary>
		public enum JobStateProcess
		{
            Distilling = 0,
            ColorManagement = 1,
            Ripping = 2
		}

        #endregion

        #region "RipSettingsDialog"
            
        /// <summary>
        /// Enum for the presentation position
        /// </summary>
        public enum Centering
        {
            /// <summary>
            /// None is 3, not 0, so an unset Centering field holds Center, not None.
            /// </summary>
            Center = 0,
            Horizontal = 1,
            Vertical = 2,
            None = 3
        }

        /// <summary>
        /// Dialog defaults: every option here starts checked.
        /// </summary>
        public const bool RipSettingsBlackOverPrintChacked = true;
        public const bool RipSettingsCmykOverPrintChacked = true;
        public const bool RipSettingsAutoFontReplacementInPdfChecked = true; 
        public const bool RipSettingsPsColorManagementChecked = true;
        public const bool RipSettingsInsertPsPageNoCommentIntoFileNameChecked = true;
        /// <summary>
        /// This default is a string, not a number, so any code that uses it as a count must parse
        /// it first.
        /// </summary>
        public const string RipSettingsCountDownToProcessValue = "2";
        #endregion
    }
}
