/*
 * Holds a named property with an ID and a Global string; every member is virtual, so derived types
 * may override any of them.
 */
using System;

namespace DBBraraNex5_0_0
{
    public class DBProperty : IDBProperty, IGetID
    {
        private Guid _iD;
        public virtual Guid ID { get => _iD; set => _iD = value; }
        private string _name;
        public virtual string Name { get => _name; set => _name = value; }
        private string _global;
        public virtual string Global { get => _global; set => _global = value; }
    }
}
