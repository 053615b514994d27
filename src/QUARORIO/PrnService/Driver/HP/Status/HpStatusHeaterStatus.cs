/*
 * Holds the heater items reported for a printer. Callers fill the list with AddHeater and empty it
 * with Reset, and HeaterList returns that same list rather than a copy, so changes made through it
 * change the stored state.
 */
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using QUARORIO.PrnShared.HP.LFP;

namespace QUARORIO.PrnService.Driver.HP.Status
{
    /// <summary>
    /// HP Heater Status class
    /// </summary>
    public class HpStatusHeaterStatus
    {
        private List<HpStatusItemHeater> _heaterList = new List<HpStatusItemHeater>();
        public List<HpStatusItemHeater> HeaterList
        {
            get { return _heaterList; }
        }

        public void AddHeater(HpStatusItemHeater heater)
        {
            _heaterList.Add(heater);
        }

        public void Reset()
        {
            _heaterList.Clear();
        }
    }
}
