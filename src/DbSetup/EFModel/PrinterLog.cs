/*
 * Entity logging Printer, Paper and Hardware as strings with the Changed time.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterLog
{
    public Guid ID { get; set; }

    public string Printer { get; set; }

    public string Paper { get; set; }

    public string Hardware { get; set; }

    public DateTime Changed { get; set; }
}
