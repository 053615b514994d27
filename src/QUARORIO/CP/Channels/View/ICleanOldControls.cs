/*
 * Declares CleanOldControls for types that discard previously created controls.
 */
using System.Windows.Forms;

namespace QUARORIO.CP.Channels.View
{
    interface ICleanOldControls
    {
        void CleanOldControls();
    }
}
