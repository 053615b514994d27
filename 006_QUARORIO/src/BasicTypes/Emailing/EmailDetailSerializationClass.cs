namespace BasicTypes.Emailing
{
    /// <summary>
    /// One name/value line of a notification mail.
    /// </summary>
    public class EmailDetailSerializationClass
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public EmailDetailSerializationClass()
        {
        }

        public EmailDetailSerializationClass(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
