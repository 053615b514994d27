using System;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Roland.Api;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Roland.CpAction
{
	/// <summary>
	/// Common advanced paper class for all Roland Hi,Lec Hi and Roland VS series printers.
	/// It's the printer driver's responsibility to handle only those settings which they support.
	/// They will ignore the rest. 
	/// </summary>
	public class RlCpAdvancedPaper : CpAdvancedPaper, IRlCpAdvancedPaperProperties
	{
		/// <summary>
		/// PaperFeedAdjustment only reaches the paper when PaperFeedAdjustmentActive is set.
		/// Otherwise MeetPrinter sends the "-999" marker instead.
		/// </summary>
		private double _paperFeedAdjustment;
		private int _paperFeedSpeed;
		/// <summary>
		/// Vacuum only reaches the paper when VacuumActive is set. Otherwise MeetPrinter sends an
		/// empty string.
		/// </summary>
		private int _vacuum;

		private RolandHeadHeight _printHeadHeight = RolandHeadHeight.Low;
		private bool _paperFeedAdjustmentActive;
		private bool _vacuumActive;

		public RlCpAdvancedPaper()
		{ }

		public RlCpAdvancedPaper(IAdvancedPaperWithParent paper)
			: base(paper)
		{
			// some hardware even if it only has a single head not reporting the correct value, 
			// so it has to be set to a default value.
			_printHeadHeight = RolandHeadHeight.Low;
			// The properties are copied here and not only in the base constructor, so a source
			// that also implements IRlCpAdvancedPaperProperties overwrites the default head height
			// set above.
			CopyFrom(paper as IRlCpAdvancedPaperProperties);
		}

		public RlCpAdvancedPaper(IRlCpAdvancedPaperProperties paper)
			: base((IAdvancedPaperWithParent)paper)
		{ 
			// The cast in the base call throws InvalidCastException when the source does not also
			// implement IAdvancedPaperWithParent.
			CopyFrom(paper);
		}

		#region IRlCpAdvancedPaperProperties Members

		/// <summary>
		/// This the value of paper correction, the printer driver will use if it has in effect.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustment")]
		public double PaperFeedAdjustment
		{
			get { return this._paperFeedAdjustment; }
			set { this._paperFeedAdjustment = value; }
		}

		/// <summary>
		/// HighSpeed - 0; Normal - 1;
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "PaperFeedSpeed")]
		public int PaperFeedSpeed
		{
			get { return this._paperFeedSpeed; }
			set { this._paperFeedSpeed = value; }
		}

		/// <summary>
		/// Used for vacuum fans of printers like Hi-Fi Jet LEC. 
		/// Units in Pa (Pascal) Range./DI 550 (?) to -200 (?)
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "Vacuum")]
		public int Vacuum
		{
			get { return this._vacuum; }
			set { this._vacuum = value; }
		}

		/// <summary>
		/// Not used by LEC printers
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "PrintHeadHeight")]
		public RolandHeadHeight PrintHeadHeight
		{
			get { return this._printHeadHeight; }
			set { this._printHeadHeight = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "PaperFeedAdjustmentActive")]
		public bool PaperFeedAdjustmentActive
		{
			get { return _paperFeedAdjustmentActive; }
			set { _paperFeedAdjustmentActive = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "VacuumActive")]
		public bool VacuumActive
		{
			get { return _vacuumActive; }
			set { _vacuumActive = value; }
		}

		#endregion

		/// <summary>
		/// Copies the base paper values first and then the Roland fields. A null source, or one
		/// that lacks the Roland interface, leaves the Roland fields as they were.
		/// </summary>
		protected void CopyFrom(IRlCpAdvancedPaperProperties paper)
		{
			base.CopyFrom(paper);
			//if the exact interface is wanted instead of just the base (IAdvancedPaper is the base)
			//the it is trying to convert into this interface too. 
			IRlCpAdvancedPaperProperties p = paper as IRlCpAdvancedPaperProperties; // we need only the interface not the derived class

			// The cast can only fail on null, because the parameter already has this interface
			// type.
			if (p != null)
			{
				//only if we have RL paper we need to do this
				this.PaperFeedAdjustment = p.PaperFeedAdjustment;
				this.PaperFeedSpeed = p.PaperFeedSpeed;
				this.Vacuum = p.Vacuum;
				this.PrintHeadHeight = p.PrintHeadHeight;
				this.PaperFeedAdjustmentActive = p.PaperFeedAdjustmentActive;
				this.VacuumActive = p.VacuumActive;
			}
		}
	}
}
