using System.Drawing;
using System.Windows.Forms;

namespace DbSetup
{
    /// <summary>
    /// Adjusts color scheme for MenuStrip
    /// <remarks>
    /// The correct solution would be creating a new class inherited from MenuStrip 
    /// or inherited from ToolStripManager/ToolStripRenderer and override main methods 
    /// (but that requires to write too much spaghetti code).
    /// The cheapest and simplest solution is overriding a single color of the color table.
    /// </remarks>
    /// </summary>
    class FlatMenu : ProfessionalColorTable
    {
        /// <summary>
        /// Making the gradient end match the control colour gives the menu strip a flat,
        /// single-colour background without writing a custom renderer.
        /// </summary>
        public override Color MenuStripGradientEnd
        {
            get { return SystemColors.Control; }
        }
    }
}
