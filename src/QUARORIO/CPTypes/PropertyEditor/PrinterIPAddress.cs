using QUARORIO.CP.Printer;

namespace QUARORIO.CPTypes.PropertyEditor
{
    /// <summary>
    /// Proeprty page PrinterTcpipRedirector
    /// Property: IPAddress
    /// </summary>
    public class PrinterIPAddress
    {
        public string Value
        {
            // An instance made with the parameterless constructor, or never assigned, reports
            // 0.0.0.0.
            get { return _value != null ? _value : "0.0.0.0"; } //default value will be used if value was null(mostly if it wasn't saved in db/xml)
            // Every assignment, including the one in the constructor, goes through ParseIPAddress.
            set { _value = PrinterTcpipConnection.ParseIPAddress(value); }
        }
        private string _value;

        public PrinterIPAddress(string value)
        {
            this.Value = value;
        }
        public PrinterIPAddress() { }

        public override string ToString()
        {
            return Value;
        }
    }
}
