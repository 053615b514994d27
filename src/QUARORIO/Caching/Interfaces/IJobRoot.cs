using System;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Root of a job tree: holds the jobs created together and lets them be added and removed.
    /// </summary>
    public interface IJobRoot : IJobElement, IChilds, IComposite, ICloneable
    {
    }
}
