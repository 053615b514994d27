namespace BasicTypes.Emailing
{
    /// <summary>
    /// One name/value line of a notification mail.
    /// </summary>
    public class EmailDetailSerializationClass
    {
        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// The value is an address (file location, web page) the mail shows as a link.
        /// </summary>
        public bool IsLink { get; set; }

        public EmailDetailSerializationClass()
        {
        }

        public EmailDetailSerializationClass(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public EmailDetailSerializationClass(string name, string value, bool isLink)
            : this(name, value)
        {
            IsLink = isLink;
        }
    }
}
