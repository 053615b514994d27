/*
 * Supplies user-interface colours for two themes, a grey one and a blue one, behind the
 * IProductPalette interface. ProductPalette keeps the theme type chosen through Initialize and
 * builds one matching theme object the first time Current or GetProductPalette is read, then hands
 * out that same object. Each theme resolves a ProductColors member in GetColor with a switch that
 * either returns a fixed colour or passes the request on to another member. A request ends when a
 * member reaches the default branch and is read by its numeric value from that theme's static
 * 17-entry Colors array. Both theme classes group the same labels, but some groups point to
 * different targets, so the themes differ both in their arrays and in their routing. Callers are
 * expected to run Initialize before reading Current, because a theme built earlier stays cached
 * until Initialize clears it.
 */
using QUARORIO.CPTypes.ProductInfo;

namespace CPTools.ProductInfo.Boundaries
{
    #region Palettes

    /// <summary>
    /// Product Color Palette accessor class.
    /// </summary>
    public static class ProductPalette
    {
        #region Fields

        /// <summary>
        /// Holds the current color Palette.
        /// </summary>
        private static ProductPalettes _current;

        /// <summary>
        /// Holds the current color Palette Interface.
        /// </summary>
        private static IProductPalette _currentObject;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current resource module dependend IProductPalette interface implementation object.
        /// </summary>
        public static IProductPalette Current => GetProductPalette();

        /// <summary>
        /// Gets the current resource module dependend product palette type.
        /// </summary>
        public static ProductPalettes CurrentType => _current;

        #endregion

        #region Public speciffic methods

        /// <summary>
        /// Mandatory initializing method.
        /// </summary>
        /// <param name="productPalette">Product palette to init with. This value is determining between Blue and Gray themes.</param>
        public static void Initialize(ProductPalettes productPalette)
        {
            // CurrentType returns this value as soon as it is stored. The cached theme object is
            // not rebuilt here but on the next GetProductPalette call, so there is a short window
            // where CurrentType is already new and no theme object exists yet.
            _current = productPalette;
            // Clearing the cached object makes the next GetProductPalette call build the theme for
            // the new type. Without this, a theme created earlier would keep being returned after
            // a switch between Blue and Grey.
            _currentObject = null; //Must renew themes!
        }

        /// <summary>
        /// Gets the current IProductPalette interface implementation object.
        /// </summary>
        /// <returns></returns>
        public static IProductPalette GetProductPalette()
        {
            // The theme object is created on first use and then reused until Initialize clears it
            // again.
            if (_currentObject == null)
            {
                // Only BlueProductPalette selects the blue theme. Any other value, including one
                // that Initialize never set, falls back to the grey theme.
                if (_current == ProductPalettes.BlueProductPalette)
                {
                    // The blue theme reports UseFlatButtons as false and ColorPaletteIndex as 1.
                    // The instance holds no fields of its own, and its colour table is a static
                    // array shared by all instances, so rebuilding it after each Initialize costs
                    // only an allocation.
                    _currentObject = new CPBlueProductPalette();
                }
                else
                {
                    // The grey theme reports UseFlatButtons as true and ColorPaletteIndex as 2.
                    // Like the blue theme, it keeps no per-instance state, so a new instance made
                    // after Initialize returns the same colours as any earlier grey instance.
                    _currentObject = new CPGreyProductPalette();
                }
            }

            // Every caller gets the same instance until the next Initialize, so a reference held
            // across an Initialize call keeps the old theme.
            return _currentObject;
        }
        #endregion

    }

    /// <summary>
    /// Used to determine the classic gray products color palette.
    /// </summary>
    public class CPGreyProductPalette : IProductPalette
    {
        #region Interface Requirements

        /// <summary>
        /// Indicates that this UI element should use FlatButton archetype instead of MSOfficeButton.
        /// </summary>
        public bool UseFlatButtons => true;

        /// <summary>
        /// Gets an index in the Colors vector as indicated in the project file.
        /// </summary>
        public int ColorPaletteIndex => 2;

        /// <summary>
        /// Gets color by index in the Colors vector.
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Color GetColor(int colorId)
        {
            // The index must lie within the 17 entries of Colors (0 to 16). Any other value throws
            // IndexOutOfRangeException.
            return Colors[colorId];
        }

