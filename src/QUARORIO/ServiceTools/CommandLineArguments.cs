/*
 * Turns the process's command-line arguments into a start purpose and a leftover argument string.
 * Process builds an instance and runs Parse, which matches the first argument case-insensitively
 * against dash or slash switches. The register and unregister switches call the given registrar
 * immediately. Arguments after the first are joined with single spaces into Argument, and an
 * unrecognized first argument is joined in as well, with purpose Unknown.
 */
using System;
using System.Text;

namespace QUARORIO.ServiceTools
{
	public class CommandLineArguments: IArgumentProvider
	{
		private string _argument;
		private StartPurpose _purpose;

		public enum StartPurpose
		{
			Unknown = 0,
			Standalone = 1,
			RegistrationCall = 2,
			Server = 3,
			Standby = 4
		}

		public static CommandLineArguments Process(string[] inArgs,
			ref IRegistrar inRegistrar)
		{
			CommandLineArguments cl = new CommandLineArguments();
			cl._purpose = cl.Parse(inArgs, ref inRegistrar);
			return cl;
		}

		//Return Strings Recieved from command Line
		public string Argument
		{
			get { return _argument; }
		}

		public StartPurpose Purpose
		{
			get { return _purpose; }
		}

		//Parse Arguments Recieved from command Line
		private StartPurpose Parse(string[] inArgs,
			ref IRegistrar inRegistrar)
		{
			//No Arguments Recieved
			if (inArgs.Length == 0)
			{
				_argument = null;
				// No arguments means server mode with a null Argument.
				return StartPurpose.Server;
			}

			if (inArgs.Length > 1)
			{
				ConstructArgument(inArgs, 1);
			}


			switch (inArgs[0].ToLower())
			{
				case "-embedding":
				case "/embedding":
				case "-server":
				case "/server":
					{
						return StartPurpose.Server;
					}
				case "-register":
				case "/register":
					{
						inRegistrar.Register();
						return StartPurpose.RegistrationCall;
					}
				case "-unregister":
				case "/unregister":
					{
						inRegistrar.Unregister();
						return StartPurpose.RegistrationCall;
					}
				case "-standalone":
				case "/standalone":
					{
						return StartPurpose.Standalone;
					}
				case "-standby":
				case "/standby":
					{
						return StartPurpose.Standby;
					}
				default:
					// Example: "foo bar" gives Unknown with Argument "foo bar", replacing the text
					// already built from index 1.
					ConstructArgument(inArgs, 0);
					return StartPurpose.Unknown;

			}
		}

		private void ConstructArgument(string[] argumentParts,
			int startIndex)
		{
			StringBuilder arg = new StringBuilder();
			for (int i = startIndex; i < argumentParts.Length; i++)
			{
				if (arg.Length > 0)
				{
					arg.Append(' ');
				}
				arg.Append(argumentParts[i]);
			}
			_argument = arg.ToString();
		}

	}
}
