/*
 * Entity pairing a SessionID with a ResourceID, plus a ConsumerTypeID string and Comment.
 */
using System;

namespace DbSetup.EFModel;

public class LockedResources
{
    public Guid SessionID { get; set; }

    public Guid ResourceID { get; set; }

    public string ConsumerTypeID { get; set; }

    public string Comment { get; set; }
}
