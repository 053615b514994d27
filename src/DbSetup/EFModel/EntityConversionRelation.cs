/*
 * Entity linking a SourceID to a TargetID under a Type, with a RelatedConversionID and an
 * EntityConversion navigation to its parent conversion.
 */
using System;

namespace DbSetup.EFModel;

public class EntityConversionRelation
{
    public Guid ID { get; set; }

    public string Type { get; set; }

    public Guid RelatedConversionID { get; set; }

    public Guid SourceID { get; set; }

    public Guid TargetID { get; set; }

    public string Description { get; set; }

    public virtual EntityConversion EntityConversion { get; set; }
}
