/*
 * Marks a combo box item as an MRU title, MRU entry or regular item.
 */
namespace QUARORIO.CP.QuarorioComboBoxes
{
    enum ComboItemRole
    {
        MruTitle,
        MruEntry,
        Regular,
    }
}
