/*
 * Holds a paper type and its parent paper as two Guids, both Guid.Empty until set, and serializes
 * them under the AdvancedPaper node. The copy constructor and Clone copy only these two values,
 * through CopyFrom. UpdateFrom separately keeps the AdvancedPaper object taken from a print job,
 * and neither cloning nor CopyFrom carries that object over.
 */
#pragma warning disable 0108

using System;
using QUARORIO.CPTypes.Printer;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Tools.XML;

namespace QUARORIO.PrnShared.Common.CpAction
{
	[Serializable]
	[QUARORIOXmlSerializable(NodeName = "AdvancedPaper")]
	public class CpAdvancedPaper : IcpAdvancedPaper, IAdvancedPaperContainer, IAdvancedPaperLegacy, IAdvancedPaperWithParent, Icp05JobXmlUser
	{
		/// <summary>
		/// Set only by UpdateFrom and not exposed as a serialized property; CopyFrom here does not
		/// copy it.
		/// </summary>
		protected IcpAdvancedPaper _advancedPaper;
		private Guid _paperType = Guid.Empty;
		private Guid _parentPaper = Guid.Empty;
					
		public CpAdvancedPaper()
		{
		}

		public CpAdvancedPaper(IAdvancedPaperWithParent advancedPaper)
		{
			CopyFrom(advancedPaper);
		}

		[QUARORIOXmlSerializeProperty(NodeName = "PaperType")]
		public Guid PaperType
		{
			get { return _paperType; }
			set { _paperType = value; }
		}

		[QUARORIOXmlSerializeProperty(NodeName = "ParentPaper")]
		public Guid ParentPaper
		{
			get { return _parentPaper; }
			set { _parentPaper = value; }
		}

		public object Clone()
		{
			// The cast selects the IAdvancedPaperWithParent constructor, so the copy is a plain
			// CpAdvancedPaper even when this instance is a derived type.
			return new CpAdvancedPaper((IAdvancedPaperWithParent)this);
		}		

		public virtual void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
		{
			// Stores the job's AdvancedPaper object itself and leaves PaperType and ParentPaper
			// unchanged.
			_advancedPaper = cp05SpreadSettings.AdvancedPaper;
		}

		/// <summary>
		/// The constructor calls this virtual method, so an override runs before the derived
		/// class's own constructor body.
		/// </summary>
		protected virtual void CopyFrom(IAdvancedPaperWithParent advancedPaper)
		{
			// A null source leaves both Guids at Guid.Empty when called from the constructor.
			if (advancedPaper == null)
			{
				return;
			}

			PaperType	= advancedPaper.PaperType;
			ParentPaper = advancedPaper.ParentPaper;
		}
	}
}
