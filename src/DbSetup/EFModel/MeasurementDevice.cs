/*
 * Entity for a named measurement device with a Type string, IsInternal flag and optional
 * SoftwareFilter.
 */
using System;

namespace DbSetup.EFModel;

public class MeasurementDevice
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public bool IsInternal { get; set; }

    public string Type { get; set; }

    public bool? SoftwareFilter { get; set; }
}
