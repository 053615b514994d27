/*
 * Entity for a named lookup with a Description; LookupValues holds its input-to-output rows and
 * PatternProperty the rows that refer to it, both starting empty.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class Lookups
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public virtual ICollection<LookupValues> LookupValues { get; set; } = new HashSet<LookupValues>();

    public virtual ICollection<PatternProperty> PatternProperty { get; set; } = new HashSet<PatternProperty>();
}
