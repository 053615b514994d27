/*
 * Declares only Clone, whose return type is void.
 */
namespace QUARORIO.Shared.Measurement
{
    public interface IMeasureResult
    {
        #region Methods

        void Clone();

        #endregion
    }
}
