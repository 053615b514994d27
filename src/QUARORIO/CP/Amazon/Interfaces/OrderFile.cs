namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// A file of a cloud order, stored under key in the order's bucket.
    /// </summary>
    public class OrderFile
    {
        public string key { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
        public int? FileSize { get; set; }
        public string MD5Checksum { get; set; }
    }
}
