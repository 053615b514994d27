using System;

namespace QUARORIO.CPTypes
{
    /// <summary>
    /// One printer row of the database pool: its ID, name and the service responsible for it.
    /// </summary>
    public class PoolPrinter
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string ResponsibleService { get; set; }
    }
}