        /// <summary>
        /// Gets color by ColorsId in the Colors vector.
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Color GetColor(ProductColors colorId)
        {
            // Named elements are aliases that resolve through further GetColor calls. Each chain
            // must end at a member handled by the default branch. A case that maps back to itself,
            // directly or through other cases, recurses until the stack overflows.
            switch (colorId)
            {
                // Purple, Yellow and Green are fixed colours, the same in both themes, and never
                // read the Colors array.
                case ProductColors.Purple: return System.Drawing.ColorTranslator.FromHtml("#FF33CC");
                // Color.Yellow is a known colour. In System.Drawing, equality between Color values
                // also compares the known-colour state, so this result is not equal to
                // Color.FromArgb(255, 255, 0), even though the ARGB values match.
                case ProductColors.Yellow: return System.Drawing.Color.Yellow;
                // Color.Green is the known colour whose green channel is 128, not 255. Code that
                // expects pure green from this member gets the darker named shade in both themes.
                case ProductColors.Green: return System.Drawing.Color.Green;
                // Both column borders share the component background here. The blue theme gives
                // the right border the column void background instead.
                case ProductColors.Column_Left_Border: return GetColor(ProductColors.Component_Background);
                // In this theme the right border resolves to the Component Background entry,
                // #EDEDED, so the left and right borders of a column cannot be told apart by
                // colour.
                case ProductColors.Column_Right_Border: return GetColor(ProductColors.Component_Background);
                // The unselected top resolves through Window to #FAFAFA. The bottom, on the next
                // label, uses the void background #F5F5F5, so the two ends differ only slightly.
                case ProductColors.Column_Item_Unselected_Top: return GetColor(ProductColors.Window);
                case ProductColors.Column_Item_Unselected_Bottom: return GetColor(ProductColors.Component_ColumnVoidBackground);
                // Hovering uses two different base entries here: Text, #E6E6E6, for the first
                // colour and Component Background, #EDEDED, for the second. The blue theme sends
                // both hover colours to Text.
                case ProductColors.Click_Button_Over_1: return GetColor(ProductColors.Text);
                case ProductColors.Click_Button_Over_2: return GetColor(ProductColors.Component_Background);
                // The pressed pair resolves to Line, #CCCCCC, and Window, #FAFAFA, giving two
                // distinct colours. In the blue theme both pressed colours resolve to the same
                // entry.
                case ProductColors.Click_Button_Down_1: return GetColor(ProductColors.Line);
                case ProductColors.Click_Button_Down_2: return GetColor(ProductColors.Window);
                // The selected top resolves to Text, #E6E6E6, while the selected bottom on the
                // next label falls into the black group. A selected column item therefore pairs a
                // light grey with black in this theme.
                case ProductColors.Column_Item_Selected_Top: return GetColor(ProductColors.Text);
                // Stacked case labels with no statements between them share the body that follows
                // them. A statement placed after one of these labels would split it away from the
                // group.
                case ProductColors.Column_Item_Selected_Bottom:
                case ProductColors.Header_Welcome_Under_Logo_Background:
                case ProductColors.Header_Welcome_Body_Top:
                case ProductColors.Header_Welcome_Body_Bottom:
                    // This group and the next both resolve to Button_3D_Shadow, which is black in
                    // both themes.
                    return GetColor(ProductColors.Button_3D_Shadow);
                // This group and the one above return the same target but are kept as separate
                // groups, so one can be pointed elsewhere without touching the other.
                case ProductColors.Header_Welcome_Title:
                case ProductColors.Header_Bar_Background_Top:
                case ProductColors.Header_Bar_Background_Bottom:
                case ProductColors.Header_Bar_Down_Arrow:
                    return GetColor(ProductColors.Button_3D_Shadow);
                // The welcome background resolves to Component Background, #EDEDED. In the blue
                // theme the same member resolves through Text, so the two themes use different
                // base entries here, not just different values.
                case ProductColors.Main_Welcome_Background: return GetColor(ProductColors.Component_Background);
                // The title background bottom uses Line, #CCCCCC. Most welcome and review surfaces
                // in this theme are routed to the basic greys rather than to the blue-tinted
                // entries the blue theme uses.
                case ProductColors.Main_Welcome_Title_Background_Bottom: return GetColor(ProductColors.Line);
                // The review title top resolves to Window, #FAFAFA, the lightest grey entry apart
                // from pure white.
                case ProductColors.Main_Review_Title_Background_top: return GetColor(ProductColors.Window);
                // The review body runs from Text, #E6E6E6, at the top to the focus blue, #3D88CB,
                // at the bottom on the next label. This is one of the few places where the grey
                // theme mixes grey and blue in one pair.
                case ProductColors.Main_Review_Body_Top: return GetColor(ProductColors.Text);
                case ProductColors.Main_Review_Body_Bottom: return GetColor(ProductColors.Button_3D_Focus);
                // The transient panel background resolves to Line, #CCCCCC. The blue theme uses
                // Slider_Ball_Center_Color for the same member.
                case ProductColors.Page_Transient_Panel_Transent_Background: return GetColor(ProductColors.Line);
                // The transition panel bottom uses Component Background, #EDEDED, while its top,
                // listed with Separator_Line further down, resolves to Line, #CCCCCC.
                case ProductColors.Transition_Panels_Background_Bottom: return GetColor(ProductColors.Component_Background);
                // This singular transition panel member resolves to Line directly. Its value
                // matches the plural member's top colour in this theme.
                case ProductColors.Transition_Panel_Background: return GetColor(ProductColors.Line);
                // The popup background resolves to Window, #FAFAFA. In the blue theme it becomes
                // Color.White.
                case ProductColors.Widow_popup_background: return GetColor(ProductColors.Window);
                // Both labels resolve to Button_Top, the slate #475869, which is the same entry in
                // both themes.
                case ProductColors.Column_Item_Arrow:
                case ProductColors.Header_Welcome_Under_Logo_Background_Top:
                    return GetColor(ProductColors.Button_Top);
                // The default background resolves to the focus blue, #3D88CB. That entry is
                // identical in both arrays, so this member returns the same colour whichever theme
                // is active.
                case ProductColors.Background_Default:
                    return GetColor(ProductColors.Button_3D_Focus);
                // Both labels return Button_Top, the slate #475869, whatever the member name
                // suggests. The bottom of the under-logo background matches its top, which is
                // routed to the same entry above.
                case ProductColors.Header_Welcome_Under_Logo_Background_Bottom:
                case ProductColors.RibbonDarkOrange:
                    return GetColor(ProductColors.Button_Top);
                // This member returns the focus blue, #3D88CB, in both themes, because both route
                // it to Button_3D_Focus and that entry is the same in both arrays.
                case ProductColors.RibbonLightOrange: return GetColor(ProductColors.Button_3D_Focus);
                // The down arrow uses the Text grey, #E6E6E6, the same entry used for tab and
                // header backgrounds further down.
                case ProductColors.Button_Down_Arrow: return GetColor(ProductColors.Text);
                // Every member in the selected-and-active group below is routed through this case.
                // Changing its target here recolours all of them in the grey theme.
                case ProductColors.Row_Background_Selected: return GetColor(ProductColors.Line);
                // The tab background uses Component Background, #EDEDED, the same as the main and
                // form backgrounds in the large group below.
                case ProductColors.Tab_Background: return GetColor(ProductColors.Component_Background);
                // The selected tab runs from Text, #E6E6E6, at the top to Component Background,
                // #EDEDED, at the bottom, with its line in Line, #CCCCCC.
                case ProductColors.Tab_Selected_Top: return GetColor(ProductColors.Text);
                case ProductColors.Tab_Selected_Bottom: return GetColor(ProductColors.Component_Background);
                case ProductColors.Tab_Selected_Line: return GetColor(ProductColors.Line);
                // Unselected tabs use Window, #FAFAFA, so in this theme they are lighter than the
                // selected tab's top colour.
                case ProductColors.Tab_Unselected_Background: return GetColor(ProductColors.Window);
                // The unselected tab line uses the Text grey, #E6E6E6, which is lighter than the
                // selected tab line.
                case ProductColors.Tab_Unselected_Line: return GetColor(ProductColors.Text);
                // Selection, focus and hover borders all resolve to #3D88CB, so in this theme
                // these three states share a single border colour.
                case ProductColors.Selection_Border: return GetColor(ProductColors.Button_3D_Focus);
                case ProductColors.Focus_Border: return GetColor(ProductColors.Button_3D_Focus);
                case ProductColors.Hover_Border: return GetColor(ProductColors.Button_3D_Focus);
                // The alternate row colour is Row_Background_Unselected_2, #DBDBDB in this theme.
                case ProductColors.Row_Background_Alternate: return GetColor(ProductColors.Row_Background_Unselected_2);
                // Separator_Line is both a label here and a target in the separators group below.
                // Members of that group therefore take two steps, first to Separator_Line and then
                // to Line, #CCCCCC.
                case ProductColors.Transition_Panels_Background_Top:
                case ProductColors.Separator_Line:
                    return GetColor(ProductColors.Line);
                // Text and fore colours are black, as Button_3D_Shadow is in both themes.
                case ProductColors.Black: case ProductColors.ColBlack: case ProductColors.BlackText: case ProductColors.MenuText:
                case ProductColors.MenuTextColor: case ProductColors.worflowText: case ProductColors.TABCOLOR1: case ProductColors.CPTextColor:
                case ProductColors.CP_MENU_TEXT: case ProductColors.EnabledMenuText: case ProductColors.MenuBarItemForeColor:
                case ProductColors.MenuItemFrontColor: case ProductColors.MainFont: case ProductColors.TextCaptionForeColor:
                case ProductColors.TextForeground: case ProductColors.TextDark: case ProductColors.ControlDefaultDominantText:
                case ProductColors.CPRuleSetTemplatesMenuForeColor: case ProductColors.Remote_EmailMessageText:
                case ProductColors.menuStrip_TextColor: case ProductColors.NavbarForecolor: case ProductColors.TabControlHeaderSelectedTextColor:
                case ProductColors.TabHeaderSelectedText: case ProductColors.TabHeaderNonSelectedText: case ProductColors.DatabaseTabText_Color:
                case ProductColors.DatabaseTabSelectedText_Color: case ProductColors.QueuePrinterInfo: case ProductColors.ToolbarText:
                // DialogNamesBackground and SkinColor sit in this text group despite their names,
                // so they resolve to black as well.
                case ProductColors.BoxFontSelected: case ProductColors.DialogNamesBackground: case ProductColors.SkinColor:
                case ProductColors.WindowShadow:
                    // Button_3D_Shadow reaches the default branch and reads the Black entry.
                    // Color.Black is a known colour, so it does not compare equal to
                    // Color.FromArgb(0, 0, 0).
                    return GetColor(ProductColors.Button_3D_Shadow);
                // Dark greys take the slate of Button_Top.
                case ProductColors.Gunmetal: case ProductColors.CarbonGray: case ProductColors.CarbonGrey: case ProductColors.DarkModeBackground:
                    // These four members resolve to #475869. That entry is shared by both arrays,
                    // so dark mode and carbon members look the same under either theme.
                    return GetColor(ProductColors.Button_Top);
                // Main, form and content backgrounds use Component_Background.
                case ProductColors.PrimaryBackColor: case ProductColors.windowContentBackground: case ProductColors.MAIN_CONTENT_BACKGROUND_COLOR:
                case ProductColors.MainBack: case ProductColors.Back_Main: case ProductColors.FormBackground: case ProductColors.FormBackColor:
                case ProductColors.GeneralCP_BG: case ProductColors.BasicBack: case ProductColors.BackColor: case ProductColors.ControlBackground:
                case ProductColors.ControlBack: case ProductColors.CPContentColor: case ProductColors.DialogBackground:
                case ProductColors.DialogControlBackground: case ProductColors.BG_C: case ProductColors.PanelBackground:
                case ProductColors.WindowBase: case ProductColors.ButtonBase: case ProductColors.MainListBackgroundColor:
                case ProductColors.WorkflowOverviewBackgroundColor: case ProductColors.ManualJobManagerBackground:
                case ProductColors.ColorManagementTab_Bg: case ProductColors.ColorTabBackGround: case ProductColors.SubTabControlBGColor:
                case ProductColors.RemoteTabPageBackColor: case ProductColors.Remote_FormPanelBackColor: case ProductColors.PanelInformationBackColor:
                case ProductColors.InformationControlBackground: case ProductColors.ColorInfoPanel: case ProductColors.InfoBoxBackColor2:
                case ProductColors.PopupBackground: case ProductColors.ToolBackground: case ProductColors.NestedArea:
                case ProductColors.ContainersWizardUpload: case ProductColors.CwBackgroundBrush: case ProductColors.Grid_BackgroundColor:
                // PageBorder is listed here with the backgrounds, not in the borders group, so it
                // returns #EDEDED rather than the Line grey.
                case ProductColors.DialogPanel: case ProductColors.UserEditorsBackground: case ProductColors.PageBorder:
                // ForgroundColorIndex1 is also in this background group and resolves to Component
                // Background.
                case ProductColors.ForgroundColorIndex1: case ProductColors.ColorFilterArea: case ProductColors.ColorMainFilterBackground:
                case ProductColors.ProductBackColor: case ProductColors.MarketSegment: case ProductColors.Nesting: case ProductColors.ColorProof:
                    // With about sixty labels, this is the largest single target group. In this
                    // theme each of them returns #EDEDED.
                    return GetColor(ProductColors.Component_Background);
                // Light backgrounds use the void background.
                case ProductColors.SecondaryBackColor: case ProductColors.BackgroundLight: case ProductColors.LightBackgroung:
                case ProductColors.ControlLightLight: case ProductColors.CpControlLight1: case ProductColors.SoftCommonLighten:
                case ProductColors.PrimaryLightColor: case ProductColors.CPLeftSidePanelRowBackground: case ProductColors.ImageListCellDefaultColor:
                case ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxRowRegularColor: case ProductColors.OutputToolBarColor:
                case ProductColors.FramesEditControlFixedTextBackground: case ProductColors.WizardHelpTextBackColor:
                // ForeColor and Remote_ImageBorder sit in this light-background group and return
                // the void background, #F5F5F5. They do not return a text or border colour.
                case ProductColors.Remote_ImageBorder: case ProductColors.ForeColor:
                    return GetColor(ProductColors.Component_ColumnVoidBackground);
                // Cell, input and list backgrounds use Window.
                case ProductColors.ColCellBackground: case ProductColors.TextBoxBackgroundColor: case ProductColors.SearchField:
                case ProductColors.DialogItemBackground_menuWindows: case ProductColors.DialogItemBackground_settingsWindows:
                case ProductColors.TreeNode: case ProductColors.QueuePrinterInfoMain: case ProductColors.QueuePrinterInfoSubText:
                // Even rows use Window, #FAFAFA, and the alternating group below uses #DBDBDB.
                // Together they give the two row shades of a striped grid in this theme.
                case ProductColors.EvenRow: case ProductColors.EvenRowBackground:
                    return GetColor(ProductColors.Window);
                // Alternating rows follow Row_Background_Alternate.
                case ProductColors.AlternatingRowBackColor: case ProductColors.PropertyGridAlternateRowBackground:
                case ProductColors.PropertyEditorAlternatingRowBackground: case ProductColors.CPAlternateContentColor:
                case ProductColors.XControlGridAlternativeRow: case ProductColors.RemoteInterlaceRowsColor:
                // Other_Grey_1, TableGray and LightGray take the alternate-row route. Each needs
                // two steps: first to Row_Background_Alternate, then to
                // Row_Background_Unselected_2.
                case ProductColors.OverviewControlBackSeparator: case ProductColors.BackgroundAlternate: case ProductColors.Other_Grey_1:
                case ProductColors.TableGray: case ProductColors.LightGray:
                    // Row_Background_Alternate is itself handled by a case above, so this group
                    // never reaches the array directly. Its colour follows whatever that case
                    // returns.
                    return GetColor(ProductColors.Row_Background_Alternate);
                // Menus, tool strips, headers and category rows use the Text grey, as tabs do.
                case ProductColors.ColMenuStrip: case ProductColors.MenuBackground: case ProductColors.MenuBackColor:
                case ProductColors.ToolStripGradientMiddle: case ProductColors.ToolbarMiddle: case ProductColors.ToolStripBackColor:
                case ProductColors.ToolStripBackgroundColor: case ProductColors.ToolBarBackgroundColor: case ProductColors.BackColor_ToolBar:
                case ProductColors.ToolbarColor: case ProductColors.CPToolstripColor: case ProductColors.PlanningLegacyToolstrip:
                case ProductColors.ManualJobManagerToolStripBackground: case ProductColors.SubToolbarBackgroundNormal:
                case ProductColors.NavbarBackground: case ProductColors.NavigationBar: case ProductColors.TabControlHeader:
                case ProductColors.TabHeader: case ProductColors.TabHeaderColor: case ProductColors.TabControlHeaderBackColor:
                case ProductColors.HeaderMainColor: case ProductColors.Header__background_color: case ProductColors.ControlTabHeaderColor:
                case ProductColors.DatabaseTabHeader_Color: case ProductColors.ImagePreviewTabHeaderColor: case ProductColors.XGridHeader:
                case ProductColors.TableHeader: case ProductColors.GroupHeader: case ProductColors.PanelHeaderBackColor:
                case ProductColors.PageHeaderBorderAndBackground: case ProductColors.MidleColor_Header: case ProductColors.CaliWizardHeader:
                case ProductColors.CwTitleBackgroundBrush: case ProductColors.CwTabHeaderBackgroundBrush:
                case ProductColors.OverviewGroupTitleBarBack: case ProductColors.Remote_PanelTitleBackColor: case ProductColors.DialogPanelCaption:
                case ProductColors.CPGridCaptionColor: case ProductColors.GroupCaptionLarge: case ProductColors.CategoryBackColor:
                case ProductColors.PropertyGridCategoryBackground: case ProductColors.PropertyEditorCategoryBackground:
                case ProductColors.FramesEditControlCategoryBackground: case ProductColors.ControlPanelColor1:
                case ProductColors.WizardMenueBackColor: case ProductColors.DarkLightGrey: case ProductColors.DarkMediumGrey:
                case ProductColors.TABCOLOR5: case ProductColors.TABCOLOR6: case ProductColors.Gray2: case ProductColors.Gray4:
                case ProductColors.Other_Grey_2: case ProductColors.MediumLightGray: case ProductColors.DistintcGray: case ProductColors.SoftCommon:
                case ProductColors.Colorproof3TabMenu: case ProductColors.SoftProofTabColor:
                // ButtonPanelForeground, ButtonEnabled and ToolstripButtonColor belong to this
                // header and menu group and resolve to the Text grey, #E6E6E6.
                case ProductColors.ButtonPanelForeground: case ProductColors.COLOR_50: case ProductColors.Background_B5:
                case ProductColors.BackColorItemButtonsAuxiliary: case ProductColors.ButtonEnabled: case ProductColors.ToolstripButtonColor:
                    // Menus, tool strips and headers end on the same Text entry as the down arrow
                    // and the hover colour of clickable buttons.
                    return GetColor(ProductColors.Text);
                // Disabled and inactive parts use Row_Background_Unselected_2.
                case ProductColors.TabHeaderDisabled: case ProductColors.TabDisabledHeader: case ProductColors.TabHeaderDisabledBackground:
                case ProductColors.TabHeaderDisabledColor: case ProductColors.TabControlHeaderBackgroundDisabled:
                case ProductColors.ControlTabHeaderDisabledColor: case ProductColors.DatabaseTabDisabled_HeaderColor:
                case ProductColors.ImagePreviewTabDisabledHeaderColor: case ProductColors.MainPane_DisabledTabHeaderBackground:
                case ProductColors.FastInfoAreaHeaderDisabledBackground: case ProductColors.HeaderDisabled: case ProductColors.PanelDisabledColor:
                case ProductColors.CpControlDisabledLight1: case ProductColors.DisabledItemButtons: case ProductColors.ButtonDisabled:
                case ProductColors.DisabledGStiterAndSidebarColor: case ProductColors.ToolBarInactiveBackgroundColor:
                case ProductColors.TextBoxDisabledBackground: case ProductColors.PlanningTabcontrolBorderDisabled: case ProductColors.Boundary_B5:
                // ButtonDisabledBorder is grouped with the disabled backgrounds rather than with
                // the borders, so it resolves to #DBDBDB.
                case ProductColors.COLOR_17: case ProductColors.Color27: case ProductColors.ButtonDisabledBorder:
                case ProductColors.UC_TabControl__header__Customer__gradDark:
                    return GetColor(ProductColors.Row_Background_Unselected_2);
                // Disabled text and disabled borders use Line.
                case ProductColors.DatabaseTabDisabledText_Color: case ProductColors.TabHeaderDisabledText:
                case ProductColors.HeaderDisabledBorderColor: case ProductColors.DatabaseTabSelectedTab_BorderDisabledColor:
                    return GetColor(ProductColors.Line);
                // Borders, frames, edges and grid lines use Line.
                case ProductColors.BorderBackground: case ProductColors.Border: case ProductColors.BorderColor2: case ProductColors.BorderColorLight:
                case ProductColors.BorderDefaultColor: case ProductColors.BorderLight: case ProductColors.DefaultBorder:
                case ProductColors.GridBorder: case ProductColors.GridColor: case ProductColors.GridLines: case ProductColors.ColumnHeader:
                case ProductColors.TableCellDataBorder: case ProductColors.DataGridCellsLine: case ProductColors.DataGridEdge:
                case ProductColors.PanelBorder: case ProductColors.PanelFrameColor: case ProductColors.TabBorder: case ProductColors.TabBorderColor:
                case ProductColors.TabControlBorder: case ProductColors.ColorTabControlBorder: case ProductColors.ControlTabBorderColor:
                case ProductColors.PlanningTabcontrolBorder: case ProductColors.MainPane_NormalTabHeaderBorder:
                case ProductColors.DatabaseTabSelectedTab_BorderColor: case ProductColors.Back_TabsBodyBorder: case ProductColors.ControlBorder:
                case ProductColors.InputBorders: case ProductColors.ControlDark: case ProductColors.OuterFrame: case ProductColors.Outer_edge_color:
                case ProductColors.Boundary_B2: case ProductColors.HeaderBorderColor: case ProductColors.OutputPanels_EventLogEdge:
                case ProductColors.FastInfoAreaBorders: case ProductColors.COLOR_13: case ProductColors.Color23:
                case ProductColors.DialogToolBarColor: case ProductColors.EditAttributesBorderOutside:
                case ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxBorderColor: case ProductColors.UC_CheckBox__checkButton:
                // ReviewForeground, UC_CheckBox__checkButton and
                // DialogItemBackground_rulesOverview are placed with the borders and resolve to
                // #CCCCCC.
                case ProductColors.ColorLid: case ProductColors.ReviewForeground: case ProductColors.DialogItemBackground_rulesOverview:
                case ProductColors.ColorListColorFieldBorder: case ProductColors.ButtonFrameBorder: case ProductColors.PTB08:
                case ProductColors.PTB09: case ProductColors.QuarorioPage_Border: case ProductColors.PaletteColor21: case ProductColors.F_M_C:
                case ProductColors.BORDER_FILL: case ProductColors.SHAPE_BORDER: case ProductColors.FastAreaSettingArea_Border:
                case ProductColors.CPGroupFrame: case ProductColors.TaskGroupBox: case ProductColors.ProductGradientDarkColor:
                case ProductColors.DarkAcid: case ProductColors.ContourLiner:
                    // This group reaches the array in one step through Line. The separators group
                    // below takes an extra step through Separator_Line.
                    return GetColor(ProductColors.Line);
                // Separators and divider lines follow Separator_Line.
                case ProductColors.ListLineColor: case ProductColors.ItemLine: case ProductColors.SeparatorLine: case ProductColors.DividerLineColor:
                case ProductColors.BigButtonsDividerColor: case ProductColors.ButtonSplitterColor: case ProductColors.FormHeaderLine:
                case ProductColors.ProductEnclosingLineColor: case ProductColors.ProductControlColor_34: case ProductColors.ClrIdent20:
                case ProductColors.color8: case ProductColors.SpotColorBrowserLineColor: case ProductColors.PlanningDivider:
                    // Repointing the Separator_Line case above would move every member of this
                    // group along with it.
                    return GetColor(ProductColors.Separator_Line);
                // Selected and active items follow Row_Background_Selected.
                case ProductColors.worflowItemSelected: case ProductColors.ImageListCellSelectedColor: case ProductColors.TabHeaderSelectedBackground:
                case ProductColors.DatabaseTabSelected_HeaderColor: case ProductColors.TabHeaderSelectedColor:
                case ProductColors.TabPageHeaderSelected: case ProductColors.TabSelectedBackground: case ProductColors.TabHeaderActive:
                case ProductColors.HeaderActive: case ProductColors.ToolstripStripesSelected: case ProductColors.ControlTabSelectionHighLightBGColor:
                case ProductColors.Page__Active_field_color: case ProductColors.ToolstripButtonPressedColor:
                    return GetColor(ProductColors.Row_Background_Selected);
                // The darker selection and selected borders use Column_Item_Selected_Border.
                case ProductColors.worflowItemSelectedDark: case ProductColors.TabControlBorderSelected: case ProductColors.BorderInnerActive:
                case ProductColors.NavigationSearchButtonSelectedBackColor: case ProductColors.RemoteBorderColor:
                    return GetColor(ProductColors.Column_Item_Selected_Border);
                // Hover backgrounds use Button_Down_2.
                case ProductColors.Hover: case ProductColors.TabHeaderMouseOverBackground: case ProductColors.DatabaseTabHeader_HoverColor:
                case ProductColors.ControlMouseOver: case ProductColors.ButtonMouseOver: case ProductColors.ButtonStatusHover:
                    return GetColor(ProductColors.Button_Down_2);
                // Highlights, accents and the brand blues use Button_3D_Focus.
                case ProductColors.Highlight: case ProductColors.Hightlight: case ProductColors.CPControlHighLight1: case ProductColors.BrandPrimary:
                case ProductColors.BrandSecondary: case ProductColors.GeneralAccent: case ProductColors.ActionColor: case ProductColors.Blue:
                case ProductColors.QUARORIOBlue: case ProductColors.BraraNex_Blue: case ProductColors.GradientBlue:
                case ProductColors.CPToolstripSaveButtonFormColor: case ProductColors.DialogFrame:
                    return GetColor(ProductColors.Button_3D_Focus);
                // Light blues use Row_Background_Unselected_3.
                case ProductColors.PaleBlue: case ProductColors.LightBlue: case ProductColors.LiteBlue: case ProductColors.BlueLight:
                    return GetColor(ProductColors.Row_Background_Unselected_3);
                // Red fill uses Slider_Ball_Leading_Color, red in both themes.
                case ProductColors.Crimson1_Fill_357: return GetColor(ProductColors.Slider_Ball_Leading_Color);
                // Color.White is returned directly and never read from the array, so this member
                // stays the same in both themes.
                case ProductColors.White: return System.Drawing.Color.White;
                // SeaFoamGreen and the fixed colours around it are parsed or named here rather
                // than stored in Colors. They do not depend on array positions.
                case ProductColors.SeaFoamGreen: return System.Drawing.ColorTranslator.FromHtml("#9FE2BF");
                // Color.Violet is a named known colour, with the same equality caveat as Yellow
                // and White.
                case ProductColors.ProductFormSpecialsViolet: return System.Drawing.Color.Violet;
                // Members without a case are cast to their numeric value and used as an index into
                // Colors. This relies on the base members, such as Component_Background and Line,
                // having values that match their positions in the array. For example,
                // Button_3D_Focus must equal 6 to get #3D88CB. A member with no case whose value
                // is 17 or more throws.
                default: return GetColor((int)colorId);
            }
        }
        #endregion
        #region Colors

