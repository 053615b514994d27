/*
 * Serializable exception for a C++ module that fails to load, with constructors for a message, an
 * inner exception and deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace e
{
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}

		public ModuleLoadException(string message) : base(message)
		{
		}

		protected ModuleLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Nested is a text prefix for reporting a second exception raised after the primary load
		/// failure.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
	}
}
