using System;
using System.Collections.Generic;
using System.Drawing;

using QUARORIO.BasicTypes.States;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;
using QUARORIO.CP.SpotColors;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.ColorDefinition;
using QUARORIO.Types;
using QUARORIO.CPTypes.RippedImage;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.Interfaces;
using static QUARORIO.CPTypes.Image.ChannelOrder;

namespace QUARORIO.Caching.Interfaces
{
    /// <summary>
    /// Image element in the job tree, validated under the Image base. As a composite it can hold
    /// child elements.
    /// </summary>
    [ValidationBase(Base = UpdateBase.Image)]
    public interface IImage : IJobElement, IChilds, ICloneable, IMeasureInternal, IComposite
    {
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        string Name { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool AutoDel { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool AutoPlacement { get; set; }

        /// <summary>
        /// SourceImageDescription, Password and PageNumber carry no use case tag, so no update use
        /// case is marked for them.
        /// </summary>
        ISourceImageDescription SourceImageDescription { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        IRippedImage RippedImg { get; set; }

        string Password { get; set; }

        string PageNumber { get; set; }

        /// <summary>
        /// When set to true the CT application does not call
        /// AcxIParameters::PerformColorOpen as part of the
        /// "MarkPrepared" processing.  This adds a little speed to
        /// the processing but more importantly gives us more flexibility
        /// in our code processing.
        /// 
        /// With normal PKG or TIFF there is nothing to do in the ColorOpen
        /// method of the DSConversion plugin (except for log messages) since
        /// we have already decided upon the color.
        /// </summary>
        bool SkipOpenColorCall { get; set; }

        /// <summary>
        /// The CT and LW preprocess and conversion members all belong to ColorProcessStandard, so
        /// editing either side validates under the same use case.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IColorPreprocess ColorPreprocess { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        PDFProcessing ProcessPDF { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ConversionType ConversionTypeForCt { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ConversionType ConversionTypeForLw { get; set; }
        
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IColorPreprocess ColorPreprocessForLW { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool UseCTColorPreprocessForLW { get; set; }

        /// <summary>
        /// Tagged with two use cases, so a change here is marked for both ColorProcessStandard and
        /// PaperTint.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        [ValidationUseCase(UseCase = UpdateUseCase.PaperTint)]
        IColorProcessStandard ColorProcess { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        ISharpening SharpeningParameters { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.State)]
        ImageState State { get; set; }

        /// <summary>
        /// For a naive plan of an transformation from source's to destination's channels sets.
        /// </summary>
        IDictionary<int, List<int>> DestCh2SrcChMap { get; set; }
 
        /// <summary>
        /// For an execution of some transformation from source's to destination's channels sets.
        /// </summary>
        IDictionary<int, Dictionary<int, List<int>>> SrcCh2DestChMap { get; set; }

        /// <summary>
        /// Get-only here, whereas ICutImage exposes RipProperties with a setter.
        /// </summary>
        IRipProperties RipProperties { get; }

        /// <summary>
        /// The only tagged method on the image. An offset change validates under CTFileOffset.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.CTFileOffset)]
        void SetCTImageOffset(double offsetX, double offsetY);

        /// <summary>
        /// Unlike IJob.SpotSetItems, this member has no SpotColorDB tag.
        /// </summary>
        IEnumerable<ISpotSetItem> SpotSetItems { get; set; }

        ICleanupBackupParams ImageFileCleanupBackupParams { get; set; }

        /// <summary>
        /// Tagged ColorProcessStandard, so writing the message is marked as a color process
        /// standard update.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        string LastOpenColorMessage {get;set; }

        /// <summary>
        /// ColorProcessing: Used to show which method was taken to generate the channel order. No need for logic usage.
        /// </summary>
        Method LastChannelOrderCreationMethod { get; set; }

        /// <summary>
        /// ColorProcessing: Used for logic usage. Subscribes on source and copies its value.<br/>
        /// Only valid if DoNotRetrieveChannelOrder feature is enabled.
        /// </summary>
        Method LastChannelOrderCreationMethodSrc { get; }

        /// <summary>
        /// ColorProcessing: If the Src method was changed the guide has to run once again.
        /// </summary>
        bool LastChannelOrderCreationMethodIsChanged { get; }

        IBackgroundChannels BackgroundChannels { get; set; }

        /// <summary>
        /// Only valid for prints that are managed via the legacy COM API. Used in the <see cref="IColorProcessCalibration.TargetColorValues"/> section of UCMDPC script to 
        /// load spot channels from palette
        /// </summary>
        Guid PatternId { get; set; }
        
    }
}