        /// <summary>
        /// Position is the contract. The entry order must match the numeric values of the base
        /// ProductColors members, and both themes must keep the same length and order. Several grey
        /// entries repeat one another, such as #EDEDED at 0 and 9, and #CCCCCC at 3, 11 and 13, so
        /// those names look identical in this theme.
        /// </summary>
        private static readonly System.Drawing.Color[] Colors = new[]
        {
            System.Drawing.ColorTranslator.FromHtml("#EDEDED"), //Component Background
            System.Drawing.ColorTranslator.FromHtml("#F5F5F5"), //Component ColumnVoidBackground
            System.Drawing.ColorTranslator.FromHtml("#FAFAFA"), //Window
            System.Drawing.ColorTranslator.FromHtml("#CCCCCC"), //Line
            System.Drawing.ColorTranslator.FromHtml("#E6E6E6"), //Text
            System.Drawing.ColorTranslator.FromHtml("#475869"), //Button_Top
            System.Drawing.ColorTranslator.FromHtml("#3D88CB"), //Button_3D_Focus
            System.Drawing.Color.Black, //Button_3D_Shadow
            System.Drawing.Color.Red, //Slider_Ball_Leading_Color
            System.Drawing.ColorTranslator.FromHtml("#EDEDED"), //Button_Down_1
            System.Drawing.ColorTranslator.FromHtml("#E6E6E6"), //Button_Down_2
            System.Drawing.ColorTranslator.FromHtml("#CCCCCC"), //Slider_Ball_Center_Color
            System.Drawing.ColorTranslator.FromHtml("#E6E6E6"), //Row_Background_Unselected
            System.Drawing.ColorTranslator.FromHtml("#CCCCCC"), //Row_Line_Unselected
            System.Drawing.ColorTranslator.FromHtml("#3D88CB"), //Column_Item_Selected_Border
            System.Drawing.ColorTranslator.FromHtml("#DBDBDB"), //Row_Background_Unselected_2
            System.Drawing.ColorTranslator.FromHtml("#EDF4FB") //Row_Background_Unselected_3
        };
        #endregion
    }

