/*
 * Wraps one CzPublisher in a COM-visible Init, Execute and Exit lifecycle, turning its exceptions
 * into logged errors and integer result codes. Init builds and initializes the publisher and
 * records success in _initialized. Execute only retries Init while that flag is false, and Exit
 * shuts the publisher down and clears the flag. After a failure, the calling thread sleeps ten
 * seconds before returning, which spaces out repeated cycles.
 */
using System;
using System.Runtime.InteropServices;
using BasicTools.Logging;
using QUARORIO.CPTypes;
using QUARORIO.Cz.Publisher;
using QUARORIO.Cz.Publisher.Interfaces;

namespace QUARORIO.Cz
{
    /// <summary>
    /// CzPublisher component.
    /// </summary>
    [Guid("0d5f2996-df47-4a69-9006-e529c29a9b92")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Log("CzPublisherCreator")]
    public class CzPublisherCreator : global::BasicTools.TraceBase<CzPublisherCreator>, ICzPublisherCreator
    {
        // Used as delay in case of exception
        private const int _retryTimeAfterException = 10000;

        /// <summary>
        /// true - if instance is initialized, false - if thread cycle failed
        /// </summary>
        private Boolean _initialized = false;
        private ICzPublisher _publisher = null;

        public int Init()
        {
            try
            {
                Trace(TraceLevels.Verbose, "Init()");

                LanguageUtil.SetThreadLanguage();

                _publisher = new CzPublisher();
                _publisher.Init();
                // Set only after the publisher's Init returns without throwing; Execute reads this
                // flag to decide whether to rebuild.
                _initialized = true;
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.GalvaFen);
                _initialized = false;

                // wait some time before next cycle
                try
                {
                    System.Threading.Thread.Sleep(_retryTimeAfterException);
                }
                catch (Exception)
                {
                    // do nothing
                }
            }

            // Returns 1 even after a failure, which shows only in _initialized for the next
            // Execute to check.
            return 1;
        }

        public int Execute()
        {
            try
            {
                Trace(TraceLevels.Verbose, "Execute()");

                LanguageUtil.SetThreadLanguage();

                // if failed thanks the last cycle
                if (!_initialized)
                {
                    Init();

                    // and return if failed again
                    if (!_initialized)
                    {
                        // 2 means the retried Init failed again; its ten-second sleep has already
                        // happened inside Init.
                        return 2;
                    }
                }
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.GalvaFen);
                // wait some time before next cycle
                try
                {
                    System.Threading.Thread.Sleep(_retryTimeAfterException);
                }
                catch (Exception)
                {
                    // do nothing
                }

                // Reached only when tracing or the language setup throws, since Init catches its
                // own exceptions.
                return -1;
            }

            return 1;
        }

        public int Exit()
        {
            try
            {
                Trace(TraceLevels.Verbose, "Exit()");

                _publisher.Exit();
                // Clearing the flag makes a later Execute rebuild the publisher through Init.
                _initialized = false;
            }
            catch (Exception e)
            {
                Logging.LogException(e, ColorProofProductThread.GalvaFen);

                return -1;
            }

            return 1;
        }
    }
}
