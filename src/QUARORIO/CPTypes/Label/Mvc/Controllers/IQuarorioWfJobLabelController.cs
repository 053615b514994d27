using QUARORIO.CPTypes.System;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Db;

namespace QUARORIO.CPTypes.Label.Mvc.Controllers
{
    public interface IQuarorioWfJobLabelController
    {
        /// <summary>
        /// Same collaborators as IQuarorioLabelController.Init, but without a root node, selection
        /// provider or bundler.
        /// </summary>
        void Init(IDbLabelTemplate labelTemplates, ICPSystemDefaults systemDefaults , IJobManager jobManager ,IUnitPool units,IQuarorioLabelView view);

        void UpdateView(ILabel label);
    }
}
