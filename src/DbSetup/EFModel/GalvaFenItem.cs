/*
 * Entity for a named item with Attribute, Checksum and Version strings, an optional ItemID and an
 * optional int Type.
 */
using System;

namespace DbSetup.EFModel;

public class GalvaFenItem
{
    public string Name { get; set; }

    public string Attribute { get; set; }

    public string Checksum { get; set; }

    public string Version { get; set; }

    public Guid? ItemID { get; set; }

    public int? Type { get; set; }

    public Guid ID { get; set; }
}
