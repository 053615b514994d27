/*
 * Join entity tying a File, through FileID, to a Frame, with an Image Guid and a string
 * FilePageNo.
 */
using System;

namespace DbSetup.EFModel;

public class FileImage
{
    public Guid ID { get; set; }

    public Guid FileID { get; set; }

    public Guid Image { get; set; }

    public string FilePageNo { get; set; }

    public virtual File File { get; set; }

    public virtual Frame Frame { get; set; }
}
