/*
 * Contract for an element that holds a list of child job elements. Callers can add or remove
 * children one at a time, in lists, or all at once, and each change method returns a bool result.
 */
using System.Collections.Generic;

using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    public interface IComposite
    {
        IList<IJobElement> ChildsList { get; }

        [ThreadSafe]
        [ValidationUseCase(UseCase = UpdateUseCase.AddJobElement)]
        bool AddChild(IJobElement child);

        [ThreadSafe]
        bool AddChilds(IList<IJobElement> childs);

        [ThreadSafe]
        [ValidationUseCase(UseCase = UpdateUseCase.RemoveJobElement)]
        bool RemoveChild(IJobElement child);

        /// <summary>
        /// Removing a list is tagged RemoveJobStripOrLabelElement, while single removal and
        /// RemoveAll use RemoveJobElement. Adding a list carries no validation use case.
        /// </summary>
        [ThreadSafe]
        [ValidationUseCase(UseCase = UpdateUseCase.RemoveJobStripOrLabelElement)]
        bool RemoveChilds(IList<IJobElement> childs);

        [ThreadSafe]
        [ValidationUseCase(UseCase = UpdateUseCase.RemoveJobElement)]
        bool RemoveAll();
    }
}
