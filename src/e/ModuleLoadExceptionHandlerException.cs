/*
 * Load-failure exception that carries a second, nested exception alongside the primary inner one.
 * NestedException is stored in serialization data under the key "NestedException", and the
 * deserialization constructor reads it back under that same key. ToString lays the type, message,
 * primary exception and nested exception out in one framed block.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace e
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The key name and type must match what GetObjectData writes, or deserialization
			// cannot find the value.
			Type typeFromHandle = typeof(Exception);
			string name = "NestedException";
			NestedException = (Exception)info.GetValue(name, typeFromHandle);
			// GC.KeepAlive keeps this instance reachable until after its fields are read.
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
			base.GetObjectData(info, context);
			Exception nestedException = NestedException;
			// It is stored after the base data, under the key the serialization constructor reads.
			info.AddValue("NestedException", nestedException, typeof(Exception));
			GC.KeepAlive(this);
		}

		public override string ToString()
		{
			string innerText;
			string nestedText;
			// Missing inner or nested exceptions become empty text, so their sections print empty
			// rather than failing.
			if (InnerException != null)
			{
				innerText = InnerException.ToString();
			}
			else
			{
				innerText = string.Empty;
			}
			if (NestedException != null)
			{
				nestedText = NestedException.ToString();
			}
			else
			{
				nestedText = string.Empty;
			}
			// The four slots fill {0} to {3} of formatString: type, message, inner text, nested
			// text.
			object[] formatArgs = new object[4];
			Type type = GetType();
			formatArgs[0] = type;
			string messageText;
			if (Message != null)
			{
				messageText = Message;
			}
			else
			{
				messageText = string.Empty;
			}
			formatArgs[1] = messageText;
			string innerArg;
			if (innerText != null)
			{
				innerArg = innerText;
			}
			else
			{
				innerArg = string.Empty;
			}
			formatArgs[2] = innerArg;
			string nestedArg;
			if (nestedText != null)
			{
				nestedArg = nestedText;
			}
			else
			{
				nestedArg = string.Empty;
			}
			formatArgs[3] = nestedArg;
			// If there is no inner exception and no nested exception, the result still prints both
			// start and end markers, with blank lines between them.
			string result = string.Format(formatString, formatArgs);
			GC.KeepAlive(this);
			return result;
		}

		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private Exception nestedException;
	}
}
