namespace QUARORIO.Util.Interfaces
{
	/// <summary>
	/// Defines what kind of path it is.
	/// </summary>
	public enum PathType
	{
	    /// <summary>
	    /// Defines an absolute path.
	    /// </summary>
	    Absolute,
	    /// <summary>
	    /// Defines a file system path.
	    /// </summary>
	    FileSystem,
        /// <summary>
		/// Defines a path of a file stored within a file container.
		/// </summary>
		FileContainer,
		/// <summary>
		/// Defines a path that represents a web service url.
		/// </summary>
		WebService,
        /// <summary>
		/// Defines a path that is stored within the proof control configuration files.
		/// </summary>
		ProofControlData,
        /// <summary>
		/// Defines a path that is relative to the output directory of the current app domain.
		/// </summary>
		ApplicationBinDirectory,
		/// <summary>
		/// Further kinds of path that other parts use.
		/// </summary>
		Invalid,
		Relative,
		ClipCommand,
		ServerDefaults,
		ExplicitPath,
		ApplicationDataOnWorkingStation,
		Shared,
		Directory,
		SystemPath,
		CellPilot,
		UNC,
		StorageServer,
		AppResourcePath,
		Network,
		FileSystemTemplate,
		Icc_Profiles,
	}


	/// <summary>
	/// Represents an interface for path translation.
	/// </summary>
	public interface IPathTranslate	
	{		
		/// <summary>
		/// Translates a relative path to an absolute path.
		/// </summary>
		/// <param name="inRelativePath">The relative path to translate.</param>
		/// <param name="outAbsolutePath">The resulted absolute path.</param>
		/// <param name="pathSourceType">The resulted absolute path type.</param>
		/// <returns>true if the translation was succesfull; otherwise false.</returns>
		bool TranslateToAbsolutePath(string inRelativePath, ref string outAbsolutePath, ref PathType pathSourceType);
		/// <summary>
		/// Translates a absolute path to an relative path.
		/// </summary>
		/// <param name="inAbsolutePath">The absolute path to translate.</param>
		/// <param name="outRelativePath">The resulted relative path.</param>
		/// <param name="pathDestType">The resulted relative path type.</param>
		/// <returns>true if the translation was succesfull; otherwise false.</returns>
		bool TranslateToRelativePath(string inAbsolutePath, ref string outRelativePath, ref PathType pathDestType);

	    /// <summary>
	    /// A temp. folder (outside the file container). This location is computer-related.
	    /// </summary>
        string TempPath { get; }
        
        /// <summary>
        /// A temp path which can be accessed by the user.
        /// </summary>
	    string SystemPath { get; }

	    /// <summary>
        /// Translates a filename to an absolute path.
        /// </summary>
        /// <param name="fileName">Relative part of the path to translate.</param>
        string CombineSystemPath(string fileName);

	}
}
