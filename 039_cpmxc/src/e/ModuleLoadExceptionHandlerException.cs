using System;
using System.Runtime.Serialization;
using System.Security;

namespace e
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		/// <summary>
		/// Carries two failures: innerException is the primary cause and nestedException is the one
		/// raised while handling it.
		/// </summary>
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			Type typeFromHandle = typeof(Exception);
			string name = "NestedException";
			// Must read the same "NestedException" key that GetObjectData writes, or
			// deserialization throws.
			NestedException = (Exception)info.GetValue(name, typeFromHandle);
			GC.KeepAlive(this);
		}

		public Exception NestedException
		{
			get
			{
				return nestedException;
			}
			set
			{
				nestedException = value;
			}
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data goes first so Message and InnerException round-trip alongside the nested
			// exception.
			base.GetObjectData(info, context);
			Exception nestedException = NestedException;
			Type typeFromHandle = typeof(Exception);
			// Stored with the declared type Exception, matching the type the deserializing
			// constructor asks for.
			info.AddValue("NestedException", nestedException, typeFromHandle);
			GC.KeepAlive(this);
		}

		public override string ToString()
		{
			string str;
			string str2;
			if (InnerException != null)
			{
				str = InnerException.ToString();
			}
			else
			{
				str = string.Empty;
			}
			if (NestedException != null)
			{
				str2 = NestedException.ToString();
			}
			else
			{
				str2 = string.Empty;
			}
			// Slots are type name, message, primary and nested text. Nulls become empty strings so
			// string.Format always gets four values.
			object[] array = new object[4];
			Type type = GetType();
			array[0] = type;
			string value;
			if (Message != null)
			{
				value = Message;
			}
			else
			{
				value = string.Empty;
			}
			array[1] = value;
			string value2;
			if (str != null)
			{
				value2 = str;
			}
			else
			{
				value2 = string.Empty;
			}
			array[2] = value2;
			string value3;
			if (str2 != null)
			{
				value3 = str2;
			}
			else
			{
				value3 = string.Empty;
			}
			array[3] = value3;
			string result = string.Format(formatString, array);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Indices 0 to 3 must match the order in which the array is filled in ToString.
		/// </summary>
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private Exception nestedException;
	}
}
