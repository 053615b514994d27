// CommandLineArguments.cs

using System;
using System.Diagnostics;
using System.Text;

namespace QUARORIO.ServiceTools
{
	// purpose: handle command line arguments
	public class CommandLineArguments: IArgumentProvider
	{
		public enum StartPurpose
		{
			Unknown,
			Standalone,
			RegistrationCall,
			Server,
			Standby
		}

		/// <summary>
		/// Parses the arguments at once, and for register or unregister also calls the registrar
		/// before returning. The ref parameter is never reassigned.
		/// </summary>
		public static CommandLineArguments Process(string[] inArgs
			, ref IRegistrar inRegistrar)
		{
			CommandLineArguments result = new CommandLineArguments();
			result._purpose = result.Parse(inArgs, ref inRegistrar);
			return result;
		}

		public String Argument 
		{
			get 
			{
				return _argument;
			}
		}

		public StartPurpose Purpose 
		{
			get 
			{
				return _purpose;
			}
		}

		private StartPurpose Parse(string[] inArgs, ref IRegistrar inRegistrar)
		{
			// With no arguments the process starts as a server and Argument stays null.
			if (inArgs.Length == 0)
			{
				_argument = null;
				return StartPurpose.Server;
			}

			{
				// Everything after the first argument is joined into Argument before the first
				// argument is inspected, so a recognized switch keeps its trailing text. For
				// example, "/standby a b" gives Standby with Argument "a b".
				if (inArgs.Length > 1) 
				{
					ConstructArgument(inArgs, 1);
				}

				string [] commandArguments;
				commandArguments = new string[2];
				commandArguments[0] = "EMBEDDING";
				commandArguments[1] = "SERVER";
				const int EMBEDDING = 0;
				const int SERVER = 1;
				string Arg0 = inArgs[0].ToLower();
				// The comparison ignores case and accepts either prefix, so "-Embedding",
				// "/server" and the like all select Server.
				if ( (Arg0 == "-"+commandArguments[EMBEDDING].ToLower())
					|| (Arg0 == "/"+commandArguments[EMBEDDING].ToLower())
					|| (Arg0 == "-"+commandArguments[SERVER].ToLower())
					|| (Arg0 == "/"+commandArguments[SERVER].ToLower()) )
				{
					return StartPurpose.Server;
				}
			}
			
			switch(inArgs[0].ToLower())
			{
				case "-register":
				case "/register":
					inRegistrar.Register();
					return StartPurpose.RegistrationCall;
				case "-unregister":
				case "/unregister":
					inRegistrar.Unregister();
					return StartPurpose.RegistrationCall;
				case "-standalone":
				case "/standalone":
					return StartPurpose.Standalone;
				case "-standby":
				case "/standby":
					return StartPurpose.Standby;
				// An unrecognized first argument makes the whole command line, including that
				// first word, the Argument, and the purpose becomes Unknown.
				default:
					ConstructArgument(inArgs, 0);
					return StartPurpose.Unknown;
			}
		}

		/// <summary>
		/// Joins the parts from startIndex on with single spaces and overwrites any earlier
		/// Argument. For example, ["x","y","z"] from 1 gives "y z".
		/// </summary>
		private void ConstructArgument(string[] argumentParts, int startIndex)
		{
			StringBuilder buf = new StringBuilder();
			for (int i = startIndex; i < argumentParts.Length; i++) 
			{
				if (buf.Length > 0) 
				{
					buf.Append(' ');
				}
				buf.Append(argumentParts[i]);
			}
			_argument = buf.ToString();
		}
		
		private string _argument;
		private StartPurpose _purpose;
	}
}
