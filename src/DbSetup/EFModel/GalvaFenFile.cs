/*
 * Entity for a file that belongs to a GalvaFenTicket, with its name, checksum, total size, state
 * and context, optionally linked to a File row and to images through GalvaFenFileImage link rows.
 */
namespace DbSetup.EFModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Collections.Generic;

    public partial class GalvaFenFile
    {
        public GalvaFenFile()
        {
            // The set starts empty, so image links can be added without a null check.
            this.GalvaFenFileImage = new HashSet<GalvaFenFileImage>();
        }
        
        /// <summary>
        /// FileId is nullable, so a GalvaFenFile can exist without a File, while GalvaFenTicketId is
        /// always required.
        /// </summary>
        public System.Nullable<System.Guid> FileId { get; set; }
        public System.Guid GalvaFenTicketId { get; set; }
        public string Checksum { get; set; }
        public long TotalSize { get; set; }
        public string FileName { get; set; }
        public string State { get; set; }
        public string Context { get; set; }
        public System.Guid ID { get; set; }
        
        public virtual GalvaFenTicket GalvaFenTicket { get; set; }
        public virtual File File { get; set; }
        public virtual ICollection<GalvaFenFileImage> GalvaFenFileImage { get; set; }
    }
}
