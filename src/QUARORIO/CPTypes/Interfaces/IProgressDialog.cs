/*
 * Progress dialog set up and shown from a caller form and finished after a wait that defaults to
 * 1000 milliseconds.
 */
using System.Windows.Forms;

namespace QUARORIO.CPTypes.Interfaces
{
    public interface IProgressDialog : IProgress
    {
        void SetupAndShow(Form caller, string msg1, bool allowCancel);
        void Finish(int waitTimeInMiliseconds = 1000);

        bool IsSetupDone { get; }
    }
}
