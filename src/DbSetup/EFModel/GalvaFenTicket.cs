/*
 * Entity for a ticket with a Type, Context, State and Created time; its GalvaFenFile and
 * GalvaFenImage collections start empty and hold the rows that belong to it.
 */
using System;
using System.Collections.Generic;

namespace DbSetup.EFModel;

public class GalvaFenTicket
{
    public string Type { get; set; }

    public string Context { get; set; }

    public string State { get; set; }

    public DateTime Created { get; set; }

    public Guid ID { get; set; }
    public virtual ICollection<GalvaFenFile> GalvaFenFile { get; set; } = new HashSet<GalvaFenFile>();

    public virtual ICollection<GalvaFenImage> GalvaFenImage { get; set; } = new HashSet<GalvaFenImage>();
}
