/*
 * Startup argument checks. Check reports whether the marker parameter is among the arguments.
 * CheckFile accepts the arguments as a job import only when there is at least one and every one is
 * an existing file with the .job extension.
 */
using System.IO;

namespace QUARORIO.CP.StartupChecker
{
    class CheckStartedByQUARORIO_Exe
    {
        public const string COLORPROOF_APP_STARTUP_PARAM = "[42]";

        public static bool Check(string[] args)
        {            
            foreach (var currParam in args)
            {
                // String == compares ordinally and with case, so an argument must match the marker
                // exactly.
                if (COLORPROOF_APP_STARTUP_PARAM == currParam)
                {                    
                    return true;
                }
            }
            return false;
        }

        public static bool CheckFile(string[] args, out System.Collections.Generic.List<string> jobsForImport)
        {
            bool retVal = false;
            jobsForImport = new System.Collections.Generic.List<string>();
            if (args.Length > 0)
            {
                retVal = true;
                foreach (var currParam in args)
                {
                    // The extension check is case-sensitive, so a file ending in .JOB is rejected.
                    if (Path.GetExtension(currParam) != ".job" || !File.Exists(currParam))
                    {
                        jobsForImport.Clear();
                        // On any bad argument the list becomes null and the result false, so
                        // jobsForImport is usable only when true is returned. With no arguments it
                        // stays an empty list and false is returned.
                        jobsForImport = null;
                        retVal = false;
                        break;
                    }
                    else
                    {
                        jobsForImport.Add(currParam);
                    }
                }
            }
            return retVal;
        }
    }
}
