/*
 * Stores and reads back lists of color items, keyed by a database file and a spot set.
 */
using System.Collections.Generic;
using QUARORIO.CP.SpotColors; 

namespace QUARORIO.CPTypes.System
{
    public interface ISpotColorCache
    {
        void SaveListToCache(string dbFile, string spotSet, List<QUARORIO.Colors.ColorItem> list);

        List<QUARORIO.Colors.ColorItem> GetListFromCache(string dbFile, string spotSet);
    }
}
