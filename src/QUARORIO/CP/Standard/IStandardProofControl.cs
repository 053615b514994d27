/*
 * Describes a standard proof control entry: an identifier, a backing, a filter, a file path and an
 * integer priority.
 */
using System;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.Standard
{
    internal interface IStandardProofControl 
    {
        Guid ID { get; }

        StandardProofControlBacking Backing { get; set; }

        string FilePathName { get; set; }

        StandardProofControlFilter Filter { get; set; }

        int Priority { get; set; }
    }
}
