/*
 * Defines a major-warning entry, filed under the OutputIntents update group with priority 1. Its
 * description is a fixed, non-localized text rather than a resource string.
 */
using QUARORIO.Caching.Interfaces;
using QUARORIO.UIErrorUpdater;
using System;

namespace QUARORIO.CP.Validation
{
	/// <summary>
	/// Generates errors for invalid rip properties
	/// </summary>
	[Serializable]
	internal class RipPropertiesError<T> : ErrorBase<T> where T : IElement
	{
		public RipPropertiesError(T item)
			: base(item)
		{
			this._groupID = UpdateGroup.OutputIntents;
			this._msgRank = MsgRank.MajorWarning;
			this._description = "Rip Properties Error!";
			this._priority = 1;
			this._item = item;
		}
	}
}
