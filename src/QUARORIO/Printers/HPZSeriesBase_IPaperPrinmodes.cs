using System.Collections.Generic;

namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        public interface IPaperPrinmodesQuery
        {
            bool ContainsKey(System.Guid key);
            int Count { get;}
            IEnumerator<KeyValuePair<System.Guid, HPZ_PaperPrintMode>> GetEnumerator();
            HPZ_PaperPrintMode this[System.Guid key] { get; set; }
            bool TryGetValue(System.Guid key, out HPZ_PaperPrintMode value);
            IEnumerable<HPZ_PaperPrintMode> Values { get; }

            /// <summary>
            /// Looks up an entry by HP ID or QUARORIO ID rather than by paper GUID.
            /// </summary>
            HPZ_PaperPrintMode TryToFindPaperPrintModeItem(string hpID);
        }

        public interface IPaperPrinmodesAdmin
        {
            /// <summary>
            /// Throws if the key already exists, so callers check ContainsKey first.
            /// </summary>
            void Add(System.Guid key, HPZ_PaperPrintMode value);
            bool Remove(System.Guid key);
        }
    }
}
