/*
 * Entity holding PrinterServiceData for a PrinterType Guid, with a PrinterType1 navigation.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterModelStatus
{
    public Guid ID { get; set; }

    public Guid PrinterType { get; set; }

    public string PrinterServiceData { get; set; }

    public virtual PrinterType PrinterType1 { get; set; }
}
