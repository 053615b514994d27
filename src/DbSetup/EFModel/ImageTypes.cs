/*
 * Entity for an image type identified by Name and Extension, ranked by an int Priority, with a
 * Modul Guid, AdditionalParams and SubTypes. Its collections start empty and link it to
 * NativeContents and PatternPart rows.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class ImageTypes
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public int Priority { get; set; }

    public string Extension { get; set; }

    public Guid Modul { get; set; }

    public string AdditionalParams { get; set; }

    public string SubTypes { get; set; }
    public virtual ICollection<NativeContents> NativeContents { get; set; } = new HashSet<NativeContents>();

    public virtual ICollection<PatternPart> PatternPart { get; set; } = new HashSet<PatternPart>();
}
