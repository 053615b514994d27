/*
 * Groups validation results by severity: errors, warnings and information.
 */
namespace QUARORIO.CP.ValidationResultsView
{
    public enum ItemGroups
    {
        Errors,
        Warnings,
        Information
    }
}
