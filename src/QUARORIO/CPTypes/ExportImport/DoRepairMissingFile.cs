/*
 * Callback taking a missing file path and returning a string; its fixed Guid identifies it for COM
 * interop.
 */
using System;
using System.Runtime.InteropServices;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.CPTypes.ExportImport
{
    [Guid("3EC9B4ED-3663-4da2-A06F-A6E959B29CC8")]
    public delegate string DoRepairMissingFile(string file);
}
