namespace BasicTypes.XPStyle
{
    /// <summary>
    /// Colour scheme of the XP style buttons (<c>QUARORIO.Controls.ButtonXP</c>).
    /// </summary>
    public enum WinXPScheme
    {
        /// <summary>Silver face, grey edge.</summary>
        Default = 0,

        /// <summary>Light blue face, blue edge.</summary>
        Blue = 1
    }
}
