/*
 * Entity giving a Value to a Property, with nullable Pattern, PatternPart and Lookup Guids; each
 * Guid sits beside a navigation of the matching type.
 */
using System;

namespace DbSetup.EFModel;

public class PatternProperty
{
    public Guid ID { get; set; }

    public Guid Property { get; set; }

    public Guid? Pattern { get; set; }

    public Guid? PatternPart { get; set; }

    public string Value { get; set; }

    public Guid? Lookup { get; set; }

    public virtual Lookups Lookups { get; set; }

    public virtual Pattern Pattern1 { get; set; }

    public virtual PatternPart PatternPart1 { get; set; }

    public virtual Property Property1 { get; set; }
}
