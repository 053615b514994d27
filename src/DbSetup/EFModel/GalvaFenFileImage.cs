namespace DbSetup.EFModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    public partial class GalvaFenFileImage
    {
        public Guid ID { get; set; }
        /// <summary>
        /// These IDs pair with the GalvaFenFile and GalvaFenImage navigations below.
        /// </summary>
        public Guid CzFileID { get; set; }
        public Guid CzImageID { get; set; }
        
        public virtual GalvaFenFile GalvaFenFile { get; set; }
        public virtual GalvaFenImage GalvaFenImage { get; set; }
    }
}
