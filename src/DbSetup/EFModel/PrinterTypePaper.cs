/*
 * Join entity holding PrinterType and PaperType Guids beside PrinterType1 and PaperType1
 * navigations, with Advanced settings text; its PrinterPaper collection starts empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PrinterTypePaper
{
    public Guid ID { get; set; }

    public Guid PrinterType { get; set; }

    public Guid PaperType { get; set; }

    public string Advanced { get; set; }

    public virtual PaperType PaperType1 { get; set; }

    public virtual ICollection<PrinterPaper> PrinterPaper { get; set; } = new HashSet<PrinterPaper>();

    public virtual PrinterType PrinterType1 { get; set; }
}
