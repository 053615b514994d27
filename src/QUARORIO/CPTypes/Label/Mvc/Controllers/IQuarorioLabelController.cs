/*
 * Controller for a label editor working on a root node of type T. Init takes the label templates,
 * system defaults, the job manager, units, the view, a selection provider and a bundler.
 * UpdateView then updates the view.
 */
using QUARORIO.CP.Validation;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;
using QUARORIO.Db;
using System.Collections.Generic;

namespace QUARORIO.CPTypes.Label.Mvc.Controllers
{
    public interface IQuarorioLabelController<T>
    {
        List<UpdateGroup> GroupIDList { get; set; }

        void Init(IDbLabelTemplate labelTemplates, ICPSystemDefaults systemDefaults,
                  IJobManager jobManager, IUnitPool units, T rootNode, IQuarorioLabelView view,
                  ISelectionProvider<T> selectionProvider, IBundler<T> bundler, bool overrideLabelVersion);

        void UpdateView();
    }
}
