/*
 * Entity for a named, versioned calibration container with a Description, optional Creator,
 * CalibrationRules and CustomizedCalibrationRules, a PrinterICC string, and installation and
 * activation data. Its four collections hold the bindings, details, spot color and standard rows
 * linked to it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PrinterCaliContainer
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public string Version { get; set; }

    public string Description { get; set; }

    public Guid? Creator { get; set; }

    public string CalibrationRules { get; set; }

    public string PrinterICC { get; set; }

    public string ActivationStatus { get; set; }

    public string CustomizedCalibrationRules { get; set; }

    public string InstallationVersion { get; set; }

    public DateTime? InstallationDate { get; set; }

    public string AccountName { get; set; }

    /// <summary>
    /// Each collection is created empty, so a new container can be filled before it is saved
    /// without null checks.
    /// </summary>
    public virtual ICollection<PrinterCaliContainerBindings> PrinterCaliContainerBindings { get; set; } = new HashSet<PrinterCaliContainerBindings>();

    public virtual ICollection<PrinterCaliContainerDetails> PrinterCaliContainerDetails { get; set; } = new HashSet<PrinterCaliContainerDetails>();

    public virtual ICollection<SpotColorDetailsCaliContainer> SpotColorDetailsCaliContainer { get; set; } = new HashSet<SpotColorDetailsCaliContainer>();

    public virtual ICollection<StandardDetailsCaliContainers> StandardDetailsCaliContainers { get; set; } = new HashSet<StandardDetailsCaliContainers>();
}
