using DbSetup.Migration.Data;

namespace DbSetup.Migration
{
    /// <summary>
    /// A migration step working on one piece of conversion data (an entity, a list of
    /// conversions), given by Init.
    /// </summary>
    public abstract class EntityMigrationBase<DataType> : MigrationBase where DataType : IConversionData
    {
        public DataType Data { get; private set; }

        public virtual bool Init(DataType data)
        {
            Data = data;
            return true;
        }
    }
}
