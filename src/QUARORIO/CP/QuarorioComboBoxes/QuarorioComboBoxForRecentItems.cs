namespace QUARORIO.CP.QuarorioComboBoxes
{
    using System.Windows.Forms;

    /// <summary>
    /// The inner combo box of a QuarorioComboBoxWithRecentItems, which fills it with its entries
    /// (recent items, their heading, the regular items) and draws them; ParentController is that
    /// owning control.
    /// </summary>
    public class QuarorioComboBoxForRecentItems : ComboBox
    {
        public QuarorioComboBoxWithRecentItems ParentController { get; set; }
    }
}
