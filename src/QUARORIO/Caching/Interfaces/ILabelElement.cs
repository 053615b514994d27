/*
 * Declares a single entry of a label: whether it is enabled and visible, plus its name, group,
 * text or image path, content and show type, priority, value range and format. Every member is
 * tagged with the Common validation use case.
 */
using System;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.Label;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    public interface ILabelElement
    {
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool Enabled { get; set; }        
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool Visible { get; set; }     
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Name { get; set; }
        /// <summary>
        /// Type and IsDynamic can only be read, so a caller cannot change them after the element
        /// has been created.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        LabelType Type { get; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string GroupName { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Text { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string ImagePathName { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool IsDynamic { get; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        LabelContentType ContentType { get;  set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        LabelShowType ShowType { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int Priority { get; set; }
        /// <summary>
        /// MinValue and MaxValue are separate settable ints, and the interface does not enforce
        /// that one is at most the other.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int MinValue { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        int MaxValue { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Format { get; set; }
    }
}
