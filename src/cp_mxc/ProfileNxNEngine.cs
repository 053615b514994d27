/*
 * Owns the native engine objects and linearisation data of a profiling engine, together with the
 * engine kind chosen at construction. The three native pointers start null and are released
 * together in Delete, which runs from either Dispose or the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using mxBase;

using QUARORIO.CaliRaster;
using QUARORIO.ColorManagement.Profile;

namespace cp_mxc
{

	internal unsafe partial class ProfileNxNEngine : IProfileNxNEngine, IDisposable
	{
		private unsafe IEngineSIMDNxN* pEngine;
        private unsafe IEngineCalBlack* pEngine2;
		private unsafe Lins* lin;
		private Profile calibration;
		private mxcEngines usedEngine;

		private void Delete()
		{
			Module1.kn(pEngine);
			Module1.kl(pEngine2);
			Module1.kj(lin);

			// The fields are cleared after the three release calls, so none of them still holds an
			// address that has already been passed for release.
			pEngine = null;
			pEngine2 = null;
			lin = null;
		}

        public unsafe ProfileNxNEngine(mxcEngines iEngine)
		{
			pEngine = (IEngineSIMDNxN*)null;
			pEngine2 = (IEngineCalBlack*)null;
			lin = (Lins*)null;
			usedEngine = iEngine;
		}

		~ProfileNxNEngine()
		{
			this.Delete();
		}

		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Native objects are released on both paths: an explicit Dispose suppresses
			// finalization, so they are freed here.
			this.Delete();
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
			// Keeps this object reachable until finalization has been suppressed.
			System.GC.KeepAlive(this);
		}
	}
}
