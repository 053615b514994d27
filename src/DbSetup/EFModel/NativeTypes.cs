/*
 * Entity for a native type identified by Name and Extension, with Priority, a Modul Guid and
 * AdditionalParams; its NativeContents collection starts empty and links it to image types.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class NativeTypes
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public int Priority { get; set; }

    public string Extension { get; set; }

    public Guid Modul { get; set; }

    public string AdditionalParams { get; set; }
    public virtual ICollection<NativeContents> NativeContents { get; set; } = new HashSet<NativeContents>();
}
