/*
 * Entity for a paper type with Name and NameAliases, Priority, a UserDefined flag, Creator and
 * AccountName, and installation version, date and activation status. Its PaperSizeType,
 * PrinterCali and PrinterTypePaper collections start empty and hold the rows that link it to
 * sizes, printer calibrations and printer types.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PaperType
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public bool UserDefined { get; set; }

    public int Priority { get; set; }

    public string NameAliases { get; set; }

    public Guid Creator { get; set; }

    public string AccountName { get; set; }

    public string InstallationVersion { get; set; }

    public DateTime? InstallationDate { get; set; }

    public string ActivationStatus { get; set; }

    public virtual ICollection<PaperSizeType> PaperSizeType { get; set; } = new HashSet<PaperSizeType>();

    public virtual ICollection<PrinterCali> PrinterCali { get; set; } = new HashSet<PrinterCali>();

    public virtual ICollection<PrinterTypePaper> PrinterTypePaper { get; set; } = new HashSet<PrinterTypePaper>();
}
