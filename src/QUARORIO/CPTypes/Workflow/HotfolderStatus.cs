namespace QUARORIO.CPTypes.Workflow
{
	/// <summary> Overall state of a hotfolder workflow, stored by name in the workflow XML (State).
	/// </summary>
	public enum HotfolderStatus
	{
		Ready,
		Hold,
		Error
	}
}
