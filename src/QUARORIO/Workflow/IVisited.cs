using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CacheStructure;
using QUARORIO.Interfaces;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.CacheStructure.Utilities;
using QUARORIO.Nesting;

namespace QUARORIO.Workflow
{
	#region interfaces
	/// <summary>
	/// All workflow tasks have to implemet this interface for performing their operations on jobs.
	/// </summary>
	[global::System.Runtime.InteropServices.ComVisible(false)]
	internal interface IVisited
	{
		/// <summary>
		/// Implementers take the visitor and report the result of its operation on the job.
		/// </summary>
		IQuarorioResult Accept(IVisitor visitor);
	}
	#endregion
} // namespace QUARORIO.Workflow
