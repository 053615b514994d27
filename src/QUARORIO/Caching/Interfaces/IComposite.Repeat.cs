/*
 * Declares a composite job element that exposes its children and can add and remove them. The
 * proxy attributes mark each mutator as thread safe, and all but AddChilds are tagged with a
 * validation use case.
 */
using System.Collections.Generic;

using CpProxy = QUARORIO.CP.Proxy;
using CpInterfaces = QUARORIO.CP.Validation.Interfaces;

namespace QUARORIO.Caching.Interfaces
{
    internal interface IComposite
    {
        IList<IJobElement> ChildsList { get; }

        [CpProxy.ValidationUseCase(UseCase = CpProxy.UpdateUseCase.AddOneChild)]
        [CpProxy.ThreadSafeAttribute]
        bool AddChild(IJobElement child);

        /// <summary>
        /// AddChilds has no ValidationUseCase attribute, unlike the other mutators.
        /// </summary>
        [CpProxy.ThreadSafeAttribute]
        bool AddChilds(IList<IJobElement> childs);

        [CpProxy.ValidationUseCase(UseCase = CpProxy.UpdateUseCase.RemoveOneChild)]
        [CpProxy.ThreadSafeAttribute]
        bool RemoveChild(IJobElement child);

        [CpProxy.ValidationUseCase(UseCase = CpProxy.UpdateUseCase.RemoveMultipleChildren)]
        [CpProxy.ThreadSafeAttribute]
        bool RemoveChilds(IList<IJobElement> childs);
        
        [CpProxy.ValidationUseCase(UseCase = CpProxy.UpdateUseCase.RemoveOneChild)]
        [CpProxy.ThreadSafeAttribute]
        bool RemoveAll();
    }
}
