using System.Drawing;

namespace QUARORIO.CP.ComboBoxWithImages
{
    /// <summary>
    /// An entry of ImgComboBox: an optional image drawn before the text, and the caller's value
    /// for the entry.
    /// </summary>
    public class ImgComboBoxItem
    {
        public ImgComboBoxItem(Image image, string text, object type)
        {
            Image = image;
            Text = text;
            Type = type;
        }

        public Image Image { get; private set; }

        public string Text { get; private set; }

        public object Type { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
