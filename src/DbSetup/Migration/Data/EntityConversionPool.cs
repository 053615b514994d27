/*
 * Pool of Entity objects with an added lookup by GUID, which scans in order and parses each
 * entity's ID string through TheID.
 */
using System;

using System.Collections;

using System.Collections.Generic;


namespace DbSetup.Migration.Data
{
   
    class EntityConversionPool : Pool<Entity>, IEntities, IList<Entity>, ICollection<Entity>, IEnumerable<Entity>, IEnumerable,IConversionData
    {
        
        public bool Contains(Guid id)
        {
            foreach (Entity entity in this)
            {
                if (entity.TheID == id)
                    return true;
            }
            return false;
        }

    }
}
