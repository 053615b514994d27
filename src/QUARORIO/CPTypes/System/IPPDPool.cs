/*
 * Lists PPD file names and resolves a name to its path.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.System
{
    public interface IPPDPool
    {
        List<String> GetPPDFileNames();
        String GetPPDFilePathName(String name);        
    }
}
