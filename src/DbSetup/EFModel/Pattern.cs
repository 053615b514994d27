/*
 * Entity for a named pattern with Description, EditorParams, an Expression and an optional
 * ImageType Guid; its PatternPart and PatternProperty collections start empty and hold the parts
 * and properties that refer to it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class Pattern
{
    public Guid ID { get; set; }

    public string Name { get; set; }

    public string Description { get; set; }

    public bool UserDefined { get; set; }

    public string EditorParams { get; set; }

    public Guid? ImageType { get; set; }

    public string Expression { get; set; }
    public virtual ICollection<PatternPart> PatternPart { get; set; } = new HashSet<PatternPart>();

    public virtual ICollection<PatternProperty> PatternProperty { get; set; } = new HashSet<PatternProperty>();
}
