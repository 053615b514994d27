/*
 * Describes a side job tied to a main job by MainJobID: its purpose, print order, message, status,
 * progress and a list of option strings. It extends IJobElement, IChilds and IComposite, is marked
 * with the SideJob validation base, and every member uses the Common validation use case.
 */
using QUARORIO.BasicTypes.States;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.Validation;
using QUARORIO.CPTypes;
using System;
using System.Collections.Generic;

namespace QUARORIO.Caching.Interfaces
{
    [ValidationBase(Base = UpdateBase.SideJob)]
    public interface ISideJob : IJobElement, IChilds, IComposite
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid MainJobID { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        PrintJobPurpose Purpose { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int PrintOrder { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Message { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        SideJobStatus State { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int Progress { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        IList<string> OptionCollection { get; set; }
    }
}
