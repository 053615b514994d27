namespace DbSetup.Migration.Data
{
    /// <summary>
    /// Marks what a migration step can work on: an entity, a relation or a list of conversions.
    /// </summary>
    public interface IConversionData
    {
    }
}
