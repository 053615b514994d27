/*
 * Reacts to the ROI being entered or left and reports whether a preview request started.
 */
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.Controls
{
    internal interface IROIStateChanged
    {
        bool PreviewRequestStarted { get; }
        IQuarorioResult OnROILeft();
        IQuarorioResult OnROIEnter();
    }
}
