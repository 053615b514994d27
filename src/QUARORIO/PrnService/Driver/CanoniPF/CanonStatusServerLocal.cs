/*
 * An offline Canon status server that always reports the printer as Ready. Every job lookup
 * returns one shared job status that reads as finished, without error, pause or cancel. The
 * spectro server is also a single shared CanonSpectroLocal.
 */
using System;
using QUARORIO.PrnService.Driver.CanoniPF;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace QUARORIO.PrnService.Driver.CanoniPF
{
	public class CanonStatusServerLocal : CanonStatusServerOffline
	{
		public CanonStatusServerLocal() 
		{
		}


		public override CanonPrinterState State
		{
			
			
			get
			{
				return CanonPrinterState.Ready;
			}
		}

		

		/// <summary>
		/// The guid is ignored; every job gets the same static status object.
		/// </summary>
		public override ICanonJobStatus GetJobStatus(Guid guidJob, QUARORIO.PrnShared.Api.ExecutionContextDual ctx)
		{
			return s_jobStatus;
		}

		

		public override ICanonSpectroServer GetSpectroServer()
		{
			return s_spectroServer;
		}

		/// <summary>
		/// Both branches only forward the same disposing flag to the base class, inside a finally.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				try
				{
				}
				finally
				{
					base.Dispose(false);
				}
			}
		}
		/// <summary>
		/// Both statics are created once when the type initializes and are shared by all instances,
		/// so disposing one server does not replace them.
		/// </summary>
		private static ICanonSpectroServer s_spectroServer = (ICanonSpectroServer)new CanonSpectroLocal();
		private static ICanonJobStatus s_jobStatus = (ICanonJobStatus)new CanonStatusServerLocal.CanonJobStatusLocal();

		protected class CanonJobStatusLocal : CanonStatusServerOffline.CanonJobStatusOffline
		{
			public override bool Finished
			{
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					return true;
				}
			}

			public override bool HasError
			{
				[return: MarshalAs(UnmanagedType.U1)]
				
				get
				{
					return false;
				}
			}

			public override bool IsPaused
			{
				[return: MarshalAs(UnmanagedType.U1)]
				get
				{
					return false;
				}
			}
			public override bool Canceled
			{
				[return: MarshalAs(UnmanagedType.U1)]
				get
				{
					return false;
				}
			}
		};
	};
}
