/*
 * Entity for a print job: layout, color process, paper, spot and email settings kept as XML
 * strings, Printer and PaperSize Guids, copies, priority, automation flags, creation and print
 * times, import and export markers and an optional context. Its JobAccounting and JobState
 * collections start empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class Job
{
    public Guid ID { get; set; }

    public string LayoutXml { get; set; }

    public double UsedMediaSize { get; set; }

    public string Name { get; set; }

    public Guid Printer { get; set; }

    public Guid PaperSize { get; set; }

    public int Copies { get; set; }

    public int Priority { get; set; }

    public bool AutoPlacement { get; set; }

    public bool AutoFinish { get; set; }

    public string Comment { get; set; }

    public DateTime Created { get; set; }

    /// <summary>
    /// Nullable; null means no print time is recorded for the job.
    /// </summary>
    public DateTime? LastPrinted { get; set; }

    public string ColorProcessXml { get; set; }

    public string ObjectInfo { get; set; }

    public string SerialNr { get; set; }

    public string PaperSettingsXml { get; set; }

    public string SpotDbXml { get; set; }

    public Guid NestingTemplateID { get; set; }

    public string IsExported { get; set; }

    public string ImportPath { get; set; }

    /// <summary>
    /// Nullable bool, so it can be true, false or unset.
    /// </summary>
    public bool? ReadOnlyImport { get; set; }

    public string Purpose { get; set; }

    public string IsImported { get; set; }

    public string IsEmbedded { get; set; }

    /// <summary>
    /// Nullable, so a job need not belong to a context.
    /// </summary>
    public Guid? ContextID { get; set; }

    public string LayerJobsXml { get; set; }

    public bool PaperTintSimulation { get; set; }

    public string JobStatusEmailSettingsXml { get; set; }

    public string JobType { get; set; }
    public virtual ICollection<JobAccounting> JobAccounting { get; set; } = new HashSet<JobAccounting>();

    public virtual ICollection<JobState> JobState { get; set; } = new HashSet<JobState>();
}
