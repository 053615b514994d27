/*
 * Wraps one e-mail address string. ToString returns the stored value unchanged, and the
 * parameterless constructor leaves it empty.
 */
namespace QUARORIO.CPTypes.PropertyEditor
{
    public class EmailAddress
    {
        private string _value = string.Empty;

        public string Value 
        { 
            get
            {
                return _value; 
            }
            set
            {
                _value = value;
            }
        }

        public EmailAddress(string value)
        {
            _value = value;
        }

        public EmailAddress()
        { }

        public override string ToString()
        {
            return _value;
        }
    }
}
