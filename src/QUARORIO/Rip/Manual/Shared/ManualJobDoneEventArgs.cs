/*
 * Carries the outcome of a finished manual job to event handlers: the job id, file name, output
 * paths, success flag, error message and hash.
 */
using System;

namespace QUARORIO.Rip.Manual.Shared
{
	public class ManualJobDoneEventArgs: EventArgs
	{
		public ManualJobDoneEventArgs()
		{
			MonzaJobID = Guid.Empty;
		}

		public Guid MonzaJobID { get; set; }
		public string FileName { get; set; } 
		public string[] OutputFilePathList { get; set; }
		public bool Success { get; set; }
		public string ErrorMessage { get; set; }

		public byte[] Hash { get; set; }
	}
}
