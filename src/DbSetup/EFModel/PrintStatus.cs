/*
 * Entity for a printer's int Status with Message, Progress and PrinterServiceData; Printer holds a
 * Guid beside the Printer1 navigation.
 */
using System;

namespace DbSetup.EFModel;

public class PrintStatus
{
    public Guid ID { get; set; }

    public Guid Printer { get; set; }

    public int Status { get; set; }

    public string Message { get; set; }

    public int Progress { get; set; }

    public string PrinterServiceData { get; set; }

    public virtual Printer Printer1 { get; set; }
}
