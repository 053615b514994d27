/*
 * Links an item's Guid to its parent's Guid.
 */
using System;

namespace QUARORIO.CPTypes.Interfaces.EntityUpdateSystem
{
    public class GraphItem
    {
        public Guid Id { get; set; }
        public Guid ParentId { get; set; }
    }
}
