/*
 * Join entity holding Size and Type Guids beside PaperSize and PaperType navigations; its Printer
 * collection starts empty and lists printers that refer to this combination.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PaperSizeType
{
    public Guid ID { get; set; }

    public Guid Size { get; set; }

    public Guid Type { get; set; }

    public virtual PaperSize PaperSize { get; set; }

    public virtual PaperType PaperType { get; set; }
    public virtual ICollection<Printer> Printer { get; set; } = new HashSet<Printer>();
}
