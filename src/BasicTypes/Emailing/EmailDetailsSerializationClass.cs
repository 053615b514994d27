using System.Collections.Generic;

namespace BasicTypes.Emailing
{
    /// <summary>
    /// A headed block of name/value lines in a notification mail.
    /// </summary>
    public class EmailDetailsSerializationClass
    {
        public string Detailshead { get; set; }
        public List<EmailDetailSerializationClass> Details { get; set; } = new List<EmailDetailSerializationClass>();
    }
}
