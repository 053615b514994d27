/*
 * Paper-settings type for this printer family that adds nothing beyond the adapter base except
 * overloads that forward to it and a Clone override; the parameterless overload uses Guid.Empty as
 * the paper type.
 */
using System;

using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.Printers.Adapter;

namespace QUARORIO.Printers.Canon
{
class CanonAdvancedPaper : AdapterAdvancedPaper
{
	#region c'tors
	public CanonAdvancedPaper() : base(Guid.Empty)
	{
	}

	public CanonAdvancedPaper(Guid paperType) : base(paperType)
	{
	}

	public CanonAdvancedPaper(Guid paperType,
	                          IcpAdvancedPaperUiFrontend orig) : base(paperType, orig)
	{
	}

	public CanonAdvancedPaper(Guid paperType,
	                          IcpAdvancedPaper orig) : base(paperType, orig)
	{
	}
	#endregion c'tors

	#region Generic Object
	public override Object Clone()
	{
		// The cast picks the base overload that takes IcpAdvancedPaperUiFrontend, so the clone
		// keeps this object's PaperType and gets this object as its source.
		CanonAdvancedPaper cap = new CanonAdvancedPaper(base.PaperType, (IcpAdvancedPaperUiFrontend)this);
		return cap;
	}
	#endregion Generic Object

}
}
