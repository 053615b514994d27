/*
 * Database categories a GUI can select, with None meaning no category.
 */
namespace QUARORIO.CP.GUIElements
{
    public enum DatabaseCategory
    {
        None,
        Media,
        CaliSets,
        Standards,
        SpotColor,
        Strip,
        PrinterType
    }
}
