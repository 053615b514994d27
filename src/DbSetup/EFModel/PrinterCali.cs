/*
 * Entity holding a printer's calibration data as strings (properties, calibration, hardware,
 * settings, measurement properties, rules and check settings), with a CaliContainerDetail Guid and
 * optional PaperType; Printer1 and PaperType1 navigate to the related rows.
 */
using System;

namespace DbSetup.EFModel;

public class PrinterCali
{
    public Guid ID { get; set; }

    public Guid Printer { get; set; }

    public Guid CaliContainerDetail { get; set; }

    public string Properties { get; set; }

    public string Calibration { get; set; }

    public Guid? PaperType { get; set; }

    public string Hardware { get; set; }

    public string Settings { get; set; }

    public string MeasurementProperties { get; set; }

    public string CalibrationRules { get; set; }

    public string CaliCheckSettings { get; set; }

    public virtual PaperType PaperType1 { get; set; }

    public virtual Printer Printer1 { get; set; }
}
