namespace QUARORIO.CP.ToolBox
{
	using System;

	/// <summary>
	/// Interface to a file download connection
	/// </summary>
	public interface IFileDownloadConnection
	{
		/// <summary>
		/// Add a new file to download list
		/// </summary>
		/// <param name="filepathname">File name</param>
		bool Add(string filepathname);

		/// <summary>
		/// Get if some update is necessary
		/// </summary>
		bool IsNeccessary { get; }

		/// <summary>
		/// Start downloading
		/// </summary>
		void StartDownload();

		/// <summary>
		/// Report progress when downloading
		/// </summary>
		event EventHandler<QUARORIO.CP.ConsistencyCheck.ProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Send UI messages
		/// </summary>
		event EventHandler<MessageEventArgs> UIMessage;

		/// <summary>
		/// Send close to the parent form
		/// </summary>
		event EventHandler DownloadFinished;
	}
}
