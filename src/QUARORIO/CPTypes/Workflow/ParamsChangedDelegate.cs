namespace QUARORIO.CPTypes.Workflow
{
	/// <summary> Raised by a group of workflow parameters when one of its values changes.
	/// </summary>
	/// <param name="sender">the parameter group that changed</param>
	public delegate void ParamsChangedDelegate(object sender);
}
