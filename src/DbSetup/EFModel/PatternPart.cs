/*
 * Entity for one part of a pattern, ordered by the int Sort, with Value and Description, optional
 * Channel, Type and ImageType, and navigations to ImageTypes and Pattern1.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class PatternPart
{
    public Guid ID { get; set; }

    public Guid Pattern { get; set; }

    public string Description { get; set; }

    public string Value { get; set; }

    public int? Channel { get; set; }

    public int? Type { get; set; }

    public Guid? ImageType { get; set; }

    public int Sort { get; set; }

    public virtual ImageTypes ImageTypes { get; set; }

    /// <summary>
    /// Suffixed with 1 because the class already has a Guid member named Pattern.
    /// </summary>
    public virtual Pattern Pattern1 { get; set; }
    public virtual ICollection<PatternProperty> PatternProperty { get; set; } = new HashSet<PatternProperty>();
}
