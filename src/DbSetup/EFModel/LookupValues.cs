/*
 * Entity mapping one Input string to an Output string, with a Tabele Guid and a Lookups
 * navigation.
 */
using System;

namespace DbSetup.EFModel;

public class LookupValues
{
    public Guid ID { get; set; }

    public Guid Tabele { get; set; }

    public string Input { get; set; }

    public string Output { get; set; }

    public virtual Lookups Lookups { get; set; }
}
