/*
 * Redraws a validation view, told whether a job layout error exists.
 */
namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    public interface IUpdateValidationVisualization
    {
        void Draw(bool hasJobLayouError);
    }
}
