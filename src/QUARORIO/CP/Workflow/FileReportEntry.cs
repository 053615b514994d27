/*
 * Holds one file of a workflow report (path, processing state, creation date) and maps its state
 * to a localized label and a status icon.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QUARORIO.BasicTypes.States;
using QUARORIO.CPTypes.DB;

namespace QUARORIO.CP.Workflow
{
	public class FileReportEntry:FileReportEntryBase
	{
		#region c'tor

		public FileReportEntry(string filePathName, FileProcessState status, DateTime createdDate)
            : base(filePathName, status, createdDate)
		{ }

		#endregion
		
		#region public properties

		public string LocalizedListEntry
		{
			get
			{
				// The status comes first: a file "x.pdf" in state Processing gives the localized
				// Processing text, a colon, a space and "x.pdf".
				return string.Format("{1}: {0}", FileName, GetLocalizedStatusString(Status));
			}
		}

		#endregion

		#region private/internal methods

		static private string GetLocalizedStatusString(FileProcessState aFileProcessState)
		{
			switch (aFileProcessState)
			{
				case FileProcessState.InHotfolder:
					return QUARORIO.Localized.Resources.Properties.Resources.FileProcessState_InHotfolder;

				case FileProcessState.Recognized:
					return QUARORIO.Localized.Resources.Properties.Resources.FileProcessState_Recognized;

				case FileProcessState.Processing:
					return QUARORIO.Localized.Resources.Properties.Resources.FileProcessState_Processing;

				case FileProcessState.Processed:
					return QUARORIO.Localized.Resources.Properties.Resources.FileProcessState_Processed;

				case FileProcessState.UnRecognized:
					return QUARORIO.Localized.Resources.Properties.Resources.FileProcessState_Unrecognized;

				// Any other state gives an empty label, so the entry then begins with ": ".
				default:
					return "";
			}

		}

		/// <summary>
		/// Static, so a list can pick an icon from a state alone, without an entry object.
		/// </summary>
		static public Bitmap GetImage(FileProcessState aFileProcessState)
		{
			switch (aFileProcessState)
			{
				case FileProcessState.InHotfolder:
					return Properties.Resources.CP05_icon_i_Information_Enabled;

				case FileProcessState.Recognized:
					return Properties.Resources.ADDFOLD;

				case FileProcessState.Processing:
					return Properties.Resources.Property16;

				case FileProcessState.Processed:
					return Properties.Resources.Infostatus_finished_small;

				case FileProcessState.UnRecognized:
					return Properties.Resources.Infostatus_cancelled_small;
			}

			// Any other state returns null, so code that shows the image must allow for no bitmap.
			return null;
		}

		#endregion
	}
}
