/*
 * Collects heater status items in a list that AddHeater appends to and Reset clears; HeaterList
 * exposes the live list, not a copy.
 */
using QUARORIO.PrnShared.Epson.SCS;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Epson.Status
{
	public class EpStatusHeaterStatus
	{
		private List<EpStatusItemHeater> _heaterList = new List<EpStatusItemHeater>();
		public List<EpStatusItemHeater> HeaterList { get { return _heaterList; } }
		public void AddHeater(EpStatusItemHeater heater) { _heaterList.Add(heater); }
		public void Reset() { _heaterList.Clear(); }

	}
}
