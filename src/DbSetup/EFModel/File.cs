/*
 * Entity for a file tracked by path and URL, with creation and modification times, an int Status
 * with Message, parameters, a post action and its optional time. Its GalvaFenFile and FileImage
 * collections start empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class File
{
    public Guid ID { get; set; }

    public string FilePathName { get; set; }

    public string URL { get; set; }

    public DateTime Created { get; set; }

    public DateTime LastModified { get; set; }

    public int Status { get; set; }

    public string Message { get; set; }

    /// <summary>
    /// Nullable, so a file need not be tied to a workflow.
    /// </summary>
    public Guid? Workflow { get; set; }

    public string Params { get; set; }

    public string PostAction { get; set; }

    public DateTime? PostActionTime { get; set; }

    public string RoundSwitch { get; set; }

    public string HotfolderPath { get; set; }
    public virtual ICollection<GalvaFenFile> GalvaFenFile { get; set; } = new HashSet<GalvaFenFile>();

    public virtual ICollection<FileImage> FileImage { get; set; } = new HashSet<FileImage>();
}
