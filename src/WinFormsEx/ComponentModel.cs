using System;
using System.ComponentModel;

namespace WinFormsEx
{
	/// <summary>
	/// Base class of Cancle Event Data for Asynchronous Operation.
	/// </summary>
	public class CancleEventArgs : System.EventArgs
	{
		#region Property
		/// <summary>
		/// Protected so derived event data can set the flag directly.
		/// </summary>
		protected bool m_Cancel;
		/// <summary>
		/// Indicate the Asynchronous operation should be cancled.
		/// </summary>
		public bool Cancel
		{
			get { return m_Cancel; }
			set { m_Cancel = value; }
		}
		#endregion
	}

	/// <summary>
	/// Provides data for System.ComponentModel.BackgroundWorker.DoWork event.
	/// </summary>
	public class DoWorkEventArgs : CancleEventArgs
	{
		#region Property
		private object m_Result;
		/// <summary>
		/// Indicate the result of an Asynchronous operation.
		/// </summary>
		public object Result
		{
			get { return m_Result; }
			set { m_Result = value; }
		}

		/// <summary>
		/// Fixed at construction; only Result and Cancel can be changed by the handler.
		/// </summary>
		public readonly object Argument;

		#endregion

		#region Constructor

		public DoWorkEventArgs( object argument ) : base()
		{
			this.Argument = argument;
		}

		#endregion
	}

	/// <summary>
	/// Provides data for System.ComponentModel.BackgroundWorker.ProgressChanged event.
	/// </summary>
	public class ProgressChangedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Indicate the percentage of completeness for an ongoing asynchronous operation.
		/// </summary>
		public readonly int ProgressPercentage;		

		#region Constructor

		/// <summary>
		/// The percentage is stored as given, with no range check.
		/// </summary>
		public ProgressChangedEventArgs( int percentage )
		{
			this.ProgressPercentage = percentage;
		}

		#endregion
	}


	/// <summary>
	/// Error and Cancelled are independent; nothing stops both being set.
	/// </summary>
	public class AsyncCompletedEventArgs : System.EventArgs
	{
		#region Prorerty
		/// <summary>
		/// ///Indicate an Exception that occurs during an Asynchronous operation.
		/// </summary>
		public readonly System.Exception Error;
		/// <summary>
		/// Indicate a cancled Asynchronous Operation.
		/// </summary>
		public readonly bool Cancelled;

		#endregion

		#region Constructor

		public	AsyncCompletedEventArgs( System.Exception error, bool cancel )
		{
			this.Error						= error;
			this.Cancelled				= cancel;
		}

		#endregion
	}


	/// <summary>
	/// Provides data for the System.ComponentModel.BackgroundWorker.RunWorkerCompleted event. 
	/// </summary>
	public class RunWorkerCompletedEventArgs : AsyncCompletedEventArgs
	{
		/// <summary>
		/// The result of an asynchronous operation.
		/// </summary>
		public readonly object Result;

		/// <summary>
		/// The result comes first, then error and cancel as passed to the base.
		/// </summary>
		public RunWorkerCompletedEventArgs( object result, Exception error, bool cancel ) 
			: base( error, cancel )
		{
			this.Result							= result;
		}
	}
}
