/*
 * Entity storing measurement bytes for a FrameID and optional StripID.
 */
using System;

namespace DbSetup.EFModel;

public class MeasureResult
{
    public Guid ID { get; set; }

    public Guid FrameID { get; set; }

    public Guid? StripID { get; set; }

    /// <summary>
    /// Named with a trailing 1 because C# forbids a member sharing its class's name.
    /// </summary>
    public byte[] MeasureResult1 { get; set; }
}
