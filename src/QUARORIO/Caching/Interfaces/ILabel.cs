/*
 * Declares a job label as a job element that holds style, size, position, colors, font and a set
 * of label elements, with methods to enable, fill and refresh those elements. Members are tagged
 * with a validation use case, either Layout or Common. Members that change content or size also
 * carry a BundlerLatencyPeriod, set to 200 for most and 600 for the comment, logo and owner
 * updates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.QUARORIOFont;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// The ValidationBase attribute marks this interface as the Label base for validation.
    /// </summary>
    [ValidationBase(Base = UpdateBase.Label)]
    public interface ILabel : IJobElement
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        LabelStyle Style { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        LabelSizeRoot NonChangableSizeElems { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        LabelStripPosition  Position { get; set; }
         
        /// <summary>
        /// These four members read the label's elements in different ways. Only LabelList is a
        /// ReadOnlyCollection; the others are plain enumerables.
        /// </summary>
        IEnumerable<ILabelElement> LabelElement { get; }
        IEnumerable<ILabelElement> EnabledLabelElements { get; }
        bool HasEnabledLabelElements { get; }
        ReadOnlyCollection<ILabelElement> LabelList { get; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        List<ColorVal> Color { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        QUARORIOFont Font { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double LabelMinSize { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double LabelSetHeight { get; set; }
         
        /// <summary>
        /// Takes the dynamic content as an XML string.
        /// </summary>
        void RefreshDynamicLabels(string dynXML);
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        void SetFormat(LabelSizeRoot labelSizeRoot, LabelStyle style);

        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        void ActivateLabels(List<LabelContentType> contentTypeList);

        /// <summary>
        /// Unlike UpdateComment, this also sets the customer logo path and returns a bool.
        /// </summary>
        [BundlerLatencyPeriod(600)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool UpdateCommentAndCustomerLogo(string comment, string customerLogoPath);
        [BundlerLatencyPeriod(600)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        void UpdateComment(string comment);

        [BundlerLatencyPeriod(600)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        void UpdateOwnerName(string ownerName); 

        /// <summary>
        /// Acts on the elements of a single content type: it sets whether they are enabled and
        /// gives them a value. It returns a bool, unlike ActivateLabels and DisableAll.
        /// </summary>
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool UpdateLabelList(LabelContentType contentType, bool enable, string value);
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        void DisableAll(); 

        /// <summary>
        /// Of the logo size members, only CustomerLogoWidth carries the validation and bundler
        /// attributes.
        /// </summary>
        Guid LabelTemplateId { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Layout)]
        double CustomerLogoWidth { get; set; }
        double CustomerLogoHeight { get; set; }
        string LabelDesignerFilePath { get; set; }
        string Localization { get; set; }
        LengthUnit CustomerLogoUnit { get; set; }
        LabelDesignVersion DesignVersion { get; set; }
    }
}
