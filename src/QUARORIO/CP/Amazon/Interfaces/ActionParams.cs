namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A named parameter of a cloud action, e.g. name "orderId" with the order id as value.
    /// </summary>
    public class ActionParams
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
