using System;

namespace QUARORIO.PrnShared.Canon.Api
{
    /// <summary>
    /// interface describing Paper quality optimized table entry
    /// </summary>
    public interface ICnTable
    {
        /// <summary>
        /// Gets the paper id
        /// </summary>
        Guid PaperId { get; }

        /// <summary>
        /// Gets the quality
        /// </summary>
        CnQuality Quality { get; }

        /// <summary>
        /// Gets the optimized level value
        /// </summary>
        CnOptimizedLevel OptimizedLevel { get; }

        /// <summary>
        /// Gets the table in gamma name
        /// </summary>
        string TableInGamma { get; }

        /// <summary>
        /// Gets the table csc name
        /// </summary>
        string TableCsc { get; }

        /// <summary>
        /// Gets the table out gamma
        /// </summary>
        string TableOutGamma { get; }

        /// <summary>
        /// Gets the table resource
        /// </summary>
        string TableRes { get; }

        /// <summary>
        /// Gets the table ED
        /// </summary>
        string TableEd { get; }

        /// <summary>
        /// Gets the table index
        /// </summary>
        string TableIndex { get; }
    }
}
