using System;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Printer;

using QUARORIO.PrnShared.HP.LFP.Capabilities;

namespace QUARORIO.PrnShared.HP.LFP.Capabilities
{
	/// <summary>
	/// Hp implementation of ICapPrinting
	/// </summary>
	public class HPPrinting : Printing
	{
		#region Constructor

		/// <summary>
		/// Initialize the printing capabilities of this printer model
		/// </summary>
		/// <param name="modelName">The name of the printer model</param>
		public HPPrinting(String modelName)
			: base(modelName, new Guid (Properties.ExternalFiles.PrnConfigHpZ9)) 
		{
		}

		#endregion

		protected override Type ManufacturerType { get { return typeof(HpManufacturer); } }

		/// <summary>
		/// The loop keeps overwriting its result, so this returns a clone of the last HpPrintMode
		/// listed for the paper, not the first; null when none is listed.
		/// </summary>
		public HpPrintMode GetDefaultSettings(ICapPaper paper)
		{
			HpPrintMode ret = null;
			Array.ForEach (GetPrintmodes(paper), (pm) =>
			                               {
				HpPrintMode m = pm as HpPrintMode;
				if (m != null)
				{
					ret = (HpPrintMode)m.Clone();
					// BiDir is copied again explicitly after the clone so the result keeps the
					// source's direction.
					ret.BiDir = m.BiDir;
				}
			});
			return ret;
		}
	}

}
