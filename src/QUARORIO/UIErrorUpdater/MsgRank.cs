/*
 * Message ranks, implicitly numbered from Info at 0 to FATAL at 28; names differing only in case,
 * such as High, HIGH and high, are separate values.
 */
namespace QUARORIO.UIErrorUpdater
{
	public enum MsgRank
	{
		Info,
		Warning,
		Error,
		Message,
		Red,
		Rank1,
		medium,
		low,
		High,
		Rank2,
		Ok,
		MajorWarning,
		MinorWarning,
		YellowWarning,
		RedError,
		VHIGH,
		HIGH,
		HighError,
		LowError,
		Snaps,
		failure,
		ready,
		None,
		Block,
		Critical,
		cLevelProofConditionsDifferent,
		high,
		Show,
		FATAL
	}
}
