/*
 * Event data holding the text a control had before its value changed, set once and exposed
 * read-only.
 */
namespace QUARORIO.CP.Dialogs.StandardDialog.Args
{
    public class TextEditControlValueChangedEventArgs : System.EventArgs
    {
        private readonly string _oldValue;

        public TextEditControlValueChangedEventArgs(string oldValue)
        {
            _oldValue = oldValue;
        }

        public string OldValue
        {
            get { return _oldValue; }
        }
    }
}
