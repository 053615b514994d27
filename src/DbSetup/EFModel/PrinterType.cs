/*
 * Entity describing a printer model's media limits: flags for sheet, roll, horizontal and vertical
 * borderless printing and copies, with maximum sizes and margins as nullable doubles, and a Unit
 * Guid. It also records installation and activation data, and its Printer, PrinterModelStatus and
 * PrinterTypePaper collections start empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PrinterType
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public bool HasSheet { get; set; }

    /// <summary>
    /// Nullable, so each sheet limit can stay unset on its own, whatever HasSheet holds.
    /// </summary>
    public double? SheetMaxWidth { get; set; }

    public double? SheetMaxHeight { get; set; }

    public double? SheetMarginLeft { get; set; }

    public double? SheetMarginRight { get; set; }

    public double? SheetMarginTop { get; set; }

    public double? SheetMarginBottom { get; set; }

    public bool HasRoll { get; set; }

    /// <summary>
    /// Roll limits are nullable in the same way and can stay unset whatever HasRoll holds.
    /// </summary>
    public double? RollMaxWidth { get; set; }

    public double? RollDefaultHeight { get; set; }

    public double? RollMarginLeft { get; set; }

    public double? RollMarginRight { get; set; }

    public double? RollMarginTop { get; set; }

    public double? RollMarginBottom { get; set; }

    public bool HasHorizontalBorderless { get; set; }

    /// <summary>
    /// Borderless margins are split: left and right go with HasHorizontalBorderless, top and bottom
    /// with HasVerticalBorderless.
    /// </summary>
    public double? BorderlessMarginLeft { get; set; }

    public double? BorderlessMarginRight { get; set; }

    public bool HasVerticalBorderless { get; set; }

    public double? BorderlessMarginTop { get; set; }

    public double? BorderlessMarginBottom { get; set; }

    public bool HasCopies { get; set; }

    public Guid Unit { get; set; }

    public string InstallationVersion { get; set; }

    public DateTime? InstallationDate { get; set; }

    public string ActivationStatus { get; set; }

    public virtual ICollection<Printer> Printer { get; set; } = new HashSet<Printer>();

    public virtual ICollection<PrinterModelStatus> PrinterModelStatus { get; set; } = new HashSet<PrinterModelStatus>();

    /// <summary>
    /// Suffixed with 1 because the class already has a Guid member named Unit.
    /// </summary>
    public virtual Unit Unit1 { get; set; }
    public virtual ICollection<PrinterTypePaper> PrinterTypePaper { get; set; } = new HashSet<PrinterTypePaper>();
}
