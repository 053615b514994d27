/*
 * Read-only list of distortion rows, where each row is an array of doubles, with a count and an
 * indexer.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Api
{
    public interface IDistortionList
    {
        Int32 Count { get; }
        Double[] this[Int32 index] { get; }
        IList<Double[]> List { get; }
    }
}
