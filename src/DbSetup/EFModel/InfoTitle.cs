/*
 * Entity for a keyed title with Description and Info text; its InfoDetails collection starts empty
 * and holds the detail rows.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class InfoTitle
{
    public Guid ID { get; set; }

    public string TitleKey { get; set; }

    public string Description { get; set; }

    public string Info { get; set; }
    public virtual ICollection<InfoDetails> InfoDetails { get; set; } = new HashSet<InfoDetails>();
}
