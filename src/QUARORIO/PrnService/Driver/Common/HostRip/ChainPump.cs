using QUARORIO.PrnShared.Api;
using System;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// A <see cref="System.Runtime.InteropServices.COMException"/> with
    /// the ability to give a more detailed error message.
    /// </summary>
    /// \since v0.3
    public partial class ChainPumpComException : ProcessingException
    {
        /// <summary>
        /// The message that will be displayed instead of the default one.
        /// </summary>
        private string mOverrideMessage;

        /// <summary>
        /// Where the <see cref="COMException"/> occurred, so that we can
        /// build a nicer Message text.
        /// </summary>
        private string _causedIn;

        /// <summary>
        /// Gets the message or the override text when it was set.
        /// </summary>
        public override string Message
        {
            get
            {
                // A null or empty override falls back to the generated text, so assigning ""
                // restores the default message.
                if (string.IsNullOrEmpty(this.OverrideMessage))
                {
                    // The generated text uses the inner exception's message, prefixed with the
                    // operation name passed to the constructor.
                    string innerExceptionMessage = this.InnerException.Message;
                    // For example, an IRead failure reads "COM Exception in IRead: " followed by
                    // the inner message.
                    return string.Format("COM Exception in {0}: {1}", _causedIn, innerExceptionMessage);
                }
                else
                {
                    return this.OverrideMessage;
                }
            }
        }

        /// <summary>
        /// Gets or sets the message that overrides the default <see cref="Message"/> text.
        /// </summary>
        public string OverrideMessage
        {
            get { return mOverrideMessage; }
            set { mOverrideMessage = value; }
        }

        /// <summary>
        /// A COM call of the chain failed with the HRESULT hr; causedIn names the interface.
        /// </summary>
        public ChainPumpComException(int hr, string causedIn)
            : base(string.Empty, new System.Runtime.InteropServices.COMException(null, hr))
        {
            _causedIn = causedIn;
        }
    }

    /// <summary>
    /// <para>
    ///     An exception that indicates a failure reading from the
    ///     <see cref="IMemoryManager.IRead"/> implementation.
    /// </para>
    /// <para>
    ///     The pump operation can be tried again after some time, as this
    ///     usually indicates that the reading needs to catch up with
    ///     provided content from the Renderer.
    /// </para>
    /// </summary>
    public class ChainPumpIReadException : ChainPumpComException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChainPumpIReadException"/> class.
        /// </summary>
        /// <param name="hr">The return value of the method.</param>
        public ChainPumpIReadException(int hr)
            : base(hr, "IRead")
        {
        }
    }

    /// <summary>
    /// <para>
    ///     An exception that indicates a failure writing to the
    ///     <see cref="IMemoryManager.IWrite"/> implementation.
    /// </para>
    /// <para>
    ///     The application needs to re-configure the pump and try again,
    ///     as this can only happen due to a mismatch between application and
    ///     provider memory manager.
    /// </para>
    /// </summary>
    public class ChainPumpIWriteException : ChainPumpComException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChainPumpIWriteException"/> class.
        /// </summary>
        /// <param name="hr">The return value of the method.</param>
        public ChainPumpIWriteException(int hr)
            : base(hr, "IWrite")
        {
        }
    }

    /// <summary>
    /// <para>
    ///     A pump that provides a way to get a rendering job from
    ///     a host RIP (rendering server, "the Renderer") to a memory
    ///     buffer and into managed code.
    /// </para>
    /// <para>
    ///     Use an instance of this class for any time actual rasters
    ///     become available to the Gang Connector so they can be
    ///     given to devices.
    /// </para>
    /// </summary>
    public class ChainPump
    {
        /// <summary>
        /// Phases of the progress.
        /// </summary>
        public enum ProgressPhases
        { 
            /// <summary>
            /// Pumping phase - iteratively calls the driver to fetch the data from the
            /// rendering driver and write it into the driver.
            /// </summary>
            Pumping = 0,
        }

        /// <summary>
        /// <para>
        ///     The execution context of the owning <see cref="DualProcessingEngine{TLConsumer}"/>
        ///     instance.
        /// </para>
        /// <para>
        ///     Used for progress reporting.
        /// </para>
        /// </summary>
        private ExecutionContextDual _ctx;

        /// <summary>
        /// Progress reporting facility.
        /// </summary>
        private ProgressFrontend<ProgressPhases> _progress;

        /// <summary>
        /// A pointer to the unmanaged pump counterpart.
        /// </summary>
        private volatile unsafe ChainPumpUnmanaged* _unmanaged;

        /// <summary>
        /// Constructs a chain pump allowing it to report pumping progress to the
        /// execution context given.
        /// </summary>
        /// <param name="ctx">Execution context to report progress to.</param>
        public unsafe ChainPump(ExecutionContextDual ctx)
        {
            // No progress facility or native pump exists yet; both stay null until set up
            // elsewhere.
            _ctx = ctx;
            _progress = null;
            // Volatile so a null or changed pointer written on one thread is seen on others.
            _unmanaged = null;
        }

        /// <summary>
        /// Progress of the pumping; null while no native pump reports it.
        /// </summary>
        public QUARORIO.PrnShared.Api.IProgress<ProgressPhases> Progress
        {
            get { return _progress; }
        }

        // The native pump that moves the image lines from the reading chain into a writer or the
        // printer's raster sink is part of the RIP engine, which is not present here.

        public void PumpChain(object read, IHwPrintJob hwJob, int bytesPerLine, int height, int outputHeight)
        {
            throw new InvalidOperationException("The RIP engine is not available; no image lines can be pumped to the printer.");
        }

        public void PumpChain(object read, object write, int bytesPerLine, int height, int outputHeight)
        {
            throw new InvalidOperationException("The RIP engine is not available; no image lines can be pumped to the writer.");
        }
    }
}
