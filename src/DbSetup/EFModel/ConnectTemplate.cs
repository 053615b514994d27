/*
 * Entity for a named connect template: workflow XML bound to a hotfolder Guid, with status text
 * and message, an active flag, a nesting template Guid and a sequence number.
 */
namespace DbSetup.EFModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    public partial class ConnectTemplate
    {
        public Guid ID { get; set; }
        public string WorkflowXml { get; set; }
        public string Name { get; set; }
        public Guid Hotfolder { get; set; }
        public string Status { get; set; }
        public string Message { get; set; }
        public bool IsActive { get; set; }
        public Guid NestingTemplateID { get; set; }
        public int SequenceNumber { get; set; }
    }
}
