/*
 * Flags choosing which borders of a control are drawn; each value is its own bit, so Top | Left
 * gives 5.
 */
using System;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Specifies which borders will be drawn
    /// </summary>
    [Flags]
    [System.ComponentModel.Editor("System.Windows.Forms.Design.AnchorEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]

    public enum Borders
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8          
    }
}
