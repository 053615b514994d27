using QUARORIO.Cache.Interface;

namespace QUARORIO.Cache.Interface
{
	/// <summary>
	/// Event for creating a preview part from a source preview
	/// </summary>
	public delegate bool PreviewPartCreatedDelegate(object sender, PreviewPartCreatedEventArgs e);
}
