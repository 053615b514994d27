namespace QUARORIO.CPTypes.Workflow
{
	/// <summary> Called from a worflow standard if something changes directly on a standard.
	/// The handler should distinguish the different sender
	/// </summary>
	/// <param name="sender">the action notifier or you can say the source standard from where the data come</param>
	/// <param name="index">index for profilenames, paper, etc.</param>
	public delegate void StandardItemChangedDelegate(object sender, int index);
}
