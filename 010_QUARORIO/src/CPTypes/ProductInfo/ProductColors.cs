using System;

namespace QUARORIO.CPTypes.ProductInfo
{
    /// <summary>
    /// Members take implicit sequential values starting at ProductColor1 = 0, so inserting or
    /// reordering an entry renumbers every later member. Add new colors at the end if these values
    /// are stored or compared as integers.
    /// </summary>
    public enum ProductColors

    {
        ProductColor1 = 0,
        ProductColor2,
        ProductColor3,
        ProductColor4,
        ProductColor5,
        ProductColor6,
        ProductColor7,
        ProductColor8,
        ProductColor9,
        ProductColor10,
        ProductColor11,
        ProductColor12,
        ProductColor13,
        ProductColor14,
        ProductColor15,
        ProductColor16,
        ProductColor17,
        Spy,
        Spy2,
        Spy3,

        Background1,
        Background2,
        Background3,
        Background4,
        Background5,

        #region Eprint Colors
        MenuItem_Background_Default,
        MenuItem_Background_Hover,
        MenuItem_Background_Active,
        MenuItem_Background_Disabled,

        MenuItem_Stroke_Default,
        MenuItem_Stroke_Hover,
        MenuItem_Stroke_Active,
        MenuItem_Stroke_Disabled,

        MenuItem_ForeColor_Default,
        MenuItem_ForeColor_Hover,
        MenuItem_ForeColor_Active,
        MenuItem_ForeColor_Disabled,

        MenuItem_BorderColor_Default,
        MenuItem_BorderColor_Hover,
        MenuItem_BorderColor_Active,
        MenuItem_BorderColor_Disabled,

        MenuItem_Arrow_Enabled,
        MenuItem_Arrow_Disabled,

        MenuItem_Separator,

        NavigationMenuItem_Background_Default,
        NavigationMenuItem_Background_Hover,
        NavigationMenuItem_Background_Active,

        NavigationMenuItem_Stroke_Default,
        NavigationMenuItem_Stroke_Hover,
        NavigationMenuItem_Stroke_Active,

        NavigationMenuItem_ForeColor_Default,
        NavigationMenuItem_ForeColor_Hover,
        NavigationMenuItem_ForeColor_Active,

        Button_Background_Default,
        Button_Stroke_Default,

        TabControl_BorderColor_Default,
        TabControl_Border_Color_Disabled,
        TabHeader_Background_Default,
        TabHeader_Background_Hover,
        TabHeader_Background_Active,
        TabHeader_Background_Disabled,
        TabHeader_ForeColor_Default,
        TabHeader_ForeColor_Hover,
        TabHeader_ForeColor_Active,
        TabHeader_ForeColor_Disabled,

        Grid_Color,
        #endregion
    }

    /// <summary>
    /// The Guid attribute fixes this enum's COM identity. LCS_OEM_QUARORIO = 0 is also the value an
    /// unset field holds, and the other partners take 1 to 4 in declaration order.
    /// </summary>
    [global::System.Runtime.InteropServices.Guid("2463B941-C521-4afc-A924-CC2181CF6ECA")]
    public enum OEMPartners
    {
        LCS_OEM_QUARORIO = 0,               //Default
        LCS_OEM_BRILANIX,
        LCS_OEM_NORRIRIA,
        LCS_OEM_ELVOTIA,
        LCS_OEM_HP_COLORMANAGER,
    }
}
