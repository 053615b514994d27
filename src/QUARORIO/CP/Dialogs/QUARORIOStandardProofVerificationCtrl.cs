using System.Windows.Forms;

namespace QUARORIO.CP.Dialogs
{
    /// <summary>
    /// Proof verification page of the proof standard dialog. The dialog creates it with its other
    /// pages but shows the proof verification settings on the proof control page, so this page
    /// holds no settings of its own.
    /// </summary>
    public class QUARORIOStandardProofVerificationCtrl : UserControl
    {
    }
}
