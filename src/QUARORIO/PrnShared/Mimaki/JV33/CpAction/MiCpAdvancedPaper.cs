/*
 * Extends the common advanced paper action with seven JV33 integers: absorption fan, media feed
 * speed, standby and off times, and the pre, print and post heaters. Each value is serialised
 * under its own node inside an AdvancedPaper node. The copy constructor runs the base copy, then
 * takes the JV33 values only when the source implements IMiJvCpAdvancedPaperProperties.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Mimaki.JV33.Api;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Mimaki.JV33.CpAction
{
	/// <summary>
	/// JV33 paper settings: absorption fan, media feed speed, heater temperatures and heater times.
	/// </summary>
	[Serializable]
	[QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
	public class MiCpAdvancedPaper : CpAdvancedPaper, IMiJvCpAdvancedPaperProperties
	{
		private int _absorptionFan;
		private int _mediaFeedSpeed;
		private int _standbyTime;
		private int _offTime;
		private int _preHeater;
		private int _printHeater;
		private int _postHeater;

		/// <summary>
		/// All seven JV33 values start at zero.
		/// </summary>
		public MiCpAdvancedPaper()
		{ }

		/// <summary>
		/// CopyFrom runs after the base constructor. A source without the JV33 interface leaves the
		/// seven values at zero.
		/// </summary>
		public MiCpAdvancedPaper(IAdvancedPaperWithParent paper)
			: base(paper)
		{
			CopyFrom(paper);
		}

		#region IMiJvCpAdvancedPaperProperties Members

		[QUARORIOXmlSerializeProperty(NodeName = "AbsorptionFan")]
		public int AbsorptionFan
		{
			get { return _absorptionFan; }
			set { _absorptionFan = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "MediaFeedSpeed")]
		public int MediaFeedSpeed
		{
			get { return _mediaFeedSpeed; }
			set { _mediaFeedSpeed = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "StandbyTime")]
		public int StandbyTime
		{
			get { return _standbyTime; }
			set { _standbyTime = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "OffTime")]
		public int OffTime
		{
			get { return _offTime; }
			set { _offTime = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "PreHeater")]
		public int PreHeater
		{
			get { return _preHeater; }
			set { _preHeater = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "PrintHeater")]
		public int PrintHeater
		{
			get { return _printHeater; }
			set { _printHeater = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "PostHeater")]
		public int PostHeater
		{
			get { return _postHeater; }
			set { _postHeater = value; }
		}

		#endregion

		/// <summary>
		/// Takes the JV33 values too when the source has them.
		/// </summary>
		protected override void CopyFrom(IAdvancedPaperWithParent paper)
		{
			// The shared settings are copied first, whatever type the source is.
			base.CopyFrom(paper);
			IMiJvCpAdvancedPaperProperties p = paper as IMiJvCpAdvancedPaperProperties;
			// When the cast fails, the JV33 values stay as they were rather than being cleared.
			if (p != null)
			{
				AbsorptionFan = p.AbsorptionFan;
				MediaFeedSpeed = p.MediaFeedSpeed;
				StandbyTime = p.StandbyTime;
				OffTime = p.OffTime;
				PreHeater = p.PreHeater;
				PrintHeater = p.PrintHeater;
				PostHeater = p.PostHeater;
			}
		}
	}
}
