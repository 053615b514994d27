/*
 * Choice of the end-of-page operation: cut the sheet or return to origin.
 */
namespace QUARORIO.PrnService.Driver.Roland
{
    enum RlEndPageOperation
    {
        CutSheet,
        ReturnToOrigin
    }
}
