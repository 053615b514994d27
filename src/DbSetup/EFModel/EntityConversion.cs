/*
 * Entity describing one conversion from a SourceID to a TargetID under a Version and Type, with
 * the relation rows that belong to it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class EntityConversion
{
    public Guid ID { get; set; }

    public string Version { get; set; }

    public string Type { get; set; }

    public Guid SourceID { get; set; }

    public Guid TargetID { get; set; }

    public string Description { get; set; }
    /// <summary>
    /// Starts as an empty set, so relations can be added to a new instance without a null check.
    /// </summary>
    public virtual ICollection<EntityConversionRelation> EntityConversionRelation { get; set; } = new HashSet<EntityConversionRelation>();
}
