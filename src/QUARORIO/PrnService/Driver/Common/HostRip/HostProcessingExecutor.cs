/*
 * Runs the host RIP for a print job on the executor's own thread and tracks it through the state
 * machine defined below. For each page, Execute initializes a read manager from the job XML,
 * builds the chain list that the read manager reports, and runs each chain through a
 * ChainProcessor. Before each printer chain it waits until MeetOutput has supplied the hardware
 * job enumerator and signalled the proceed event; it then starts, feeds and ends that hardware
 * job. Status events from the sink and the active chain's percentage feed one shared progress
 * object, which Progress exposes. ImageInfo reads an image's type, channel count, bit depth, size
 * and channel list from a reader and copies them onto writers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;
using QUARORIO.CPInterop;
using QUARORIO.PrnService.Driver.Canon.Ipf.x400;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Ipf.Capabilities;
using QUARORIO.PrnShared.Common;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Uitls;
using RlPrintModeXi = QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesXi.RlPrintMode;
using RlPrintModeProofJetF780 = QUARORIO.PrnShared.Roland.VersaCamm.CapabilitiesProofJetF780.RlPrintMode;

namespace QUARORIO.PrnService.Driver.Common.HostRip
{
    /// <summary>
    /// Contains the code to execute a HostRip and all the parameters used during the RIP are stored as members.
    /// It also evaluates and takes care of the current RIP state (<see cref="State"/>)
    /// The implementation is thread safe because the <see cref="ChainList"/> class is only used during the Execution-Thread
    /// and all other methods used during the Execution-Thread are thread safe as well.
    /// </summary>
    internal class HostProcessingExecutor : ExecutorBase<HostProcessingExecutor.States>
    {
        /// <summary>
        /// Shared progress object: the state-change handler sets its phase, status events set
        /// percentages and messages, and the Progress getter returns it to callers on other
        /// threads.
        /// </summary>
        private ProgressManaged<States> _progress;
        /// <summary>
        /// The chain currently being processed, or null. It is volatile because the Progress getter
        /// reads it from the caller's thread while Execute assigns it on the execution thread.
        /// </summary>
        protected volatile ChainProcessor _progressingChain;
        private readonly ExecutionContextDual _executionContext;
        private IcpPrintJob _actionPrintJob;

        /// <summary>
        /// Returning false keeps execution off the thread pool, matching the ExecutionThread that
        /// the constructor names.
        /// </summary>
        protected override bool UseThreadPool
        {
            get { return false; }
        }
        protected override States StateCancelled
        {
            get { return States.Cancelled; }
        }
        protected override States StateProcessing
        {
            get { return States.Prepairing; }
        }
        protected override States StateProcessed
        {
            get { return States.RipDone; }
        }
        protected override States StateFailed
        {
            get { return States.Failed; }
        }
        protected override States StateHold
        {
            get { return States.Failed; }
        }

        /// <summary>
        /// This is the state depiction during the entire executing process.
        /// It is only a predefined selection of possible states of the base class.
        /// </summary>
        internal enum States
        {
            Waiting,
            Prepairing,
            Planning,
            AdHocRotating,
            Rotating,
            RipInitializing,
            RipReady,
            RipWorking,
            RipDone,
            Cancelled,
            Failed
        }

        /// <summary>
        /// Allowed transitions for _state. Failed can be reached from every other state, including
        /// RipDone and Cancelled. Cancelled can be reached from every state except RipDone and
        /// Failed. RipWorking may loop back to RipInitializing or Rotating when more chains follow,
        /// and Planning and AdHocRotating may switch back and forth while status events arrive.
        /// </summary>
        private static readonly ChangeableState<States>.StateTransition[] allowedTrans =
        {
            //execution pipeline
            new ChangeableState<States>.StateTransition(States.Waiting, States.Prepairing),
            new ChangeableState<States>.StateTransition(States.Prepairing, States.Planning),
            new ChangeableState<States>.StateTransition(States.Planning, States.AdHocRotating),
            new ChangeableState<States>.StateTransition(States.AdHocRotating, States.Planning),
            new ChangeableState<States>.StateTransition(States.AdHocRotating, States.RipInitializing),
            new ChangeableState<States>.StateTransition(States.Planning, States.Rotating),
            new ChangeableState<States>.StateTransition(States.Planning, States.RipInitializing),
            new ChangeableState<States>.StateTransition(States.Rotating, States.RipInitializing),
            new ChangeableState<States>.StateTransition(States.RipInitializing, States.RipReady),
            new ChangeableState<States>.StateTransition(States.RipReady, States.RipWorking),
            new ChangeableState<States>.StateTransition(States.RipWorking, States.RipInitializing),
            new ChangeableState<States>.StateTransition(States.RipWorking, States.Rotating),
            new ChangeableState<States>.StateTransition(States.RipWorking, States.RipDone),
            //cancel pipeline
            new ChangeableState<States>.StateTransition(States.Waiting, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.Prepairing, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.Planning, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.AdHocRotating, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.Rotating, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.RipInitializing, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.RipReady, States.Cancelled),
            new ChangeableState<States>.StateTransition(States.RipWorking, States.Cancelled),
            //failed pipeline
            new ChangeableState<States>.StateTransition(States.Waiting, States.Failed),
            new ChangeableState<States>.StateTransition(States.Prepairing, States.Failed),
            new ChangeableState<States>.StateTransition(States.Planning, States.Failed),
            new ChangeableState<States>.StateTransition(States.AdHocRotating, States.Failed),
            new ChangeableState<States>.StateTransition(States.Rotating, States.Failed),
            new ChangeableState<States>.StateTransition(States.RipInitializing, States.Failed),
            new ChangeableState<States>.StateTransition(States.RipReady, States.Failed),
            new ChangeableState<States>.StateTransition(States.RipWorking, States.Failed),
            new ChangeableState<States>.StateTransition(States.RipDone, States.Failed),
            new ChangeableState<States>.StateTransition(States.Cancelled, States.Failed)
        };

        /// <summary>
        /// Returns the actual detailed State of the execution-process.
        /// The state (and hence possibly the value) is changed by external (e.g. HostProcessor) as well as also internal by the execution logic.
        /// All state-changes are taken care by the ExecutionThread
        /// </summary>
        public States State
        {
            get
            {
                return _state.CurrentState;
            }
        }

        /// <summary>
        /// Set the event that notifies all waiting tream to cancel.
        /// This could be invoked from the caller of the execution or also from within the execution.
        /// </summary>
        public void RequestCancel()
        {
            // CancelRequestEvent is the context's CancelEvent, so setting it and calling the
            // context's RequestCancel act on the same shared context. The print job is then told
            // to cancel as well.
            CancelRequestEvent.Set();
            _executionContext.RequestCancel();
            ActionPrintJob.RequestCancel();
        }

        protected override ManualResetEvent CancelRequestEvent { get { return _executionContext.CancelEvent; } }
        /// <summary>
        /// Creates the proceed event unsignalled, so the first printer chain blocks until
        /// MeetOutput runs. Every state transition is routed into the progress object through
        /// state_StateChanged.
        /// </summary>
        public HostProcessingExecutor(IcpPrintJob action, ExecutionContextDual context)
        {
            _proceedRipEvent = new ManualResetEvent(false);
            _progress = new ProgressManaged<States>();

            _actionPrintJob = action;
            _executionContext = context;

            _state = new ChangeableState<States>(allowedTrans);
            _state.StateChanged += state_StateChanged;

            // The thread name combines the job name with the subclass alias, for example "MyJob
            // RIP Base" when ThreadNameClassAlias is not overridden.
            ExecutionThread.Name = string.Format("{0} RIP {1}", action.JobName, ThreadNameClassAlias);
        }
        protected virtual string ThreadNameClassAlias
        {
            get { return "Base"; }
        }

        #region for repro
        /// <summary>
        /// Guards _jobEnumerator as well: MeetOutput writes both under a lock on this object, and
        /// Execute waits on it before each printer chain.
        /// </summary>
        protected ManualResetEvent _proceedRipEvent;   //lock4contacts: any access to this or to _jobEnumerator

        /// <summary>
        /// Is invoked by the HostPrintor to request the next pass of RIPping
        /// </summary>
        /// <param name="jobEnumerator"></param>
        public void MeetOutput(IEnumerator<IHwPrintJob> jobEnumerator)
        {
            // Storing the enumerator before setting the event ensures that a waiting Execute
            // thread sees the new enumerator once it wakes.
            lock (_proceedRipEvent)
            {
                _jobEnumerator = jobEnumerator;
                _proceedRipEvent.Set();
            }
        }

        private IEnumerator<IHwPrintJob> _jobEnumerator;

        public ExecutionContextDual ExecutionContext
        {
            get { return _executionContext; }
        }
        #endregion


        /// <summary>
        /// Using the Host, is possible to obtain the progress from the CP API.
        /// </summary>
        public PrnShared.Api.IProgress<States> Progress
        {
            get
            {
                // The chain's own percentage is only merged in during the phases in which a
                // ChainProcessor does the work. In every other phase the percentages set by status
                // events are returned unchanged.
                var progressing = _progress.Phase;
                if (progressing == States.AdHocRotating || progressing == States.Rotating || progressing == States.RipWorking)
                {
                    // The volatile field is copied to a local first, so Execute setting it to null
                    // between the null check and the use cannot cause a null dereference.
                    var p = _progressingChain;
                    if (p != null)
                    {
                        var cpProgress = p.Progress;
                        if (cpProgress != null && cpProgress.Phase == ChainProcessor.ProgressPhases.Processing)
                        {
                            // Keeps the current phase and replaces only the percentage, and only
                            // while the chain reports its Processing phase.
                            _progress.Set(_progress.Phase, cpProgress.Percentage);
                        }
                    }
                }
                return _progress;
            }
        }

        protected IcpPrintJob ActionPrintJob
        {
            get { return _actionPrintJob; }
        }


        protected override void Execute()
        {
            Logger.LogMessage("HostPrint started. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);

            // Priority stays lowered through planning and preparation, and RestorePriority is
            // called once a hardware job has started.
            DropPriority();

            foreach (var page in ActionPrintJob.Pages)
            {
                ChainList chains = null;
                // Each page gets a fresh status sink, read manager and chain list. The finally
                // block disposes the sink and deletes the chain list's temp files whether the page
                // succeeds, is cancelled or fails.
                var cp05PrintJobStatusSink = new Cp05PrintJobStatusSink(ActionPrintJob.Response.Current as Cp05PrintJobResponse, _executionContext);
                cp05PrintJobStatusSink.StatusChanged += statusSink_StatusChanged;

                try
                {
                    var readManager = new Container4IReadManager();
                    CheckForCancel();
                    readManager.AddStatus(cp05PrintJobStatusSink);

                    var jobXml = ActionPrintJob.JobXml4Printimage;
                    try
                    {
                        Logger.LogDetail("Calling ireadManager.Init. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
                        // The first promote shows Planning while Init runs, which can take a long
                        // time. Sink events raised during Init may move the state to
                        // AdHocRotating, and the second promote brings it back to Planning
                        // afterwards.
                        _state.Promote(States.Planning);    //because it can take long until and actual image-info (with progress) is available
                        readManager.Init(jobXml);
                        _state.Promote(States.Planning);
                    }
                    catch (Exception ex)
                    {
                        // When the sink has collected error messages, they become the message of a
                        // ProcessingException that keeps the original as inner exception.
                        // Otherwise the exception is rethrown with its stack intact.
                        var message = cp05PrintJobStatusSink.AllDetectedErrorMessages;
                        if (message != null)
                            throw new ProcessingException(message, ex);
                        throw;
                    }

                    CheckForCancel();
                    var chainsXml = string.Empty;
                    // The read manager fills chainsXml by reference with the chain description,
                    // and ChainList parses it.
                    readManager.GetParams("ChainInfo", ref chainsXml);
                    chains = ChainList.CreateFromXml(chainsXml);
                    CheckForCancel();

                    Logger.LogDetail("HostPrint intialized. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
                    // Sets the state for the first chain, so a chain list with no entries fails
                    // here. A printer chain starts in RipInitializing, any other chain in
                    // Rotating.
                    SetupInitialStateForChain(chains.chainInfo[0], chains);

                    // The output job comes from the enumerator most recently passed to MeetOutput.
                    // It is needed here already, because the dot-proof check below tests its type.
                    var jobOnOutput = _jobEnumerator.Current;
                    // UseSharperDots is only recalculated for dot-proof pages; other pages keep
                    // the value they already have.
                    if (page.ProofStyle == ProofType.DotProof)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(jobXml);
                        XmlNode xmlDotProof = doc.SelectSingleNode("/JobXML/Images/ColorManagement/MX/DotProof");
                        if (xmlDotProof != null)
                        {
                            // With a DotProof node, Roland print modes and Canon print modes on a
                            // Canon hardware job each ask PrinterProfileAccess using the node's
                            // text. Any other combination gets false.
                            if (page.HwPageSettings.HwCalisetSettings.Printmode is RlPrintModeXi ||
                                page.HwPageSettings.HwCalisetSettings.Printmode is RlPrintModeProofJetF780)
                            {
                                PrinterProfileAccess pa = new PrinterProfileAccess();
                                page.HwPageSettings.HwCalisetSettings.Printmode.UseSharperDots = pa.UseSharperDotsRlVsi(xmlDotProof.InnerText);

                            }
                            else if (page.HwPageSettings.HwCalisetSettings.Printmode is CnPrintMode
                                && jobOnOutput is CnHwPrintJob)
                            {
                                PrinterProfileAccess pa = new PrinterProfileAccess();
                                page.HwPageSettings.HwCalisetSettings.Printmode.UseSharperDots = pa.UseSharperDotsCnIpfX400(xmlDotProof.InnerText);
                            }
                            else
                            {
                                page.HwPageSettings.HwCalisetSettings.Printmode.UseSharperDots = false;
                            }
                        }
                        else
                        {
                            //Node doesn't exist, but if it's Canon IPF X400 the UseSharperDots should be true
                            if(page.HwPageSettings.HwCalisetSettings.Printmode is CnPrintMode
                               && jobOnOutput is CnHwPrintJob)
                            {
                                page.HwPageSettings.HwCalisetSettings.Printmode.UseSharperDots = true;
                            }
                            else
                            {
                                page.HwPageSettings.HwCalisetSettings.Printmode.UseSharperDots = false;
                            }                           
                        }

                    }
                    
                    // Each chain gets its own ChainProcessor, which is disposed when that chain
                    // ends. _progressingChain points at it for the Progress getter during that
                    // time.
                    Logger.LogDetail("Using ChainProcessor. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID); foreach (var chain in chains.chainInfo)
                    {
                        using (var chainProcessor = new ChainProcessor(chain, _executionContext, page, cp05PrintJobStatusSink))
                        {
                            _progressingChain = chainProcessor;
                            CheckForCancel();

                            // The hardware settings are copied into the output job before Prepare,
                            // for every chain, not only for printer chains.
                            jobOnOutput.UpdateHwSettingsInJob(ActionPrintJob);
                            chainProcessor.Prepare(readManager, ActionPrintJob.FileOut);
                            CheckForCancel();

                            // A printer chain moves to RipReady and waits without a timeout until
                            // MeetOutput signals. Only then does it move to RipWorking, start the
                            // hardware job and hand it to the processor.
                            if (chainProcessor.IsPrinterChain())
                            {
                                PromoteStateForChain(States.RipReady, chain, chains);
                                WaitAny(new[] { _proceedRipEvent }, -1);

                                PromoteStateForChain(States.RipWorking, chain, chains);
                                jobOnOutput.StartJob(ActionPrintJob);
                                RestorePriority();
                                chainProcessor.HwPrintJob = jobOnOutput;
                            }

                            chainProcessor.ProcessStart();
                            ProcessChain(chainProcessor);
                            // The state for the next chain is set before ProcessEnd. After the
                            // last chain GetNextChain gives null, and SetupInitialStateForChain
                            // then changes nothing.
                            SetupInitialStateForChain(chains.GetNextChain(chain), chains);
                            chainProcessor.ProcessEnd();
                            CheckForCancel();

                            // After a printer chain the hardware job is ended. The enumerator
                            // moves to the next output job when there is one; otherwise
                            // jobOnOutput keeps the job that has just ended.
                            if (chainProcessor.IsPrinterChain())
                            {
                                CheckForCancel();
                                jobOnOutput.EndJob();
                                if (_jobEnumerator.MoveNext())
                                {
                                    jobOnOutput = _jobEnumerator.Current;
                                }
                            }
                            _progressingChain = null;
                        }
                    }
                    CheckForCancel();
                    // Ends a hardware job that is still started after all chains have run.
                    // IsJobStarted keeps an already ended job from being ended twice.
                    if (jobOnOutput.IsJobStarted())
                    {
                        jobOnOutput.EndJob();
                    }
                    Logger.LogMessage("HostPrint ended. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
                }
                catch (CancellationException ex)
                {
                    Logger.LogDetail("Print was canceled. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
                    Logger.LogExceptionAsVerbose(ex, "@ HostProcessingExecutor");
                    throw;
                }
                finally
                {
                    Logger.LogDetail("Finishing. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
                    // Cleared again so that Progress never reads a processor that is disposed or
                    // belongs to a failed page.
                    _progressingChain = null;                    
                    // chains is still null when Init or reading the chain list failed, and then
                    // there are no temp files to delete.
                    if(chains != null)
                    {
                        chains.DeleteTempFiles();
                    }
                    cp05PrintJobStatusSink.Dispose();
                    cp05PrintJobStatusSink = null;
                }
            }
        }

        protected void SetupInitialStateForChain(ChainInfo chain, ChainList allChains)
        {
            if (chain != null)
            {
                // Printer chains begin in RipInitializing and other chains in Rotating. A null
                // chain, which marks the end of the list, leaves the state unchanged.
                PromoteStateForChain(chain.IsPrinterChain ? States.RipInitializing : States.Rotating, chain, allChains);
            }
        }

        protected void PromoteStateForChain(States theState, ChainInfo chain, ChainList allChains)
        {
            if (chain != null)
            {
                // Promote follows the allowedTrans table, so the order in which Execute calls this
                // matters.
                _state.Promote(theState);

                if (allChains != null)
                {
                    int currentPositin, wholesize;
                    // Reports which repetition of similar chains this one is and how many there
                    // are. For example, the second of three similar chains would set
                    // PhasenRepetition to 2 and PhasenRepetitionsPlanned to 3 if
                    // EvaluatePositionInSimilarChains numbers from one.
                    allChains.EvaluatePositionInSimilarChains(chain, out currentPositin, out wholesize);
                    _progress.PhasenRepetition = currentPositin;
                    _progress.PhasenRepetitionsPlanned = wholesize;
                }
            }
        }

        /// <summary>
        /// Default processing runs the chain body. Subclasses can override it to wrap or replace
        /// that step between ProcessStart and ProcessEnd.
        /// </summary>
        protected virtual void ProcessChain(ChainProcessor chain)
        {
            Logger.LogDetail("HostPrint process. Action ID = {0}.", ActionPrintJob.Ticket.Current.ID);
            chain.ProcessBody();
        }

        //lock4contacts: use only include from ExecutionThread

        private void statusSink_StatusChanged(object sender, Cp05PrintJobStatusSink.StatusEventArgs e)
        {
            // Image-write events during Planning switch the state to AdHocRotating. They are
            // ignored altogether during RipWorking, so they change neither state nor progress.
            // Events from any other source switch AdHocRotating back to Planning.
            if (e.Source == Cp05PrintJobStatusSink.StatusEventArgs.Sources.QuarorioImageWrite)
            {
                if (_state.CurrentState == States.RipWorking)
                {//ignore alien-rips of ipf driver during ripping
                    return;
                }
                _state.PromoteIf(s => s == States.Planning, States.AdHocRotating);
            }
            else
            {
                _state.PromoteIf(s => s == States.AdHocRotating, States.Planning);
            }

            // With no chain active, the event's percentage and message are used as they are. In
            // AdHocRotating the count of distinct written images becomes the repetition number.
            if (_progressingChain == null)
            {
                _progress.Set(_state.CurrentState, e.Progress, e.Message);
                if (_state.CurrentState == States.AdHocRotating)
                {
                    _progress.PhasenRepetition = e.WriteImageDistinctCounter;
                }
            }
            else
            {
                // While a chain is active, only the phase and message are updated here, because
                // the percentage comes from the chain through the Progress getter.
                _progress.Set(_state.CurrentState, e.Message);
            }
        }

        protected override void HandleUnhandledException(Exception ex)
        {
            base.HandleUnhandledException(ex);
            // Makes sure a response object exists, so that the exception can always be formatted
            // into the print job's response.
            if (_actionPrintJob.Response.Current == null)
            {
                _actionPrintJob.Response.Current = new CpResponseBase();
            }

            _actionPrintJob.Response.Current.FormatException(ex);
        }

        /// <summary>
        /// Calls the base Sleep with a zero wait, so no time is spent. Execute calls this between
        /// its long steps, which is where a pending cancel can end the work.
        /// </summary>
        protected void CheckForCancel()
        {
            base.Sleep(0);
        }

        private void state_StateChanged(object sender, StateChangedEventArgs<States> e)
        {
            // Every accepted transition becomes the progress phase, which keeps Progress in step
            // with State.
            _progress.Set(e.CurrentState);
        }
    }


    /// <summary>
    /// Holds an image's type, channel count, bits per pixel, size and channel list as read from a
    /// Container4IRead, and copies them onto Container4IWrite writers.
    /// </summary>
    internal class ImageInfo : IImageInfo
    {
        private ImageDataType _type;
        private int _channels;
        private int _bitsPerPixel;
        private int _width;
        private int _height;
        private ChInfo[] _channelInfoList;

        public ImageInfo(Container4IRead readImageInfo)
        {
            // All six values are filled in by reference in one call and are not changed
            // afterwards.
            readImageInfo.ReadInfo(ref _type, ref _channels, ref _bitsPerPixel, ref _width, ref _height, ref _channelInfoList);
        }

        public void SetupWriterFileOut(Container4IWrite writer)
        {
            // For file output the type is ImageDataType 0 and the depth is forced to 16 bits; for
            // example, an 8-bit source is written as 16 bits per pixel.
            SetupWriter(writer, 0, true);
        }

        public void SetupWriter(Container4IWrite writer)
        {
            // Copies the source's own type and bit depth unchanged.
            SetupWriter(writer, Type, false);
        }

        public void SetupWriterCT(Container4IWrite writer)
        {
            // Writes ImageDataType 0 with the source's own bit depth.
            SetupWriter(writer, 0, false);
        }

        public ImageDataType Type
        {
            get
            {
                return _type;
            }
        }

        public int Channels
        {
            get
            {
                return _channels;
            }
        }

        public int BitsPerPixel
        {
            get
            {
                return _bitsPerPixel;
            }
        }

        public int Width
        {
            get
            {
                return _width;
            }
        }

        public int Height
        {
            get
            {
                return _height;
            }
        }

        public ChInfo[] ChannelInfoList
        {
            get
            {
                return _channelInfoList;
            }
        }

        private void SetupWriter(Container4IWrite writer, ImageDataType type, bool use16bit)
        {
            // Only the depth is replaced, and only when use16bit is set. The channel count, width,
            // height and channel list are always taken from the source image.
            var bpp = use16bit ? 16 : _bitsPerPixel;
            writer.WriteInfo(type, _channels, bpp, _width, _height, ChannelInfoList);
        }
    }
}
