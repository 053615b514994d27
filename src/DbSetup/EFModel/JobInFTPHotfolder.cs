/*
 * Entity recording a FileName with its LastModified time and long Size.
 */
using System;

namespace DbSetup.EFModel;

public class JobInFTPHotfolder
{
    public Guid ID { get; set; }

    public string FileName { get; set; }

    public DateTime LastModified { get; set; }

    public long Size { get; set; }
}
