/*
 * Declares hot folder enumerations and interfaces for color management, file filters, default job
 * elements and job element tree filtering. Most properties are tagged with a ValidationUseCase of
 * Common, ColorProcessStandard or JobElement.
 */
using System;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Types
{
	/// <summary>
	/// No member has an explicit value, so numbering starts at Regular = 0, and reordering shifts
	/// every later value.
	/// </summary>
	public enum HotfolderType
	{
		Regular,

		SmartHotfolder,

		Automation,

		Imposition,
		JobTicket,
		JobTicketHotfolder,
		PDFHotfolder,
		FileHotfolder,
		Input,
		Update,
		Output,
		OneColor,
		Multicolor,
		Job_Files,
		ApplyColormanagement,
		Automated,
		DF,
		DF_Win,
		ImpositionProofer,
		ImpositionProoferImport,
		Postscript,
		SmartForm,
		StdAPI,
	}

	/// <summary>
	/// The values are pinned explicitly, so stored numbers stay stable even though Default (4) sits
	/// among the quality levels instead of at 0.
	/// </summary>
	public enum AntialiasingFilter
	{
		Box = 0,
		Triangle = 1,
		Text = 2,
		BetterQualityAntialising = 3,
		Default = 4,
		HighQualityAntialising = 5,
	}

	public enum FileFilterType
	{
		BeginsWith,
		Contains,
		EndsWith,
		ContainsFilePath,
		Ignore,
	}

	/// <summary>
	/// Its single member is 0, so default(FileNamePolicy) and any unassigned field of this type
	/// equal defaultValue.
	/// </summary>
	public enum FileNamePolicy
	{
		defaultValue = 0
	}

	public enum HotFolderState
	{
		/// <summary>
		/// Error is 0, so a HotFolderState field that is never assigned reads as Error.
		/// </summary>
		Error = 0,
		Hold = 1,
		Process = 2,
		Warning = 3,
		Active = 4,
		Migrated = 5,
		Deleted = 6,
		Closed = 7,
		Disabled = 8,
		Idle = 9,
		DEACTIVE = 10,
		InProgress = 11,
		Inactive = 12,
		Paused = 13,
		Waiting = 14,
		Watching = 15,
	}

	public enum ConversionType
	{
		/// <summary>
		/// NoPreprocessing is 0 and therefore the default, and the explicit values 0 to 18 keep
		/// stored numbers stable.
		/// </summary>
		NoPreprocessing = 0,
		PDFXConversion = 1,
		CustomConversion = 2,
		Lightness = 3,
		Smart = 4,
		Format = 5,
		Embedded = 6,
		DataConversion = 7,
		Default = 8,
		CPToneless = 9,
		Tone = 10,
		Auto = 11,
		Managed = 12,
		None = 13,
		PassThrough = 14,
		AlwaysConvert = 15,
		ForceConversion = 16,
		PDF = 17,
		Skip = 18,
	}

    public interface IChannelMapingRules
    {
        /// <summary>
        /// Both properties carry the same BundlerLatencyPeriod attribute and the Common use case,
        /// so the flag and the rule set ID are handled alike.
        /// </summary>
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        bool Activated { get; set; }
        [BundlerLatencyPeriod(200)]
        [ValidationUseCase(UseCase = UpdateUseCase.Common)]
        Guid ActiveRuleSetID { get; set; }
    }

    /// <summary>
    /// Because the interface inherits IEquatable of itself, List.Contains and similar lookups use
    /// the implementation's Equals instead of reference identity.
    /// </summary>
    public interface IFileFilterElement : IEquatable<IFileFilterElement>
    {
        String FilterText { get; set; }

        FileFilterType FilterType { get; set; }
    }

    public interface IColorManagement
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        Guid ProofStandardID { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorProcessStandard ColorProcess { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IColorPreprocessSet CTPreprocessSet { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool UseLWasCT { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IColorPreprocessSet LWPreprocessSet { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ISharpening PostprocessSharpening { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        IChannelMapingRules ChannelMappingRules { get; set; }

        /// <summary>
        /// This flag pairs with UsedPrintOrderMethod, a ChannelOrder.Method value.
        /// </summary>
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        bool IsPrintOrderMethodUsed { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.Image.ChannelOrder.Method UsedPrintOrderMethod { get; set; }
    }

    /// <summary>
    /// Holds one IColorPreprocess per input color space, plus one ConversionType and an ICC file
    /// name shared by the whole set.
    /// </summary>
    public interface IColorPreprocessSet
    {
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorPreprocess CMYK { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorPreprocess RGB { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorPreprocess Gray { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorPreprocess LAB { get; set; }
        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        CPTypes.ColorProcessing.IColorPreprocess Multi { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        ConversionType CurrentConversionType { get; set; }

        [ValidationUseCase(UseCase = UpdateUseCase.ColorProcessStandard)]
        String PrintConditionICCFileName { get; set; }
    }

	public interface IFileFormatFilter
	{
		String Name { get; set; }
		String Extension { get; set; }
	}

	public interface IDefaultAdditionalJobElements
	{
		[ValidationUseCase(UseCase = UpdateUseCase.JobElement)]
		IFrame DefaultImageFrame { get; set; }
		[ValidationUseCase(UseCase = UpdateUseCase.JobElement)]
		ILabel DefaultImageLabel { get; set; }
		[ValidationUseCase(UseCase = UpdateUseCase.JobElement)]
		System.Collections.Generic.IList<IStrip> DefaultStripList { get; set; }
	}

	public interface IFilterJobElementTree
	{
		/// <summary>
		/// The result covers the call itself, while acceptedByFilter carries the decision, so a
		/// call can succeed and still reject the tree.
		/// </summary>
		CPTypes.QuarorioResult.IQuarorioResult AcceptJobElementTree(IJobElement jobElementTree, out bool acceptedByFilter);

		/// <summary>
		/// Links filters one after another. The interface itself does not walk the chain.
		/// </summary>
		IFilterJobElementTree NextFilter { get; set; }
	}
}
