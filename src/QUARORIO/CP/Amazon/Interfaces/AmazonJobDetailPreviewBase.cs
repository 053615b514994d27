using System;

namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// The preview picture of a job detail in the cloud storage, known by its key
    /// "job-detail/&lt;user&gt;/&lt;job&gt;/&lt;detail&gt;.png" (the folder that DeleteJobDir empties).
    /// </summary>
    public class AmazonJobDetailPreviewBase : IAmazonEntity
    {
        public Guid Id { get; }
        public Guid JobId { get; }
        public string Key { get; }

        public AmazonJobDetailPreviewBase(Guid id, string cpId, Guid jobId)
        {
            Id = id;
            JobId = jobId;
            Key = $"job-detail/{(cpId ?? string.Empty).ToLower()}/{jobId.ToString().ToLower()}/{id.ToString().ToLower()}.png";
        }

        public override bool Equals(object obj)
        {
            var p = obj as AmazonJobDetailPreviewBase;
            return p != null && p.Id == Id && p.Key == Key;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
