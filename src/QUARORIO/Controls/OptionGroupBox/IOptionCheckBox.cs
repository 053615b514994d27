/*
 * Contract for a checkbox in an option group: background color, checked state, caption text and a
 * free Tag.
 */
using System.Drawing;

namespace QUARORIO.Controls.OptionGroupBox
{
    public interface IOptionCheckBox
    {
        Color BackgroundColor { get; set; }

        bool IsChecked { get; set; }

        object Tag { get; set; }

        string TextCheckBox { get; set; }
    }
}
