/*
 * Extends the common advanced paper control-panel action with ten HP values: tension, vacuum, cure
 * and dry temperatures and offsets, dry power and air flow. Each value is a plain field behind a
 * property that the QUARORIO XML serializer writes under its own node inside an AdvancedPaper
 * node. The copy constructor runs the base copy first, then takes the HP values only when the
 * source implements IHpCpAdvancedPaperProperties.
 */
using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.HP.Api;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.HP.CpActions
{
	/// <summary>
	/// HP Designjet L25500 paper settings: tension, vacuum and the cure and dry heater settings.
	/// </summary>
	[Serializable]
	[QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
	public class HpCpAdvancedPaper : CpAdvancedPaper, IHpCpAdvancedPaperProperties
	{
		private int _inputTension;
		private int _vacuum;
		private int _cureWarmUpOffsetTemp;
		private int _cureTemp;
		private int _cureCoolDownOffsetTemp;
		private int _dryWarmUpOffsetTemp;
		private int _dryTemp;
		private int _dryCoolDownOffsetTemp;
		/// <summary>
		/// DryPowerMin is the only value held as a double; the others are integers.
		/// </summary>
		private double _dryPowerMin;
		private int _heatAirFlow;

		/// <summary>
		/// Every HP value keeps its default of zero until it is set.
		/// </summary>
		public HpCpAdvancedPaper()
		{ }

		/// <summary>
		/// CopyFrom runs after the base constructor. A source without the HP interface leaves all
		/// ten HP values at zero.
		/// </summary>
		public HpCpAdvancedPaper(IAdvancedPaperWithParent paper)
			: base(paper)
		{
			CopyFrom(paper);
		}

		[QUARORIOXmlSerializeProperty(NodeName = "InputTension")]
		public int InputTension { get { return _inputTension; } set { _inputTension = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
		public int Vacuum { get { return _vacuum; } set { _vacuum = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "CureWarmUpOffsetTemp")]
		public int CureWarmUpOffsetTemp { get { return _cureWarmUpOffsetTemp; } set { _cureWarmUpOffsetTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "CureTemp")]
		public int CureTemp { get { return _cureTemp; } set { _cureTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "CureCoolDownOffsetTemp")]
		public int CureCoolDownOffsetTemp { get { return _cureCoolDownOffsetTemp; } set { _cureCoolDownOffsetTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "DryWarmUpOffsetTemp")]
		public int DryWarmUpOffsetTemp { get { return _dryWarmUpOffsetTemp; } set { _dryWarmUpOffsetTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "DryTemp")]
		public int DryTemp { get { return _dryTemp; } set { _dryTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "DryCoolDownOffsetTemp")]
		public int DryCoolDownOffsetTemp { get { return _dryCoolDownOffsetTemp; } set { _dryCoolDownOffsetTemp = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "DryPowerMin")]
		public double DryPowerMin { get { return _dryPowerMin; } set { _dryPowerMin = value; } }

		[QUARORIOXmlSerializeProperty(NodeName = "HeatAirFlow")]
		public int HeatAirFlow { get { return _heatAirFlow; } set { _heatAirFlow = value; } }

		/// <summary>
		/// Takes the HP values too when the source has them.
		/// </summary>
		protected override void CopyFrom(IAdvancedPaperWithParent paper)
		{
			// Runs first, so the shared settings are copied even when the HP cast below fails.
			base.CopyFrom(paper);
			IHpCpAdvancedPaperProperties p = paper as IHpCpAdvancedPaperProperties;
			// When the source lacks the HP interface, the HP values keep what they held before the
			// call rather than being reset.
			if (p != null)
			{
				InputTension = p.InputTension;
				Vacuum = p.Vacuum;
				CureWarmUpOffsetTemp = p.CureWarmUpOffsetTemp;
				CureTemp = p.CureTemp;
				CureCoolDownOffsetTemp = p.CureCoolDownOffsetTemp;
				DryWarmUpOffsetTemp = p.DryWarmUpOffsetTemp;
				DryTemp = p.DryTemp;
				DryCoolDownOffsetTemp = p.DryCoolDownOffsetTemp;
				DryPowerMin = p.DryPowerMin;
				HeatAirFlow = p.HeatAirFlow;
			}
		}
	}
}
