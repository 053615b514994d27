/*
 * Chooses whether the limit is measured in time or in size.
 */
namespace QUARORIO.CP.GUIElements.TechnicalSupportErrorReport
{
    internal enum TypeOfAccelLimit
    {
        Time,
        Size
    }
}
