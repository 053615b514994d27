/*
 * Holds page choices for one file: all pages or a page list, an even or odd subset, copies, and
 * whether to apply them to all multi-page files.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.Interfaces.Dialog
{
    /// <summary>
    /// The fixed Guid and ComVisible expose this enum to COM, so keep its numbers stable.
    /// </summary>
    [Guid("8B046AEE-BDDA-4c29-8FAC-9020E64621D8")]
    [ComVisible(true)]
    public enum Subset
    {
        AllPagesInRange = 0,
        EvenPagesOnly = 1,
        OddPagesOnly = 2,
    }

    public interface IPageSelectionInfo
    {
        string FileName { get; set; }
        string Password { get; set; }
        string FileType { get; set; }
        
        int NumberOfPages { get; set; }

        bool AllPages { get; set; }

        List<String> Pages { get; set; }

        Subset Subset { get; set; }

        bool ApplyToAllMultiPageFiles { get; set; }

        int Copies { get; set; }

        IPageSelectionInfo GetClonedInfo();
    }
}
