/*
 * Cut image job element, validated under the CutImage base. It links to a related frame by ID and
 * carries RIP properties, a page number, layout transformations for the tree path, and cut path
 * constraint and description strings.
 */
using System;
using System.Collections.Generic;

using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CPTypes.ColorDefinition;

namespace QUARORIO.Caching.Interfaces
{

    [ValidationBase(Base = UpdateBase.CutImage)]
    public interface ICutImage : IJobElement, IChilds, ICloneable
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid RelatedFrameID { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.RIP)]
        IRipProperties RipProperties { get; set; }

        /// <summary>
        /// PageNumber is a string here, while IFileInfo declares an int PageNumber.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string PageNumber { get; set; }

        /// <summary>
        /// Used for tweaking in CutPath Editor Mode.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        IList<ILayout> TreePathTransformations { get; set; }

        /// <summary>
        /// Both cut path strings share the CutPath use case, separate from the Layout tag on the
        /// transformations.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.CutPath)]
        string CutConstraints { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.CutPath)]
        string CutPathDescription { get; set; }
    }
}
