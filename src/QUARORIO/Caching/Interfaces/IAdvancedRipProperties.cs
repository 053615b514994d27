using QUARORIO.BasicTypes.Types;
using QUARORIO.CP.Proxy;

namespace QUARORIO.Caching.Interfaces
{
	/// <summary>
	/// Members tagged UpdateUseCase.RIP form the RIP validation use case. IsEqual compares all
	/// values, so a new property also needs handling in UpdateAll, GetClonedAdvancedRipProperties
	/// and IsEqual.
	/// </summary>
	public interface IAdvancedRipProperties
	{
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		string DefaultFontName { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)] 
		string RipOutputFolder { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		int ScaleFactor { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		bool AllowDefaultFont { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		string DefaultFontDirectory { get; set; }

		/// <summary>
		/// Per the RunInFastMode notes, fast mode runs without overprint, so this setting may not
		/// apply when that flag is set.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		bool UseOverprint { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		int OverprintBlackLineArtLevel { get; set; }

		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		int OverprintTextBlackLevel { get; set; }

		/// <summary>
		/// DefaultRGB, DefaultCMYK and BaseDir carry no ValidationUseCase attribute, unlike the
		/// RIP-tagged members.
		/// </summary>
		string DefaultRGB { get; set; }

		string DefaultCMYK { get; set; }

		string BaseDir { get; set; }

		/// <summary>
		/// Identifies the way how to provide the order from the customer (Render, Soft Proof,
		/// ...)
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		OutputColorSpaceType OutputColorSpace { get; set; }

		/// <summary>
		/// Flag if spooler copies to be ignored.
		/// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		bool IgnoreSpoolerCopies { get; set; }

        /// <summary>
        /// Run RIP in fast mode
        /// <para>
        /// If in fast mode RIP should run without:
        /// * pure black objects
        /// * overprint
        /// </para>
        /// </summary>
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		bool RunInFastMode { get; set; }

        /// <summary>
        /// Update all advanced properties with new values
        /// </summary>
        /// <param name="iAdvancedRipProperties">new value</param>
		[ValidationUseCase(UseCase = UpdateUseCase.RIP)]
		void UpdateAll (IAdvancedRipProperties iAdvancedRipProperties);

        /// <summary>
        /// Get a copy of the information as new object
        /// </summary>
        /// <returns>new object with the same values</returns>
        IAdvancedRipProperties GetClonedAdvancedRipProperties ();

        /// <summary>
        /// compare values with another ofject
        /// </summary>
        /// <param name="advancedRipProperties">the object you want to compare with</param>
        /// <returns>if all values are equal</returns>
        bool IsEqual(IAdvancedRipProperties advancedRipProperties);
    }
}
