namespace QUARORIO.CP.Zeroconfig
{
    /// <summary>
    /// One key and its raw value of a service's TXT record.
    /// </summary>
    public class TxtRecordItem
    {
        private readonly string _key;
        private readonly byte[] _valueRaw;

        public TxtRecordItem(string key, byte[] valueRaw)
        {
            _key = key;
            _valueRaw = valueRaw;
        }

        public string Key
        {
            get { return _key; }
        }

        public byte[] ValueRaw
        {
            get { return _valueRaw; }
        }
    }
}
