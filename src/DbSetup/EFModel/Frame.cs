/*
 * Entity for a frame of the job given by JobID, holding frame, image definition, strip and label
 * XML strings, a State, a byte-array Preview, a SerialNr and an optional WorkflowID.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class Frame
{
    public Guid ID { get; set; }

    public Guid JobID { get; set; }

    public string FrameXml { get; set; }

    public string ImageDefXml { get; set; }

    public string State { get; set; }

    public string StripXml { get; set; }

    public string LabelXml { get; set; }

    public byte[] Preview { get; set; }

    public string SerialNr { get; set; }

    public Guid? WorkflowID { get; set; }

    public string ConnectInfo { get; set; }
    /// <summary>
    /// Both collections start empty, so GalvaFenImage and FileImage rows can be added to a new
    /// Frame at once.
    /// </summary>
    public virtual ICollection<GalvaFenImage> GalvaFenImage { get; set; } = new HashSet<GalvaFenImage>();

    public virtual ICollection<FileImage> FileImage { get; set; } = new HashSet<FileImage>();
}
