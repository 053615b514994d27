using QUARORIO.Common;

namespace DbSetup
{
	/// <summary>
	/// Root class for all DbSetup exceptions. This allows easy error/return code extraction.
	/// </summary>
	internal class DbSetupException : System.Exception
	{
		public DbSetupException(string msg) : base(msg)
		{
		}

		/// <summary>
		/// Subclasses override this to map their failure to a specific command-line return code.
		/// The base class returns a general error code.
		/// </summary>
		public virtual CommandLineReturnValue ErrorCode
		{
			get
			{
				return new CommandLineErrorCode();
			}
		}
	}

	/// <summary>
	/// Exceptions related to database connection errors.
	/// </summary>
	internal class DbConnectionException : DbSetupException
	{
		public DbConnectionException(string msg)
			: base(msg)
		{
		}

		public override CommandLineReturnValue ErrorCode
		{
			get
			{
				// Connection failures give return code -4.
				return new Cmd.CommandLineDbSetupExceptionValue(this, -4);
			}
		}
	}

	/// <summary>
	/// Exception of database version validation.
	/// </summary>
	internal class MinVersionValidationException : DbSetupException
	{
		public MinVersionValidationException(string minversion, string curversion)
			: base(string.Format("DBSetup failed! Database version invalid (current version {0} < {1})", curversion, minversion))
		{
		}

		public override CommandLineReturnValue ErrorCode
		{
			get
			{
				// A database below the minimum version gives return code -3.
				return new Cmd.CommandLineDbSetupExceptionValue(this, -3);
			}
		}
	}

	/// <summary>
	/// Exception thrown when the QUARORIO application is still running.
	/// </summary>
	internal class QuarorioExeIsRunning : DbSetupException
	{
		public QuarorioExeIsRunning(string msg)
			: base(msg)
		{
		}

		public override CommandLineReturnValue ErrorCode
		{
			get
			{
				return new Cmd.CommandLineQuarorioExeRunningValue();
			}
		}
	}
}
