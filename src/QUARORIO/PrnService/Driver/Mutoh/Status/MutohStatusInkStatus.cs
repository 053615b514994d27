/*
 * Builds a list of per-cartridge ink states from four encoded strings read from the printer: ink
 * codes, one-character empty states, and four-hex-digit capacities and remaining amounts. Parse
 * decodes each string into a list and trims the ink codes to one per cartridge when they arrive in
 * pairs. It then reorders the codes by the optional nozzle-to-cartridge map and walks the four
 * lists together to create MutohStatusItemInk entries. Results accumulate in InkList, so calling
 * Parse twice on one object appends a second set.
 */
namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    using QUARORIO.CP;
    using QUARORIO.PrnShared.Api.Printer;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class MutohStatusInkStatus
    {
        private List<IInkStatus> _inkList = new List<IInkStatus>();

        /// <summary>
        /// May be null, in which case RemapInks keeps the parsed order. Entry i names the position
        /// in the parsed ink list whose code belongs in slot i.
        /// </summary>
        private int[] _nozzleCartrigeMap;

        public MutohStatusInkStatus(int[] nozzleCartrigeMap)
        {
            _nozzleCartrigeMap = nozzleCartrigeMap;
        }

        public void Parse(string inkType, string inkEmptyState, string inkCartridge, string inkRemaining)
        {
            IList<uint> inkTypes = ParseInkTypes(inkType);
            IList<int> inkCapacity = ParseInkCapacity(inkCartridge);
            IList<int> inkRemainings = ParseInkRemaining(inkRemaining);
            IList<MutohCartridgeStateEnum> emptyStates = ParseEmptyStates(inkEmptyState);

            // The capacity count serves as the cartridge count. Paired codes are thinned here,
            // before RemapInks indexes the list by cartridge.
            RemoveDuplicateInks(inkCapacity.Count, ref inkTypes);
            RemapInks(ref inkTypes);

            IEnumerator<UInt32> inkIterator = inkTypes.GetEnumerator();
            IEnumerator<int> capacityIterator = inkCapacity.GetEnumerator();
            IEnumerator<int> remainingIterator = inkRemainings.GetEnumerator();
            IEnumerator<MutohCartridgeStateEnum> stateIterator = emptyStates.GetEnumerator();

            // Stops at the end of the shortest list, so extra entries in any string are ignored.
            // An empty string for any one of the four gives an empty InkList.
            while (inkIterator.MoveNext() && capacityIterator.MoveNext() && remainingIterator.MoveNext() && stateIterator.MoveNext())
            {
                _inkList.Add(new MutohStatusItemInk(MutohInkMapping.GetInkItem(inkIterator.Current), stateIterator.Current, capacityIterator.Current, remainingIterator.Current));
            }
        }

        public List<IInkStatus> InkList
        {
            get
            {
                return _inkList;
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Parse only ever adds MutohStatusItemInk, so the cast holds. The result is the short
            // names run together, e.g. "KCMY".
            foreach (MutohStatusItemInk item in _inkList)
            {
                sb.Append(item.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// Two formats are recognised. When the string begins with "0D" and characters 4 and 5 are
        /// also "0D", each code is four hex digits. Otherwise each code is two hex digits, e.g.
        /// "000103" gives 0x00, 0x01, 0x03. A length that is not a multiple of the chunk size, or a
        /// "0D" string shorter than six characters, throws from Substring.
        /// </summary>
        private IList<UInt32> ParseInkTypes(string inkType)
        {
            IList<UInt32> inkList = new List<UInt32>();

            int inkTypeLength = inkType.Length;
            // if 16 bit ink table used
            // strings from three extended ink tables begins with 0x0d table number string 0x0d
            if (inkType.StartsWith("0D") && inkType.Substring(4, 2) == "0D")
            {
                for (int i = 0; i < inkTypeLength; i += 4)
                {
                    UInt32 ink = UInt16.Parse(inkType.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                    inkList.Add(ink);
                }
            }
            else
            {
                for (int i = 0; i < inkTypeLength; i += 2)
                {
                    UInt32 ink = UInt16.Parse(inkType.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                    inkList.Add(ink);
                }
            }
            return inkList;
        }

        /// <summary>
        /// Applies only when there are exactly two codes per cartridge, and keeps the odd
        /// positions. Example: codes [0x50, 0xC0, 0x51, 0xC1] with two capacities lose positions 0
        /// and 2, leaving [0xC0, 0xC1]. The cast relies on ParseInkTypes returning a
        /// List&lt;uint&gt;. RemoveAll evaluates the predicate once per element in order, so the
        /// counter tracks each element's position.
        /// </summary>
        private void RemoveDuplicateInks(int numberOfCartriges, ref IList<UInt32> inkList)
        {
            if (inkList.Count == 2 * numberOfCartriges)
            {
                UInt32 index = 0;
                (inkList as List<uint>).RemoveAll((UInt32 ink) => { return index++ % 2 == 0; });
            }
        }

        /// <summary>
        /// Fills a copy so every lookup reads the original order, and slots beyond the map's length
        /// keep their parsed codes. Example: map {1, 0} on [K, C] gives [C, K]. Each map entry must
        /// be a valid index, and the map may not be longer than the list.
        /// </summary>
        private void RemapInks(ref IList<UInt32> inkList)
        {
            if (_nozzleCartrigeMap == null)
            {
                return;
            }

            IList<UInt32> sortedList = new List<UInt32>(inkList);
            for (int i = 0; i < _nozzleCartrigeMap.Length; ++i)
            {
                sortedList[i] = inkList[_nozzleCartrigeMap[i]];
            }

            inkList = sortedList;
        }

        /// <summary>
        /// Each character becomes one state. Enum.Parse accepts either a member name or a numeric
        /// string, so a digit such as "1" maps to the enum value 1.
        /// </summary>
        private IList<MutohCartridgeStateEnum> ParseEmptyStates(string inkEmptyState)
        {
            IList<MutohCartridgeStateEnum> emptyStates = new List<MutohCartridgeStateEnum>();
            for (int i = 0, inkEmptyStateLength = inkEmptyState.Length; i < inkEmptyStateLength; ++i)
            {
                MutohCartridgeStateEnum state = (MutohCartridgeStateEnum)Enum.Parse(typeof(MutohCartridgeStateEnum), (inkEmptyState as string).Substring(i, 1));
                emptyStates.Add(state);
            }

            return emptyStates;
        }

        /// <summary>
        /// Every four hex digits form one value, e.g. "03E8" gives 1000.
        /// </summary>
        private IList<int> ParseInkCapacity(string inkCartridge)
        {
            IList<int> inkCapacity = new List<int>();

            for (int i = 0, inkCartridgeLength = inkCartridge.Length; i < inkCartridgeLength; i += 4)
            {
                int capacity = int.Parse(inkCartridge.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                inkCapacity.Add(capacity);
            }

            return inkCapacity;
        }

        /// <summary>
        /// Same four-hex-digit format as the capacities, so both lists hold values from 0 to 65535.
        /// </summary>
        private IList<int> ParseInkRemaining(string inkRemaining)
        {
            IList<int> inkRemainings = new List<int>();

            for (int i = 0, inkRemainingLength = inkRemaining.Length; i < inkRemainingLength; i += 4)
            {
                int capacity = int.Parse(inkRemaining.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                inkRemainings.Add(capacity);
            }

            return inkRemainings;
        }
    }
}
