/*
 * Implements IRip by storing the ICPSystem given to the constructor and passing it to a
 * spot-colour iteration ripper, which produces the file lists through the out dictionaries.
 */
using System.Collections.Generic;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.SpotColorIteration;
using QUARORIO.CPTypes.Interfaces.Dialog;

namespace QUARORIO.CP
{
	public class Rip : IRip
	{
		#region private Members

		private ICPSystem _cpSystem;

		#endregion

		#region Constructor

		public Rip(ICPSystem cpSystem)
		{
			this._cpSystem = cpSystem;
		}

		#endregion

		#region IRip Members

		public QUARORIO.CPTypes.QuarorioResult.IQuarorioResult CreateFiles(ISpotColorIterationRipParams param, out Dictionary<string, IPageSelectionInfo> fileList, out Dictionary<string, IPageSelectionInfo> headerFileList)
		{
			// A new ripper is built on every call, so no ripper instance is shared between calls
			// through this class.
			CP.SpotColorIteration.SpotColorIterationRip lRip = new CP.SpotColorIteration.SpotColorIterationRip(this._cpSystem);
			return lRip.CreateFiles(param, out fileList, out headerFileList);
		}

		#endregion
	}
}