    /// <summary>
    /// Used to determine the new products color palette.
    /// </summary>
    public class CPBlueProductPalette : IProductPalette
    {
        #region Interface Requirements

        /// <summary>
        /// Indicates that this UI element should use FlatButton archetype instead of MSOfficeButton.
        /// </summary>
        public bool UseFlatButtons => false;

        /// <summary>
        /// Gets an index in the Colors vector as indicated in the project file.
        /// </summary>
        public int ColorPaletteIndex => 1;

        /// <summary>
        /// Gets color by index in the Colors vector.
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Color GetColor(int colorId)
        {
            // Same range rule as the grey theme: valid indices are 0 to 16, and anything else
            // throws.
            return Colors[colorId];
        }

        /// <summary>
        /// Gets color by ColorsId in the Colors vector.
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Color GetColor(ProductColors colorId)
        {
            // The resolution works as in the grey theme, but many aliases point to different base
            // entries. Changing a mapping here does not affect the grey theme, and the reverse
            // holds too.
            switch (colorId)
            {
                // This fixed colour and the next two duplicate the grey theme's values. A change
                // to them has to be made in both classes to keep the themes in step.
                case ProductColors.Purple: return System.Drawing.ColorTranslator.FromHtml("#FF33CC");
                case ProductColors.Yellow: return System.Drawing.Color.Yellow;
                case ProductColors.Green: return System.Drawing.Color.Green;
                // The left border resolves to the Component Background entry, (181, 203, 224), the
                // darkest of the blue-tinted background entries.
                case ProductColors.Column_Left_Border: return GetColor(ProductColors.Component_Background);
                // This border differs from the left border in this theme only. It uses the void
                // background, (223, 233, 242), against (181, 203, 224) for the left border.
                case ProductColors.Column_Right_Border: return GetColor(ProductColors.Component_ColumnVoidBackground);
                // The unselected top is Window, which here is Color.White, over the void
                // background (223, 233, 242) on the next label.
                case ProductColors.Column_Item_Unselected_Top: return GetColor(ProductColors.Window);
                case ProductColors.Column_Item_Unselected_Bottom: return GetColor(ProductColors.Component_ColumnVoidBackground);
                // Both hover colours resolve to Text, (239, 239, 239), so a hovered button shows
                // one flat colour in this theme.
                case ProductColors.Click_Button_Over_1: return GetColor(ProductColors.Text);
                case ProductColors.Click_Button_Over_2: return GetColor(ProductColors.Text);
                // Both pressed-button colours resolve to Slider_Ball_Center_Color, (165, 205,
                // 242), so the pressed state shows no gradient.
                case ProductColors.Click_Button_Down_1: return GetColor(ProductColors.Slider_Ball_Center_Color);
                case ProductColors.Click_Button_Down_2: return GetColor(ProductColors.Slider_Ball_Center_Color);
                // The selected top uses Row_Background_Unselected, (243, 246, 251). The grey theme
                // never routes any member to that entry; it is reached there only through the
                // default branch.
                case ProductColors.Column_Item_Selected_Top: return GetColor(ProductColors.Row_Background_Unselected);
                // These labels fall through to black, as in the grey theme.
                case ProductColors.Column_Item_Selected_Bottom:
                case ProductColors.Header_Welcome_Under_Logo_Background:
                case ProductColors.Header_Welcome_Body_Top:
                case ProductColors.Header_Welcome_Body_Bottom:
                    return GetColor(ProductColors.Button_3D_Shadow);
                case ProductColors.Header_Welcome_Title:
                case ProductColors.Header_Bar_Background_Top:
                case ProductColors.Header_Bar_Background_Bottom:
                case ProductColors.Header_Bar_Down_Arrow:
                    return GetColor(ProductColors.Button_3D_Shadow);
                // The welcome background uses Text, (239, 239, 239), where the grey theme uses
                // Component Background.
                case ProductColors.Main_Welcome_Background: return GetColor(ProductColors.Text);
                // Row_Line_Unselected, (96, 144, 190), is used for the welcome title bottom and
                // for both ends of the review title and body bottom. It is the darkest blue routed
                // to in the welcome and review area.
                case ProductColors.Main_Welcome_Title_Background_Bottom: return GetColor(ProductColors.Row_Line_Unselected);
                case ProductColors.Main_Review_Title_Background_top: return GetColor(ProductColors.Row_Line_Unselected);
                // The review body runs from (165, 205, 242) at the top to (96, 144, 190) at the
                // bottom.
                case ProductColors.Main_Review_Body_Top: return GetColor(ProductColors.Slider_Ball_Center_Color);
                case ProductColors.Main_Review_Body_Bottom: return GetColor(ProductColors.Row_Line_Unselected);
                // The transient panel background shares (165, 205, 242) with the pressed-button
                // colours and the review body top.
                case ProductColors.Page_Transient_Panel_Transent_Background: return GetColor(ProductColors.Slider_Ball_Center_Color);
                // The transition panels keep the same routes as in the grey theme, ending here on
                // (181, 203, 224) and (200, 200, 200).
                case ProductColors.Transition_Panels_Background_Bottom: return GetColor(ProductColors.Component_Background);
                case ProductColors.Transition_Panel_Background: return GetColor(ProductColors.Line);
                // Color.White is a known colour, so equality checks against Color.FromArgb(255,
                // 255, 255) fail even though the channels match.
                case ProductColors.Widow_popup_background: return GetColor(ProductColors.Window);
                case ProductColors.Column_Item_Arrow:
                case ProductColors.Header_Welcome_Under_Logo_Background_Top:
                    return GetColor(ProductColors.Button_Top);
                // This route and its value match the grey theme, so the default background is
                // #3D88CB in both themes.
                case ProductColors.Background_Default: return GetColor(ProductColors.Button_3D_Focus);
                case ProductColors.Header_Welcome_Under_Logo_Background_Bottom:
                case ProductColors.RibbonDarkOrange:
                    return GetColor(ProductColors.Button_Top);
                case ProductColors.RibbonLightOrange: return GetColor(ProductColors.Button_3D_Focus);
                case ProductColors.Button_Down_Arrow: return GetColor(ProductColors.Text);
                // Selected rows use the focus blue #3D88CB here, while the grey theme uses Line.
                case ProductColors.Row_Background_Selected: return GetColor(ProductColors.Button_3D_Focus);
                case ProductColors.Tab_Background: return GetColor(ProductColors.Component_Background);
                // The selected tab runs from (219, 219, 219) at the top to (206, 225, 242) at the
                // bottom, with a (237, 244, 251) line. None of the grey theme's tab targets is
                // reused here.
                case ProductColors.Tab_Selected_Top: return GetColor(ProductColors.Row_Background_Unselected_2);
                case ProductColors.Tab_Selected_Bottom: return GetColor(ProductColors.Button_Down_2);
                case ProductColors.Tab_Selected_Line: return GetColor(ProductColors.Row_Background_Unselected_3);
                // Unselected tabs are plain white, and their line is the Text grey (239, 239,
                // 239).
                case ProductColors.Tab_Unselected_Background: return GetColor(ProductColors.Window);
                case ProductColors.Tab_Unselected_Line: return GetColor(ProductColors.Text);
                // All three borders use Column_Item_Selected_Border, (0, 70, 185). The grey theme
                // uses Button_3D_Focus for them instead.
                case ProductColors.Selection_Border: return GetColor(ProductColors.Column_Item_Selected_Border);
                case ProductColors.Focus_Border: return GetColor(ProductColors.Column_Item_Selected_Border);
                case ProductColors.Hover_Border: return GetColor(ProductColors.Column_Item_Selected_Border);
                // The alternate row is (219, 219, 219), the same value the grey theme's #DBDBDB
                // gives.
                case ProductColors.Row_Background_Alternate: return GetColor(ProductColors.Row_Background_Unselected_2);
                // Separator_Line resolves to Line, (200, 200, 200). Members in the separators
                // group below take two steps to reach it.
                case ProductColors.Transition_Panels_Background_Top:
                case ProductColors.Separator_Line:
                    return GetColor(ProductColors.Line);
                // Text and fore colours are black, as Button_3D_Shadow is in both themes.
                case ProductColors.Black: case ProductColors.ColBlack: case ProductColors.BlackText: case ProductColors.MenuText:
                case ProductColors.MenuTextColor: case ProductColors.worflowText: case ProductColors.TABCOLOR1: case ProductColors.CPTextColor:
                case ProductColors.CP_MENU_TEXT: case ProductColors.EnabledMenuText: case ProductColors.MenuBarItemForeColor:
                case ProductColors.MenuItemFrontColor: case ProductColors.MainFont: case ProductColors.TextCaptionForeColor:
                case ProductColors.TextForeground: case ProductColors.TextDark: case ProductColors.ControlDefaultDominantText:
                case ProductColors.CPRuleSetTemplatesMenuForeColor: case ProductColors.Remote_EmailMessageText:
                case ProductColors.menuStrip_TextColor: case ProductColors.NavbarForecolor: case ProductColors.TabControlHeaderSelectedTextColor:
                case ProductColors.TabHeaderSelectedText: case ProductColors.TabHeaderNonSelectedText: case ProductColors.DatabaseTabText_Color:
                case ProductColors.DatabaseTabSelectedText_Color: case ProductColors.QueuePrinterInfo: case ProductColors.ToolbarText:
                case ProductColors.BoxFontSelected: case ProductColors.DialogNamesBackground: case ProductColors.SkinColor:
                case ProductColors.WindowShadow:
                    // Black text is the same in both themes, because Button_3D_Shadow is
                    // Color.Black in both arrays.
                    return GetColor(ProductColors.Button_3D_Shadow);
                // Dark greys take the slate of Button_Top.
                case ProductColors.Gunmetal: case ProductColors.CarbonGray: case ProductColors.CarbonGrey: case ProductColors.DarkModeBackground:
                    // The slate #475869 is shared with the grey theme, so these members do not
                    // change when the theme changes.
                    return GetColor(ProductColors.Button_Top);
                // Main, form and content backgrounds use Component_Background.
                case ProductColors.PrimaryBackColor: case ProductColors.windowContentBackground: case ProductColors.MAIN_CONTENT_BACKGROUND_COLOR:
                case ProductColors.MainBack: case ProductColors.Back_Main: case ProductColors.FormBackground: case ProductColors.FormBackColor:
                case ProductColors.GeneralCP_BG: case ProductColors.BasicBack: case ProductColors.BackColor: case ProductColors.ControlBackground:
                case ProductColors.ControlBack: case ProductColors.CPContentColor: case ProductColors.DialogBackground:
                case ProductColors.DialogControlBackground: case ProductColors.BG_C: case ProductColors.PanelBackground:
                case ProductColors.WindowBase: case ProductColors.ButtonBase: case ProductColors.MainListBackgroundColor:
                case ProductColors.WorkflowOverviewBackgroundColor: case ProductColors.ManualJobManagerBackground:
                case ProductColors.ColorManagementTab_Bg: case ProductColors.ColorTabBackGround: case ProductColors.SubTabControlBGColor:
                case ProductColors.RemoteTabPageBackColor: case ProductColors.Remote_FormPanelBackColor: case ProductColors.PanelInformationBackColor:
                case ProductColors.InformationControlBackground: case ProductColors.ColorInfoPanel: case ProductColors.InfoBoxBackColor2:
                case ProductColors.PopupBackground: case ProductColors.ToolBackground: case ProductColors.NestedArea:
                case ProductColors.ContainersWizardUpload: case ProductColors.CwBackgroundBrush: case ProductColors.Grid_BackgroundColor:
                case ProductColors.DialogPanel: case ProductColors.UserEditorsBackground: case ProductColors.PageBorder:
                case ProductColors.ForgroundColorIndex1: case ProductColors.ColorFilterArea: case ProductColors.ColorMainFilterBackground:
                case ProductColors.ProductBackColor: case ProductColors.MarketSegment: case ProductColors.Nesting: case ProductColors.ColorProof:
                    // In this theme the whole background group returns (181, 203, 224).
                    return GetColor(ProductColors.Component_Background);
                // Light backgrounds use the void background.
                case ProductColors.SecondaryBackColor: case ProductColors.BackgroundLight: case ProductColors.LightBackgroung:
                case ProductColors.ControlLightLight: case ProductColors.CpControlLight1: case ProductColors.SoftCommonLighten:
                case ProductColors.PrimaryLightColor: case ProductColors.CPLeftSidePanelRowBackground: case ProductColors.ImageListCellDefaultColor:
                case ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxRowRegularColor: case ProductColors.OutputToolBarColor:
                case ProductColors.FramesEditControlFixedTextBackground: case ProductColors.WizardHelpTextBackColor:
                case ProductColors.Remote_ImageBorder: case ProductColors.ForeColor:
                    // Light backgrounds, including ForeColor, return (223, 233, 242).
                    return GetColor(ProductColors.Component_ColumnVoidBackground);
                // Cell, input and list backgrounds use Window.
                case ProductColors.ColCellBackground: case ProductColors.TextBoxBackgroundColor: case ProductColors.SearchField:
                case ProductColors.DialogItemBackground_menuWindows: case ProductColors.DialogItemBackground_settingsWindows:
                case ProductColors.TreeNode: case ProductColors.QueuePrinterInfoMain: case ProductColors.QueuePrinterInfoSubText:
                case ProductColors.EvenRow: case ProductColors.EvenRowBackground:
                    // Cells, inputs and even rows are white here. Against the (219, 219, 219)
                    // alternating rows, that gives a higher-contrast stripe than the grey theme's
                    // #FAFAFA and #DBDBDB.
                    return GetColor(ProductColors.Window);
                // Alternating rows follow Row_Background_Alternate.
                case ProductColors.AlternatingRowBackColor: case ProductColors.PropertyGridAlternateRowBackground:
                case ProductColors.PropertyEditorAlternatingRowBackground: case ProductColors.CPAlternateContentColor:
                case ProductColors.XControlGridAlternativeRow: case ProductColors.RemoteInterlaceRowsColor:
                case ProductColors.OverviewControlBackSeparator: case ProductColors.BackgroundAlternate: case ProductColors.Other_Grey_1:
                case ProductColors.TableGray: case ProductColors.LightGray:
                    // This group takes two steps, through Row_Background_Alternate to
                    // Row_Background_Unselected_2, and ends on (219, 219, 219).
                    return GetColor(ProductColors.Row_Background_Alternate);
                // Menus, tool strips, headers and category rows use the Text grey, as tabs do.
                case ProductColors.ColMenuStrip: case ProductColors.MenuBackground: case ProductColors.MenuBackColor:
                case ProductColors.ToolStripGradientMiddle: case ProductColors.ToolbarMiddle: case ProductColors.ToolStripBackColor:
                case ProductColors.ToolStripBackgroundColor: case ProductColors.ToolBarBackgroundColor: case ProductColors.BackColor_ToolBar:
                case ProductColors.ToolbarColor: case ProductColors.CPToolstripColor: case ProductColors.PlanningLegacyToolstrip:
                case ProductColors.ManualJobManagerToolStripBackground: case ProductColors.SubToolbarBackgroundNormal:
                case ProductColors.NavbarBackground: case ProductColors.NavigationBar: case ProductColors.TabControlHeader:
                case ProductColors.TabHeader: case ProductColors.TabHeaderColor: case ProductColors.TabControlHeaderBackColor:
                case ProductColors.HeaderMainColor: case ProductColors.Header__background_color: case ProductColors.ControlTabHeaderColor:
                case ProductColors.DatabaseTabHeader_Color: case ProductColors.ImagePreviewTabHeaderColor: case ProductColors.XGridHeader:
                case ProductColors.TableHeader: case ProductColors.GroupHeader: case ProductColors.PanelHeaderBackColor:
                case ProductColors.PageHeaderBorderAndBackground: case ProductColors.MidleColor_Header: case ProductColors.CaliWizardHeader:
                case ProductColors.CwTitleBackgroundBrush: case ProductColors.CwTabHeaderBackgroundBrush:
                case ProductColors.OverviewGroupTitleBarBack: case ProductColors.Remote_PanelTitleBackColor: case ProductColors.DialogPanelCaption:
                case ProductColors.CPGridCaptionColor: case ProductColors.GroupCaptionLarge: case ProductColors.CategoryBackColor:
                case ProductColors.PropertyGridCategoryBackground: case ProductColors.PropertyEditorCategoryBackground:
                case ProductColors.FramesEditControlCategoryBackground: case ProductColors.ControlPanelColor1:
                case ProductColors.WizardMenueBackColor: case ProductColors.DarkLightGrey: case ProductColors.DarkMediumGrey:
                case ProductColors.TABCOLOR5: case ProductColors.TABCOLOR6: case ProductColors.Gray2: case ProductColors.Gray4:
                case ProductColors.Other_Grey_2: case ProductColors.MediumLightGray: case ProductColors.DistintcGray: case ProductColors.SoftCommon:
                case ProductColors.Colorproof3TabMenu: case ProductColors.SoftProofTabColor:
                case ProductColors.ButtonPanelForeground: case ProductColors.COLOR_50: case ProductColors.Background_B5:
                case ProductColors.BackColorItemButtonsAuxiliary: case ProductColors.ButtonEnabled: case ProductColors.ToolstripButtonColor:
                    // Headers, menus and tool strips return (239, 239, 239), slightly lighter than
                    // the grey theme's #E6E6E6.
                    return GetColor(ProductColors.Text);
                // Disabled and inactive parts use Row_Background_Unselected_2.
                case ProductColors.TabHeaderDisabled: case ProductColors.TabDisabledHeader: case ProductColors.TabHeaderDisabledBackground:
                case ProductColors.TabHeaderDisabledColor: case ProductColors.TabControlHeaderBackgroundDisabled:
                case ProductColors.ControlTabHeaderDisabledColor: case ProductColors.DatabaseTabDisabled_HeaderColor:
                case ProductColors.ImagePreviewTabDisabledHeaderColor: case ProductColors.MainPane_DisabledTabHeaderBackground:
                case ProductColors.FastInfoAreaHeaderDisabledBackground: case ProductColors.HeaderDisabled: case ProductColors.PanelDisabledColor:
                case ProductColors.CpControlDisabledLight1: case ProductColors.DisabledItemButtons: case ProductColors.ButtonDisabled:
                case ProductColors.DisabledGStiterAndSidebarColor: case ProductColors.ToolBarInactiveBackgroundColor:
                case ProductColors.TextBoxDisabledBackground: case ProductColors.PlanningTabcontrolBorderDisabled: case ProductColors.Boundary_B5:
                case ProductColors.COLOR_17: case ProductColors.Color27: case ProductColors.ButtonDisabledBorder:
                case ProductColors.UC_TabControl__header__Customer__gradDark:
                    // Disabled parts return (219, 219, 219), the same value as in the grey theme.
                    return GetColor(ProductColors.Row_Background_Unselected_2);
                // Disabled text and disabled borders use Line.
                case ProductColors.DatabaseTabDisabledText_Color: case ProductColors.TabHeaderDisabledText:
                case ProductColors.HeaderDisabledBorderColor: case ProductColors.DatabaseTabSelectedTab_BorderDisabledColor:
                    // Disabled text and disabled borders return (200, 200, 200), slightly darker
                    // than the disabled background.
                    return GetColor(ProductColors.Line);
                // Borders, frames, edges and grid lines use Line.
                case ProductColors.BorderBackground: case ProductColors.Border: case ProductColors.BorderColor2: case ProductColors.BorderColorLight:
                case ProductColors.BorderDefaultColor: case ProductColors.BorderLight: case ProductColors.DefaultBorder:
                case ProductColors.GridBorder: case ProductColors.GridColor: case ProductColors.GridLines: case ProductColors.ColumnHeader:
                case ProductColors.TableCellDataBorder: case ProductColors.DataGridCellsLine: case ProductColors.DataGridEdge:
                case ProductColors.PanelBorder: case ProductColors.PanelFrameColor: case ProductColors.TabBorder: case ProductColors.TabBorderColor:
                case ProductColors.TabControlBorder: case ProductColors.ColorTabControlBorder: case ProductColors.ControlTabBorderColor:
                case ProductColors.PlanningTabcontrolBorder: case ProductColors.MainPane_NormalTabHeaderBorder:
                case ProductColors.DatabaseTabSelectedTab_BorderColor: case ProductColors.Back_TabsBodyBorder: case ProductColors.ControlBorder:
                case ProductColors.InputBorders: case ProductColors.ControlDark: case ProductColors.OuterFrame: case ProductColors.Outer_edge_color:
                case ProductColors.Boundary_B2: case ProductColors.HeaderBorderColor: case ProductColors.OutputPanels_EventLogEdge:
                case ProductColors.FastInfoAreaBorders: case ProductColors.COLOR_13: case ProductColors.Color23:
                case ProductColors.DialogToolBarColor: case ProductColors.EditAttributesBorderOutside:
                case ProductColors.ExportImport_WF_FilterSepPacthPattenrSettings_GroupBoxBorderColor: case ProductColors.UC_CheckBox__checkButton:
                case ProductColors.ColorLid: case ProductColors.ReviewForeground: case ProductColors.DialogItemBackground_rulesOverview:
                case ProductColors.ColorListColorFieldBorder: case ProductColors.ButtonFrameBorder: case ProductColors.PTB08:
                case ProductColors.PTB09: case ProductColors.QuarorioPage_Border: case ProductColors.PaletteColor21: case ProductColors.F_M_C:
                case ProductColors.BORDER_FILL: case ProductColors.SHAPE_BORDER: case ProductColors.FastAreaSettingArea_Border:
                case ProductColors.CPGroupFrame: case ProductColors.TaskGroupBox: case ProductColors.ProductGradientDarkColor:
                case ProductColors.DarkAcid: case ProductColors.ContourLiner:
                    // Borders return (200, 200, 200), a neutral grey, even though most backgrounds
                    // in this theme are blue-tinted.
                    return GetColor(ProductColors.Line);
                // Separators and divider lines follow Separator_Line.
                case ProductColors.ListLineColor: case ProductColors.ItemLine: case ProductColors.SeparatorLine: case ProductColors.DividerLineColor:
                case ProductColors.BigButtonsDividerColor: case ProductColors.ButtonSplitterColor: case ProductColors.FormHeaderLine:
                case ProductColors.ProductEnclosingLineColor: case ProductColors.ProductControlColor_34: case ProductColors.ClrIdent20:
                case ProductColors.color8: case ProductColors.SpotColorBrowserLineColor: case ProductColors.PlanningDivider:
                    // Separators take two steps, through Separator_Line to Line, and end on (200,
                    // 200, 200).
                    return GetColor(ProductColors.Separator_Line);
                // Selected and active items follow Row_Background_Selected.
                case ProductColors.worflowItemSelected: case ProductColors.ImageListCellSelectedColor: case ProductColors.TabHeaderSelectedBackground:
                case ProductColors.DatabaseTabSelected_HeaderColor: case ProductColors.TabHeaderSelectedColor:
                case ProductColors.TabPageHeaderSelected: case ProductColors.TabSelectedBackground: case ProductColors.TabHeaderActive:
                case ProductColors.HeaderActive: case ProductColors.ToolstripStripesSelected: case ProductColors.ControlTabSelectionHighLightBGColor:
                case ProductColors.Page__Active_field_color: case ProductColors.ToolstripButtonPressedColor:
                    // This group takes three steps: to Row_Background_Selected, then to
                    // Button_3D_Focus, then to the default branch. For example, TabHeaderActive
                    // ends on #3D88CB, where the grey theme gives #CCCCCC.
                    return GetColor(ProductColors.Row_Background_Selected);
                // The darker selection and selected borders use Column_Item_Selected_Border.
                case ProductColors.worflowItemSelectedDark: case ProductColors.TabControlBorderSelected: case ProductColors.BorderInnerActive:
                case ProductColors.NavigationSearchButtonSelectedBackColor: case ProductColors.RemoteBorderColor:
                    // These members end on (0, 70, 185), the darkest blue in the array. In the
                    // grey theme they matched the focus blue.
                    return GetColor(ProductColors.Column_Item_Selected_Border);
                // Hover backgrounds use Button_Down_2.
                case ProductColors.Hover: case ProductColors.TabHeaderMouseOverBackground: case ProductColors.DatabaseTabHeader_HoverColor:
                case ProductColors.ControlMouseOver: case ProductColors.ButtonMouseOver: case ProductColors.ButtonStatusHover:
                    // Hover backgrounds return (206, 225, 242), the same colour as the selected
                    // tab bottom.
                    return GetColor(ProductColors.Button_Down_2);
                // Highlights, accents and the brand blues use Button_3D_Focus.
                case ProductColors.Highlight: case ProductColors.Hightlight: case ProductColors.CPControlHighLight1: case ProductColors.BrandPrimary:
                case ProductColors.BrandSecondary: case ProductColors.GeneralAccent: case ProductColors.ActionColor: case ProductColors.Blue:
                case ProductColors.QUARORIOBlue: case ProductColors.BraraNex_Blue: case ProductColors.GradientBlue:
                case ProductColors.CPToolstripSaveButtonFormColor: case ProductColors.DialogFrame:
                    // The highlight and brand group ends on #3D88CB, which is identical in both
                    // arrays.
                    return GetColor(ProductColors.Button_3D_Focus);
                // Light blues use Row_Background_Unselected_3.
                case ProductColors.PaleBlue: case ProductColors.LightBlue: case ProductColors.LiteBlue: case ProductColors.BlueLight:
                    // The light blues return (237, 244, 251), equal to the grey theme's #EDF4FB.
                    return GetColor(ProductColors.Row_Background_Unselected_3);
                // Red fill uses Slider_Ball_Leading_Color, red in both themes.
                case ProductColors.Crimson1_Fill_357: return GetColor(ProductColors.Slider_Ball_Leading_Color);
                // White and the two fixed colours that follow are returned directly, as in the
                // grey theme.
                case ProductColors.White: return System.Drawing.Color.White;
                case ProductColors.SeaFoamGreen: return System.Drawing.ColorTranslator.FromHtml("#9FE2BF");
                case ProductColors.ProductFormSpecialsViolet: return System.Drawing.Color.Violet;
                // This branch carries the same dependency on enum values matching array positions
                // as the grey theme.
                default: return GetColor((int)colorId);
            }
        }

