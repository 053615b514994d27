/*
 * Entity for a configured printer: Name, Type and Paper Guids, spooler, hardware and default
 * settings, label and strip XML, calibration check settings, responsible service and last query
 * time. It navigates to its PaperSizeType and PrinterType, and its PrinterCali, PrinterPaper and
 * PrintStatus collections start empty and hold rows that point back to it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class Printer
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public Guid Type { get; set; }

    public string Spooler { get; set; }

    public string Comment { get; set; }

    public string Common { get; set; }

    public Guid Paper { get; set; }

    public string Hardware { get; set; }

    public string DefaultSettings { get; set; }

    public DateTime? LastQuery { get; set; }

    public string LabelXml { get; set; }

    public string StripXml { get; set; }

    public string CaliCheckerSettings { get; set; }

    public string ResponsibleService { get; set; }

    public virtual PaperSizeType PaperSizeType { get; set; }

    public virtual PrinterType PrinterType { get; set; }
    public virtual ICollection<PrinterCali> PrinterCali { get; set; } = new HashSet<PrinterCali>();

    public virtual ICollection<PrinterPaper> PrinterPaper { get; set; } = new HashSet<PrinterPaper>();

    public virtual ICollection<PrintStatus> PrintStatus { get; set; } = new HashSet<PrintStatus>();
}
