/*
 * Entity row holding an Action with its ActionXml for a PrinterId, identified by ActionId, with a
 * string Timestamp.
 */
using System;

namespace DbSetup.EFModel;

public class JobticketActionQueue
{
    public Guid PrinterId { get; set; }

    public Guid ActionId { get; set; }

    public string Action { get; set; }

    public string ActionXml { get; set; }

    public string Timestamp { get; set; }
}
