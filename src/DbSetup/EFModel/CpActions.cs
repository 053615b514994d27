/*
 * Entity row recording an Action string and its Status for a Ticket, keyed by ID.
 */
using System;

namespace DbSetup.EFModel;

public class CpActions
{
    public Guid ID { get; set; }

    public string Ticket { get; set; }

    public string Action { get; set; }

    public string Status { get; set; }
}
