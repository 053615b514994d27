/*
 * Exposes one cartridge's parsed state as an IInkStatus. It combines the table row for the
 * cartridge's ink code with the state, capacity and remaining values decoded by
 * MutohStatusInkStatus. Color and ToString come from the table row, and Level derives a percentage
 * from the two amounts.
 */
namespace QUARORIO.PrnService.Driver.Mutoh.Status
{
    using QUARORIO.CP.Printer;
    using QUARORIO.PrnShared.Api.Printer;
    using System;
    using System.Linq;

    class MutohStatusItemInk : IInkStatus
    {
        private MutohInkItem _ink;
        private MutohCartridgeStateEnum _state;
        private int _capacity;
        private int _remaining;

        public MutohStatusItemInk(MutohInkItem ink, MutohCartridgeStateEnum state, int capacity, int remaining)
        {
            _ink = ink;
            _state = state;
            _capacity = capacity;
            _remaining = remaining;
        }

        public InkColorEnum Color
        {
            get
            {
                return _ink.MappedInk;
            }
        }

        /// <summary>
        /// Returns level of ink in percent (from 0 to 100); returns 0 if the cartridge is empty or not present.
        /// </summary>
        public int Level
        {
            get
            {
                switch (_state)
                {
                    case MutohCartridgeStateEnum.HasInk:
                        // Integer division truncates: 250 remaining of 1000 capacity gives 25000 /
                        // 1000 = 25. The cap holds a remaining value above capacity at 100, and a
                        // capacity of 0 throws DivideByZeroException. Both values come from four
                        // hex digits, so 100 * Remaining stays within int range.
                        return Math.Min(100 * Remaining / Capacity, 100);
                    case MutohCartridgeStateEnum.NotPresent:
                        return 0;
                    case MutohCartridgeStateEnum.Empty:
                        return 0;
                    default:
                        // Any state other than the three named ones is computed the same way as
                        // HasInk.
                        return Math.Min(100 * Remaining / Capacity, 100);
                }
            }
        }

        public MutohCartridgeStateEnum State
        {
            get
            {
                return _state;
            }
        }

        public int Capacity
        {
            get
            {
                return _capacity;
            }
        }

        public int Remaining
        {   
            get { return _remaining; }
        }

        public override string ToString()
        {
            return _ink.ShortName;
        }
    }
}
