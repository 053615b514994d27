/*
 * Entity logging one update of an entity, identified by EntityID and EntityName, with its
 * EntityType, Source, Version, UpdateType, InstallationState, Date and a free Context string.
 */
using System;

namespace DbSetup.EFModel;

public class EntityUpdateItems
{
    public Guid ID { get; set; }

    public Guid EntityID { get; set; }

    public string EntityName { get; set; }

    public string InstallationState { get; set; }

    public string EntityType { get; set; }

    public string Source { get; set; }

    public string Version { get; set; }

    public DateTime Date { get; set; }

    public string UpdateType { get; set; }

    public string Context { get; set; }
}
