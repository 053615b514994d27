/*
 * Turns the raw ink fields of a printer status reply into a list of per-cartridge ink states.
 * RlStatusInkStatus.Parse splits four strings into ink type ids, capacities, remaining amounts and
 * cartridge states. It drops interleaved duplicate type entries, can reorder types through a
 * nozzle-to-cartridge map, and then pairs the four lists position by position. Each type id is
 * looked up in the static RlInkMapping table to get a color and a short name. The result is a list
 * of RlStatusItemInk objects, each giving a percentage level.
 */
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.Api.Printer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace QUARORIO.PrnService.Driver.Roland.Status
{
    /// <summary>
    /// One row of the ink table: a device ink id, the color it maps to, and the short name used
    /// when printing ink lists.
    /// </summary>
    class RlInkItem
    {
        private UInt32 _inkId;
        private InkColorEnum _mappedInk;
        private string _shortName;

        public RlInkItem(UInt32 inkId, InkColorEnum mappedInk, string shortName)
        {
            _inkId = inkId;
            _mappedInk = mappedInk;
            _shortName = shortName;
        }

        public UInt32 InkId
        {
            get { return _inkId; }
            set { _inkId = value; }
        }

        public InkColorEnum MappedInk
        {
            get { return _mappedInk; }
            set { _mappedInk = value; }
        }

        public string ShortName
        {
            get { return _shortName; }
            set { _shortName = value; }
        }
    }

    class RlInkMapping
    {
        /// <summary>
        /// The ids are unique across all groups. The first entry must stay first, because
        /// GetInkItem falls back to it for any unknown id.
        /// </summary>
        private static readonly RlInkItem[] _mappings =
        {
            // default ink mapping for MX-540SX
            new RlInkItem(0x00, InkColorEnum.Black, "K"),
            new RlInkItem(0x01, InkColorEnum.Cyan, "C"),
            new RlInkItem(0x02, InkColorEnum.Magenta, "M"),
            new RlInkItem(0x03, InkColorEnum.Yellow, "Y"),
            new RlInkItem(0x04, InkColorEnum.LightCyan, "Lc"),
            new RlInkItem(0x05, InkColorEnum.LightMagenta, "Lm"),
            new RlInkItem(0x06, InkColorEnum.Varnish, "O"),
            new RlInkItem(0x07, InkColorEnum.Gray, "Gr"),
            new RlInkItem(0x08, InkColorEnum.White, "W"),
            new RlInkItem(0x09, InkColorEnum.Gloss, "Gl"),
            new RlInkItem(0x0B, InkColorEnum.LightBlack, "Lk"),
            new RlInkItem(0x0D, InkColorEnum.Premetallic, "Pr"),
            new RlInkItem(0x0E, InkColorEnum.Light_ApplicationType1, "R"),

            // default ink mapping for MPX-640SX (modes x:1:1 ) 
            new RlInkItem(0x50, InkColorEnum.Black, "K"),
            new RlInkItem(0xC0, InkColorEnum.Black, "K"),
            new RlInkItem(0x51, InkColorEnum.Cyan, "C"),
            new RlInkItem(0xC1, InkColorEnum.Cyan, "C"),
            new RlInkItem(0x52, InkColorEnum.Magenta, "M"),
            new RlInkItem(0xC2, InkColorEnum.Magenta, "M"),
            new RlInkItem(0x53, InkColorEnum.Yellow, "Y"),
            new RlInkItem(0xC3, InkColorEnum.Yellow, "Y"),
            new RlInkItem(0x54, InkColorEnum.LightCyan, "Lc"),
            new RlInkItem(0xC4, InkColorEnum.LightCyan, "Lc"),
            new RlInkItem(0x55, InkColorEnum.LightMagenta, "Lm"),
            new RlInkItem(0xC5, InkColorEnum.LightMagenta, "Lm"),
            new RlInkItem(0x58, InkColorEnum.White, "W"),//white after light
            new RlInkItem(0xC8, InkColorEnum.White, "W"),
            new RlInkItem(0x5A, InkColorEnum.Stretcing, "Mt"),
            new RlInkItem(0xCA, InkColorEnum.Stretcing, "Mt"),
            new RlInkItem(0xCB, InkColorEnum.LightBlack, "Lk"),

            //default ink mapping for MPX-540SX(modes x:2:2)
            new RlInkItem(0x90, InkColorEnum.Black, "K"),
            new RlInkItem(0x91, InkColorEnum.Cyan, "C"),
            new RlInkItem(0x92, InkColorEnum.Magenta, "M"),
            new RlInkItem(0x93, InkColorEnum.Yellow, "Y"),
            new RlInkItem(0x98, InkColorEnum.White, "W"),
            new RlInkItem(0x99, InkColorEnum.Gloss, "Gl"),

            //default ink mapping for MPX-540SX(modes x:3:3)
            new RlInkItem(0xA0, InkColorEnum.Black, "K"),
            new RlInkItem(0xA1, InkColorEnum.Cyan, "C"),
            new RlInkItem(0xA2, InkColorEnum.Magenta, "M"),
            new RlInkItem(0xA3, InkColorEnum.Yellow, "Y"),
            new RlInkItem(0xA8, InkColorEnum.White, "W"),
            new RlInkItem(0xA9, InkColorEnum.Gloss, "Gl"),
            //Default / cleaning
            new RlInkItem(0xF8,InkColorEnum.Gloss, "CL"),
            new RlInkItem(0xFE,InkColorEnum.Cleaning, "CL")
        };

        /// <summary>
        /// Linear search with Array.Find. An id missing from the table, such as 0x0A, yields the
        /// first entry instead of null, so callers never receive null.
        /// </summary>
        public static RlInkItem GetInkItem(UInt32 id)
        {
            RlInkItem retVal = Array.Find(_mappings, item => { return item.InkId == id; });

            //if the ink is not found in the ink item just return the first item from the list.
            //it will be "K"
            return retVal != null ? retVal : _mappings[0];
        }
    }

    class RlStatusItemInk : IInkStatus
    {
        private RlInkItem _ink;
        private RlCartridgeStateEnum _state;
        private int _capacity;
        private int _remaining;

        public RlStatusItemInk(RlInkItem ink, RlCartridgeStateEnum state, int capacity, int remaining)
        {
            _ink = ink;
            _state = state;
            _capacity = capacity;
            _remaining = remaining;
        }
        public InkColorEnum Color => _ink.MappedInk;

        public int Level
        {
            get
            {
                // Empty and NotPresent cartridges read as 0, whatever their counters say.
                switch (_state)
                {
                    case RlCartridgeStateEnum.Empty:
                        return 0;
                    case RlCartridgeStateEnum.NotPresent:
                        return 0;
                }
                // Remaining as a percentage of capacity, truncated by integer division and capped
                // at 100. For example, 300 of 1000 gives 30 and 1200 of 1000 gives 100. Capacity
                // must not be 0 here, because the division would throw.
                return Math.Min(100 * Remaining / Capacity, 100);
            }
        }

        public RlCartridgeStateEnum State => _state;

        public int Capacity => _capacity;

        public int Remaining => _remaining;

        public override string ToString()
        {
            return _ink.ShortName;
        }
    }

    /// <summary>
    /// Holds the ink states from one status reading. A second Parse call appends another set to the
    /// list instead of replacing the first.
    /// </summary>
    public class RlStatusInkStatus
    {
        List<IInkStatus> _inkList;
        private int[] _nozzleCartrigeMap;

        /// <summary>
        /// The map may be null; ink types then keep the order the device reports.
        /// </summary>
        public RlStatusInkStatus(int[] nozzleCartrigeMap)
        {
            _inkList = new List<IInkStatus>();
            _nozzleCartrigeMap = nozzleCartrigeMap;

        }

        public void Parse(string inkType, string inkEmptyState, string inkCartridge, string inkRemaining)
        {
            IList<UInt32> inkTypesIds = ParseInkTypes(inkType);
            IList<int> inkCartridges = ParseInkCapacity(inkCartridge);
            IList<int> ink = ParseInkRemaining(inkRemaining);
            IList<RlCartridgeStateEnum> inkStates = ParseEmptyStates(inkEmptyState);

            // Duplicates are removed before remapping, so the map indexes the reduced list, which
            // has one type per cartridge.
            RemoveDuplicateInks(inkCartridges.Count, ref inkTypesIds);
            RemapInks(ref inkTypesIds);

            // The four lists are walked in lockstep and stop at the shortest, so extra entries are
            // ignored. For example, 4 types, 4 capacities, 3 remainders and 4 states give 3 ink
            // items.
            IEnumerator<UInt32> inkEnum = inkTypesIds.GetEnumerator();
            IEnumerator<int> capacity = inkCartridges.GetEnumerator();
            IEnumerator<int> inkRemains = ink.GetEnumerator();
            IEnumerator<RlCartridgeStateEnum> states = inkStates.GetEnumerator();
            while (inkEnum.MoveNext() &&
                   capacity.MoveNext() &&
                   inkRemains.MoveNext() &&
                   states.MoveNext())
            {
                _inkList.Add(new RlStatusItemInk(RlInkMapping.GetInkItem(inkEnum.Current), states.Current, capacity.Current, inkRemains.Current));
            }
        }

        public List<IInkStatus> InkList
        {
            get { return _inkList; }
        }

        /// <summary>
        /// Joins the short names in list order; black, cyan, magenta and yellow give "KCMY".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (RlStatusItemInk ink in _inkList)
            {
                sb.Append(ink.ToString());
            }

            return sb.ToString();
        }

        private IList<UInt32> ParseInkTypes(string inkType)
        {
            IList<UInt32> inkList = new List<UInt32>();
            //WORKAROUND("0120" - is 2 byte slip)
            #region Workaround

            int length = inkType.Length;

            // The 4-character layout is used only when "0D" appears both at the start and at
            // offset 4. The second check needs at least six characters and is evaluated only after
            // the first one succeeds.
            if (inkType.StartsWith("0D") && inkType.Substring(4, 2) == "0D")
            {
                for (int i = 0; i < length; i += 4)
                {
                    // we can safely to parse only 4 bytes, but type is 2 bytes only,
                    // the biggest value of type (yestarsday :) )is 0xFE shift :
                    // 0x0120 0x2201 0x4202 0x4203 0x3504 0x3505 0xE006 0xF807 0x0108 0x7209 0x090B 0x310D 0x000E
                    UInt32 retVal = UInt16.Parse(inkType.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                    inkList.Add(retVal);
                }
            }
            else
            {
                // Default layout is two hex characters per ink type, so "000102" gives 0, 1 and 2.
                // A string of odd length makes the last Substring throw.
                for (int i = 0; i < length; i += 2)
                {
                    UInt32 retVal = UInt16.Parse(inkType.Substring(i, 2), System.Globalization.NumberStyles.HexNumber);
                    inkList.Add(retVal);
                }
            }

            #endregion

            return inkList;
        }

        private void RemoveDuplicateInks(int numberOfCartriges, ref IList<UInt32> inkList)
        {
            // Only when there are exactly two type entries per cartridge are the even positions
            // dropped, keeping indices 1, 3, 5 and so on. For example, 8 types for 4 cartridges
            // leave types 1, 3, 5 and 7. The cast relies on the list being the List<uint> built by
            // ParseInkTypes.
            if (inkList.Count == 2 * numberOfCartriges)
            {
                uint counter = 0;

                //ignore all color values
                (inkList as List<uint>).RemoveAll((ink) =>
                {
                    uint currentCounter = counter++;
                    return ((currentCounter % 2) == 0);
                });
            }
        }

        private void RemapInks(ref IList<UInt32> inkList)
        {
            if (_nozzleCartrigeMap == null)
            {
                return;
            }

            // Position i of the result takes the type at position map[i] of the input, so a map of
            // {1, 0} swaps the first two inks, and positions past the end of the map keep their
            // type. The map must not be longer than the list, and every value in it must be a
            // valid index.
            IList<UInt32> mappedInkList = new List<UInt32>(inkList);
            for (int i = 0; i < _nozzleCartrigeMap.Length; i++)
            {
                mappedInkList[i] = inkList[_nozzleCartrigeMap[i]];
            }
            inkList = mappedInkList;
        }

        private IList<RlCartridgeStateEnum> ParseEmptyStates(string inkEmptyState)
        {
            IList<RlCartridgeStateEnum> retVal = new List<RlCartridgeStateEnum>();

            int length = inkEmptyState.Length;
            for (int i = 0; i < length; ++i)
            {
                // Each character goes through Enum.Parse on its own, so a digit becomes the state
                // with that numeric value; "0110" gives four states.
                RlCartridgeStateEnum state = (RlCartridgeStateEnum)Enum.Parse(typeof(RlCartridgeStateEnum), inkEmptyState.Substring(i, 1));
                retVal.Add(state);
            }

            return retVal;
        }

        /// <summary>
        /// Each capacity is four hex characters, so "03E8" gives 1000. A length that is not a
        /// multiple of four makes the last Substring throw.
        /// </summary>
        private IList<int> ParseInkCapacity(string inkCartridge)
        {
            IList<int> retVal = new List<int>();
            int length = inkCartridge.Length;
            for (int i = 0; i < length; i += 4)
            {
                int capacity = int.Parse(inkCartridge.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                retVal.Add(capacity);
            }

            return retVal;
        }

        /// <summary>
        /// Uses the same four-character hex layout as the capacities, so the two lists line up per
        /// cartridge.
        /// </summary>
        private IList<int> ParseInkRemaining(string inkRemaining)
        {
            IList<int> retVal = new List<int>();
            int length = inkRemaining.Length;
            for (int i = 0; i < length; i += 4)
            {
                int ink_remaining = int.Parse(inkRemaining.Substring(i, 4), System.Globalization.NumberStyles.HexNumber);
                retVal.Add(ink_remaining);
            }

            return retVal;
        }
    }
}
