/*
 * Holds the results of a command-line run: IsError is derived from Number, which is 0 for the base
 * success value and -1 for CommandLineErrorCode.
 */
namespace QUARORIO.Common
{
    public class CommandLineReturnValue
    {
        public CommandLineReturnValue()
        {
        }

        /// <summary>
        /// Any subclass whose Number is negative counts as an error.
        /// </summary>
        public bool IsError
        {
            get { return Number < 0; }
        }

        public virtual int Number
        {
            get { return 0; }
        }

        public virtual string Message
        {
            get { return "DBSetup succeeded!"; }
        }
    }

    public class CommandLineErrorCode : CommandLineReturnValue
    {
        public CommandLineErrorCode()
        {
        }

        public override int Number
        {
            get { return -1; }
        }

        public override string Message
        {
            get { return "DBSetup failed! Please look to output log."; }
        }
    }
}
