/*
 * Join entity tying a Printer to a PrinterTypePaper with Advanced settings text; Printer1 and
 * PrinterTypePaper1 navigate to both.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterPaper
{
    public Guid ID { get; set; }

    public Guid Printer { get; set; }

    public Guid PrinterTypePaper { get; set; }

    public string Advanced { get; set; }

    public virtual Printer Printer1 { get; set; }

    public virtual PrinterTypePaper PrinterTypePaper1 { get; set; }
}
