using System.Collections.Generic;

namespace DbSetup.Migration.Data
{
    /// <summary>
    /// The list of entity conversions a migration run processes.
    /// </summary>
    public interface IEntities : IList<Entity>, IConversionData
    {
    }
}
