/*
 * Holds a measurement job's charts, read from repeated Chart elements, and adapts them to a print
 * job spread through UpdateFrom. UpdateFrom first converts chart offsets, then sorts the charts,
 * logs them, and finally picks a preferred software filter from the spread's strips if none was
 * set. CpMeasureSpot is a plain serializable record of an index and an X/Y offset.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.CPTypes.Types;
using QUARORIO.Common;
using QUARORIO.BasicTypes.Types;
using QUARORIO.PrnShared.Uitls;
using BT = QUARORIO.BasicTypes.Types;

namespace QUARORIO.PrnShared.Common.CpAction {
	#region CpMeasureJob

	[XmlRootAttribute(ElementName = "MeasureJob"), SerializableAttribute()]
	public class CpMeasureJob : CpActionBase, IcpMeasureJob {

		/// <summary>
		/// NotDefined acts as the unset marker; UpdateFrom fills this only while it still holds
		/// that value.
		/// </summary>
		private StandardProofControlFilter _preferedSWFilter = StandardProofControlFilter.NotDefined;
		private Guid _measureJobID = Guid.Empty;

		public CpMeasureJob()
		{
		}

		/// <summary>
		/// XmlIgnore keeps this out of the XML, so it is only ever set from code.
		/// </summary>
		[XmlIgnore]
		public StandardProofControlFilter PreferedSWFilter
		{
			get { return _preferedSWFilter; }
			set { _preferedSWFilter = value; }
		}

		[XmlIgnore]
		public Guid MeasureJobID
		{
			get { return _measureJobID; }
			set { _measureJobID = value; }
		}

		#region IcpMeasureJob Members

		[XmlIgnore]
		public IcpMeasureChart[] Charts
		{
			// Returns the same array reference as MeasureCharts, so sorting or offset changes are
			// seen through both.
			get { return MeasureCharts; }
		}

		/// <summary>
		/// Stays null when the XML has no Chart elements; every member here checks for that before
		/// use.
		/// </summary>
		[XmlElement(ElementName = "Chart")]
		public CpMeasureChart[] MeasureCharts;

		[XmlIgnore]
		public IEnumerable<IcpMeasureChart> ValidCharts
		{
			get 
			{
				// Lazily evaluated, so Charts is read only when enumeration starts.
				if (Charts == null)
					yield break;
				foreach (IcpMeasureChart c in Charts)
				{
					if (c.Valid)
						yield return c;
				}
			}
		}

		[XmlIgnore]
		public bool NeedsLabel
		{
			// False when there are no charts; otherwise true as soon as one chart needs
			// verification.
			get { return MeasureCharts != null && Array.Exists<CpMeasureChart>(MeasureCharts, x => x.NeedsVerification); }
		}

		public void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
		{
			// Offsets in inches are turned into millimetres, e.g. 2 in becomes 50.8; calling this
			// twice would scale them again.
			if (cp05SpreadSettings.PageSizeUnit == BT.LengthUnit.inch && MeasureCharts != null) 
			{
				IcpMeasureChart[] _charts = this.MeasureCharts;

				// The casts hold because the array is really a CpMeasureChart array.
				Array.ForEach(_charts, (IcpMeasureChart ch) =>
				{
					(ch as CpMeasureChart).OffsetX = (ch as CpMeasureChart).OffsetX * 25.4;
					(ch as CpMeasureChart).OffsetY = (ch as CpMeasureChart).OffsetY * 25.4;
				});
			}

			SortCharts ();
			LogCharts();

			// A filter already set is kept; otherwise the first non-None filter from image strips
			// wins, and job strips are read only if none is found.
			if (PreferedSWFilter == StandardProofControlFilter.NotDefined) 
			{
				foreach (var img in cp05SpreadSettings.Images)
				{
					if (img != null && img.Strips != null)
					{
						foreach (IcpStrip strip in img.Strips)
						{
							// The extra NotDefined test on PreferedSWFilter keeps the first filter
							// found, so later strips cannot replace it.
							if (strip.MeasureParameter != null && strip.MeasureParameter.PreferedSoftwareFilter != StandardProofControlFilter.NotDefined && PreferedSWFilter == StandardProofControlFilter.NotDefined)
								PreferedSWFilter = strip.MeasureParameter.PreferedSoftwareFilter;
						}
					}
				}

				// Job strips are consulted only when no image strip supplied a filter.
				if (PreferedSWFilter == StandardProofControlFilter.NotDefined && cp05SpreadSettings.JobStrips != null)
				{
					foreach (IcpJobStrip jbStrip in cp05SpreadSettings.JobStrips)
					{
						if (jbStrip != null && jbStrip.Strips != null)
						{
							foreach (IcpStrip strip in jbStrip.Strips)
							{
								if (strip.MeasureParameter != null && strip.MeasureParameter.PreferedSoftwareFilter != StandardProofControlFilter.NotDefined && PreferedSWFilter == StandardProofControlFilter.NotDefined)
									PreferedSWFilter = strip.MeasureParameter.PreferedSoftwareFilter;
							}
						}
					}
				}

			}
		}

		private void SortCharts()
		{
			// Sorts by descending OffsetY, so the chart with the largest Y offset comes first.
			if (MeasureCharts == null)
				return;
			Array.Sort<CpMeasureChart>(MeasureCharts, (CpMeasureChart x, CpMeasureChart y) => 
			{
				// For OffsetY values 10 and 30 this returns 1, placing 30 before 10; Array.Sort is
				// unstable, so charts with equal OffsetY may change order.
				return x.OffsetY < y.OffsetY ? 1 : x.OffsetY > y.OffsetY ? -1 : 0;
			});
		}
		#endregion

		private void LogCharts()
		{
			if (MeasureCharts == null)
				return;
			foreach (var chart in MeasureCharts)
			{
				// Spot charts log their spot count; all other charts log their patch array length
				// and PatchCount.
				if (chart.IsSpotMeasurement)
				{
					Logger.LogDetail("[Chart] Spot = {0} Image = {1}", chart.Spots.Length, chart.ImageName);
				}
				else
				{
					Logger.LogDetail("[Chart] Patches = {0} Count = {1} Image = {2}", chart.Patches.Length, chart.PatchCount, chart.ImageName);
				}
			}
		}
	}
	#endregion

	#region CpMeasureSpot
	[XmlRootAttribute(ElementName = "MeasureSpot"), SerializableAttribute()]
	public class CpMeasureSpot : IcpMeasureSpot {
		private int _index;
		private double _offsetX;
		private double _offsetY;
		public CpMeasureSpot() { }
		/// <summary>
		/// Each property maps to a child element of the same name.
		/// </summary>
		[XmlElement(ElementName = "Index")]
		public int Index
		{
			set { _index = value; }
			get { return _index; }
		}

		[XmlElement(ElementName = "OffsetX")]
		public double OffsetX
		{
			set { _offsetX = value; }
			get { return _offsetX; }
		}

		[XmlElement(ElementName = "OffsetY")]
		public double OffsetY
		{
			set { _offsetY = value; }
			get { return _offsetY; }
		}
	}
    #endregion

}
