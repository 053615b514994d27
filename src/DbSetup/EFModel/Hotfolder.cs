/*
 * Entity storing a named hotfolder's configuration as HotfolderXml, with a Status and Message.
 */
using System;

namespace DbSetup.EFModel;

public class Hotfolder
{
    public Guid ID { get; set; }

    public string HotfolderXml { get; set; }

    public string Name { get; set; }

    public string Status { get; set; }

    public string Message { get; set; }
}
