using QUARORIO.CPTypes.Label.Mvc.Controllers;
using CPTools.Controller.Labels.Controllers;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Types;

namespace CPTools.Controller
{
	/// <summary>
	/// Returns a custom label controller to be added at the end of a regular QuarorioLabel
	/// </summary>
	public class LabelControllerFactory
	{
		/// <summary>
		/// Each call returns a new controller instance, so callers never share state between
		/// labels.
		/// </summary>
		public static IQuarorioLabelController<IJobElement> GetImageLabelController()
		{
			return new QuarorioImageLabelController();
		}

		public static IQuarorioLabelController<IJobElement> GetJobLabelController()
		{
			return new QuarorioJobLabelController();
		}

		public static IQuarorioLabelController<IWorkflowElement> GetWfImageLabelController()
		{
			return new QuarorioWfImageLabelController();
		}

		public static IQuarorioWfJobLabelController GetWfJobLabelController()
		{
			return new QuarorioWfJobLabelController();
		}
	}
}
