/*
 * Keeps the chart pages of a multi-part template, keyed by each chart's PartNo, with a per-page
 * loaded flag and a current page. LoadPage parses a file, stores its chart the first time that
 * part is loaded and makes the part current. Current and CurrentLoaded then read that page.
 * HasPart follows a template's NextPart file chain to check whether it reaches the current chart's
 * successor.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MeasureBase
{
	/// <summary>
	/// Spektralphotometervorlage
	/// </summary>
	public class MultiChart
	{
		private Dictionary<int, Chart> _charts = new Dictionary<int, Chart>();
		private Dictionary<int, bool> _loadedCharts = new Dictionary<int, bool>(1);
		private int _currentPageNo = 1;
		private object _chartLock = new object();

		public MultiChart()
		{
			// Page 1 starts as known but not loaded, matching the default current page.
			_loadedCharts.Add(1, false);
		}

		public int PageCount
		{
			get
			{
				lock(_chartLock)
				{
					return _charts.Keys.Count;
				}
			}
		}

		public Chart[] Charts
		{
			get
			{
				lock (_chartLock)
				{
					Chart[] charts = new Chart[_charts.Count];
					_charts.Values.CopyTo(charts, 0);
					return charts;
				}
			}
		}

		public Chart Current
		{
			get
			{
				lock (_chartLock)
				{
					if (!_charts.ContainsKey(_currentPageNo))
						return null;
					return _charts[_currentPageNo];
				}
			}
		}

		public bool CurrentLoaded
		{
			get
			{
				return this.IsPageLoaded(_currentPageNo);
			}
		}

		public Patch[] MeasurementResults
		{
			get
			{
				List<Patch> patches = new List<Patch>();
				foreach(Chart chart in _charts.Values)
				{
					Patch[] chartMeasured = chart.GetMeasurementResults();
					if (chartMeasured != null)
						patches.AddRange(chartMeasured);
				}
				return patches.ToArray();
			}
		}

		
		public bool LoadPage(string filePath)
		{
			return this.LoadPage(Path.GetDirectoryName(filePath), Path.GetFileName(filePath));
		}

		public bool LoadPage(string path, string file)
		{
			lock (_chartLock)
			{
				string fileName = Path.Combine(path, file);
				if (!File.Exists(fileName))
					return false;

				Chart parsedChart = new Chart();
				parsedChart.Parse(fileName);

				// For a part that is already loaded, the stored chart is kept and the new parse is
				// discarded, but the part still becomes current.
				if (!IsPageLoaded(parsedChart.PartNo))
				{
					if (_charts.ContainsKey(parsedChart.PartNo))
					{
						_charts[parsedChart.PartNo] = parsedChart;
					}
					else
					{
						// Only a new part is reset, initialized from the file and given the
						// default patches to measure. A part that has an entry but is not loaded
						// is replaced by the plainly parsed chart.
						parsedChart.ResetProperties();
						parsedChart.Init(fileName);
						parsedChart.Reset();
						parsedChart.SetPatchesToMeasure(null);
						_charts.Add(parsedChart.PartNo, parsedChart);
					}

					_loadedCharts[parsedChart.PartNo] = true;
				}
				SetCurrentPage(parsedChart.PartNo);
				return true;
			}
		}

		public void SetPatchesToMeasure(CMYK[] patches)
		{
			lock (_chartLock)
			{
				foreach(Chart chart in _charts.Values)
				{
					chart.SetPatchesToMeasure(patches);
				}
			}
		}

		public bool IsPageLoaded(int pageNo)
		{
			// Unknown page numbers are recorded as not loaded, so this read also adds an entry.
			if (!_loadedCharts.ContainsKey(pageNo))
				_loadedCharts.Add(pageNo, false); //shouldn't happen
			return _loadedCharts[pageNo];
		}

		public bool HasPart(string filePath)
		{
			QUARORIOTemplateReaderBase reader = new QUARORIOTemplateReaderBase();
			if (!reader.Parse(filePath))
				return false;

			int partsLeft = reader.MultipleParts;
			string nextPart = reader.NextPart;
			while (File.Exists(nextPart))
			{
				if (this.Current.NextPart == reader.NextPart)
				{
					return true;
				}
				reader.ResetProperties();
				if (!reader.Parse(nextPart))
				{
					return false;
				}
				nextPart = reader.NextPart;

				// The count is tested before it is decremented. With MultipleParts 2 the test
				// passes at 2, 1 and 0 and returns false on the fourth pass, at -1.
				if (partsLeft-- < 0)
					return false;
			}
			return false;
		}

		public void SetCurrentPage(int pageNo)
		{
			_currentPageNo = pageNo;
		}
	}
}