        #endregion
        #region Colors

        /// <summary>
        /// The order and length must match the grey array entry for entry, because both are indexed
        /// by the same ProductColors values. Entries 5 to 8 are the same as in the grey theme.
        /// </summary>
        private static readonly System.Drawing.Color[] Colors = new[]
        {
            System.Drawing.Color.FromArgb(181, 203, 224), //Component Background
            System.Drawing.Color.FromArgb(223, 233, 242), //Component ColumnVoidBackground
            System.Drawing.Color.White, //Window
            System.Drawing.Color.FromArgb(200, 200, 200), //Line
            System.Drawing.Color.FromArgb(239, 239, 239), //Text
            System.Drawing.ColorTranslator.FromHtml("#475869"), //Button_Top
            System.Drawing.ColorTranslator.FromHtml("#3D88CB"), //Button_3D_Focus
            System.Drawing.Color.Black, //Button_3D_Shadow
            System.Drawing.Color.Red, //Slider_Ball_Leading_Color
            System.Drawing.Color.FromArgb(227, 227, 227), //Button_Down_1
            System.Drawing.Color.FromArgb(206, 225, 242), //Button_Down_2
            System.Drawing.Color.FromArgb(165, 205, 242), //Slider_Ball_Center_Color
            System.Drawing.Color.FromArgb(243, 246, 251), //Row_Background_Unselected
            System.Drawing.Color.FromArgb(96, 144, 190), //Row_Line_Unselected
            System.Drawing.Color.FromArgb(0, 70, 185), //Column_Item_Selected_Border
            System.Drawing.Color.FromArgb(219, 219, 219), //Row_Background_Unselected_2
            System.Drawing.Color.FromArgb(237, 244, 251) //Row_Background_Unselected_3
        };
        #endregion
    }

    #endregion
}
