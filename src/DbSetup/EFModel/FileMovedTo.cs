/*
 * Entity pairing a file's OldFileName with its NewFileName under a Guid ID.
 */
using System;

namespace DbSetup.EFModel;

public class FileMovedTo
{
    public Guid ID { get; set; }

    public string OldFileName { get; set; }

    public string NewFileName { get; set; }
}
