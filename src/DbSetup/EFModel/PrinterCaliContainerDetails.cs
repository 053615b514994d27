/*
 * Entity for one container detail with properties, measurement properties, initial calibration and
 * full gamut file as strings, and a Container Guid beside its navigation.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterCaliContainerDetails
{
    public Guid ID { get; set; }

    public Guid Container { get; set; }

    public string Properties { get; set; }

    public string MeasurementProperties { get; set; }

    public string InitialCalibration { get; set; }

    public string FullGamutFile { get; set; }

    public virtual PrinterCaliContainer PrinterCaliContainer { get; set; }
}
