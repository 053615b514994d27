/*
 * Pairs the label view with its controller. The view is given its controller and a length unit and
 * shows a model, and the controller takes model updates from the view or from elsewhere.
 */
using QUARORIO.BasicTypes.Types;

using QUARORIO.CP.Labels.Model;

namespace QUARORIO.CPTypes.Label.Mvc.Controllers
{
    public interface IQuarorioLabelView
    {
        void Init(IQuarorioLabelViewController quarorioLabelController, LengthUnit unit);
        void UpdateViewFromModel(QuarorioLabelsModel model);
    }

    public interface IQuarorioLabelViewController
    {
        void UpdateModelFromView(QuarorioLabelsModel model);
        void UpdateModelFromOutside(QuarorioLabelsModel model);
    }
}
