/*
 * Entity binding a container to a PrinterType and PaperType pair with Hardware and Settings
 * strings; IsMaster is stored as an int, and Container holds a Guid beside the
 * PrinterCaliContainer navigation.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterCaliContainerBindings
{
    public Guid ID { get; set; }

    public Guid Container { get; set; }

    public string Name { get; set; }

    public Guid PrinterType { get; set; }

    public Guid PaperType { get; set; }

    public string Hardware { get; set; }

    public string Settings { get; set; }

    public int IsMaster { get; set; }

    public virtual PrinterCaliContainer PrinterCaliContainer { get; set; }
}
