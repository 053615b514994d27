/*
 * Controls the channels part of a dialog: Init binds it to a job-element dialog controller and a
 * parent control and returns a result, UpdateView refreshes it, and GroupIDList holds its update
 * groups.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using QUARORIO.CP.Boundaries;
using QUARORIO.CP.Printer;
using QUARORIO.CP.Standard;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Channels.Interfaces
{
    internal interface IChannelsController
    {
        IQuarorioResult Init(IDialogController<IJobElement> dialogController, Control parentControl);
        void UpdateView();
        List<UpdateGroup> GroupIDList { get; set; }
    }
}
