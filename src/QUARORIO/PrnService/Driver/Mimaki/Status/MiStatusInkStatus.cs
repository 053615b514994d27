using System.Collections.Generic;
using System.Text;
using QUARORIO.PrnShared.Api.Printer;
using QUARORIO.CP.Printer;

namespace QUARORIO.PrnService.Driver.Mimaki.Status
{
    /// <summary>
    /// Status object of ink.
    /// </summary>
    public class MiStatusInkStatus
    {
        /// <summary>
        /// The index into this array is the slot number used by the status agent. Keep the order in
        /// step with the agent's slots.
        /// </summary>
        private InkColorEnum[] availableInks = {
                                             InkColorEnum.Black
                                           , InkColorEnum.Cyan
                                           , InkColorEnum.Magenta
                                           , InkColorEnum.Yellow
                                           , InkColorEnum.LightCyan
                                           , InkColorEnum.LightMagenta
                                           , InkColorEnum.Unknown         //  lightBlack dynamic.
                                           , InkColorEnum.Unknown         // washing.
                                           , InkColorEnum.LargeDropMagenta
                                           , InkColorEnum.Gray
                                           };

        protected List<IInkStatus> _inkList = new List<IInkStatus>();

        /// <summary>
        /// Gets the list of inks.
        /// </summary>
        /// <value>The ink list.</value>
        public List<IInkStatus> InkList
        {
            get { return _inkList; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MiStatusInkStatus"/> class.
        /// </summary>
        /// <param name="inkStatusAgent">The agent.</param>
        public MiStatusInkStatus(MimakiStatusServer inkStatusAgent)
        {
            // Polls slots 0 to 9. That count must not go past the length of availableInks.
            for (var i = 0; i < 10; i++)
            {
                var inkValue = inkStatusAgent.GetInkStatus(i);

                // Any positive value becomes state "1". Zero and negative values are parsed as
                // they are, and a value with no matching enum member still yields an unnamed enum
                // value.
                var inkState = (MiCartridgeStateEnum)System.Enum.Parse(typeof(MiCartridgeStateEnum), inkValue > 0 ? "1" : inkValue.ToString());

                // The washing slot and the waste tank are skipped here. Washing is added once
                // below from its own reading.
                if (i != (int)MiCartridgeSetEnum.WashingBothSide && i != (int)MiCartridgeSetEnum.WasteInkTank)
                {
                    _inkList.Add(new MiStatusItemInk(availableInks[i], inkState, inkValue));
                }
            }
            
            int wcValue = inkStatusAgent.WashingCartrtige;
            // The washing value is mapped in reverse: 1 becomes state 0, 0 becomes state 1, and
            // anything else becomes -1.
            MiCartridgeStateEnum wcState = (MiCartridgeStateEnum)(wcValue == 1 ? 0 : wcValue == 0 ? 1 : -1);

            // The level written is 0 when the value is 1, 100 when it is 0, and -1 otherwise.
            // Washing is always the last item in the list.
            _inkList.Add(new MiStatusItemInk(availableInks[(int)MiCartridgeSetEnum.WashingBothSide], wcState , wcValue == 1 ? 0 : wcValue == 0 ? 100 : -1));

        }

        /// <summary>
        /// returns a string containing indication of all inks currently in the printer
        /// all colours are given with first letter, "K" instead of "B" for black ink.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The cast to MiStatusItemInk would throw if a different IInkStatus were ever added to
            // the list.
            foreach (MiStatusItemInk ink in _inkList)
            {
                sb.Append(ink.ToString());
            }
            return sb.ToString();
        }
    }
}
