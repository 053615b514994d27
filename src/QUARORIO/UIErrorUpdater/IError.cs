/*
 * Read-only error entry with ID, group, rank, text, priority, help ID and its ItemType item.
 */
using System;

using QUARORIO.CP.Validation;
using QUARORIO.UIErrorUpdater;

namespace QUARORIO.UIErrorUpdater
{
	public interface IError<ItemType>
	{
		Guid ID { get; }

		UpdateGroup GroupID { get; }

		MsgRank Rank { get; }

		string Description { get; }

		int Priority { get; }

		Guid HelpID { get; }

		ItemType Item { get; }
	}
}
