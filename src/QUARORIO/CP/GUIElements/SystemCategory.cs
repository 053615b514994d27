/*
 * System categories a GUI can show, with None meaning no category.
 */
namespace QUARORIO.CP.GUIElements
{
    public enum SystemCategory
    {
        None,
        Printers,
        ColorConversionPolicy
    }
}
