/*
 * Lists the entity kinds a migration handles, numbered 0 to 15; each value is set explicitly, so
 * reordering the members keeps their numbers.
 */
namespace DbSetup.Migration.Data
{
    public enum EntityType
    {
        EntityConversion = 0,
        RelatedConversion = 1,
        PrinterCaliContainer = 2,
        StandardDetailsCaliContainers = 3,
        StandardDetails = 4,
        SpotColorDetailsCaliContainer = 5,
        SpotColorDetails = 6,
        Bucket = 7,
        PrinterCaliContainerBindings = 8,
        PrinterCaliContainerDetails = 9,
        PrinterCali = 10,
        Standard = 11,
        SpotColor = 12,
        Job = 13,
        Workflow = 14,
        Frame = 15,
    }
}
