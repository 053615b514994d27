/*
 * Holds the result of a print job: deduplicated lists of errors and informational messages, copy
 * counters, and two computed properties that turn the generic action state and progress into a
 * Cp05-style status and a 16-bit percentage. Both lists are exposed only as array copies. Their
 * setters replace the whole list, while AddError and AddMessage append one entry unless one with
 * the same text is already present. Either kind of change raises OnPropertyChanged with the
 * property name. IsLoadFailed takes precedence over every other state when the status is derived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.CpAction;

namespace QUARORIO.PrnShared.Common.CpAction
{
    public class Cp05PrintJobMessage
    {
        public string Message;

        public Cp05PrintJobMessage()
        {
        }
        public Cp05PrintJobMessage(string message )
        {
            Message = message;
        }
    }

	[Serializable]
    public class Cp05PrintJobResponse : CpResponseBase
    {

        private List<Cp05PrintJobMessage> _errors = new List<Cp05PrintJobMessage>();
        /// <summary>
        /// The getter builds a new array on each read, so editing the returned array does not
        /// change the stored errors. The setter copies the incoming entries into a fresh list and
        /// does not deduplicate them, unlike AddError.
        /// </summary>
        public Cp05PrintJobMessage[] Errors
        {
            get
            {
                return _errors.ToArray();
            }

            set
            {
                _errors = new List<Cp05PrintJobMessage>(value);
                OnPropertyChanged("Errors");
            }
        }

        private List<Cp05PrintJobMessage> _messages = new List<Cp05PrintJobMessage>();
        public Cp05PrintJobMessage[] Messages
        {
            get
            {
                return _messages.ToArray();
            }

            set
            {
                _messages = new List<Cp05PrintJobMessage>(value);
                OnPropertyChanged("Messages");
            }
        }

        public bool IsLoadFailed;
        /// <summary>
        /// A new entry is appended and announced only if no stored error has the same Message text,
        /// so adding the same text twice leaves one entry and raises a single notification.
        /// </summary>
        public void AddError(Cp05PrintJobMessage m)
        {
            if (!ContainsElement(_errors, m))
            {
                _errors.Add(m);
                OnPropertyChanged("Errors");
            }
        }
        public void AddMessage(Cp05PrintJobMessage m)
        {
            if (!ContainsElement(_messages, m))
            {
                _messages.Add(m);
                OnPropertyChanged("Messages");
            }
        }

        public int CurrentCopy;
        public int TotalCopies;

        public Cp05StylePrintJobStatus Cp05StyleStatus
        {
            get
            {
                // Checked before State, so a failed load is reported as LoadFailed even when State
                // is, for example, Processed.
                if (IsLoadFailed)
                {
                    return Cp05StylePrintJobStatus.LoadFailed;
                }
                switch (State)
                {
                    case CpActionState.Processing:
                    case CpActionState.Cancelling:
                        // Only the Measuring, Drying and PrintingLabels phases refine the status,
                        // and only while processing or cancelling. A null Progress or any other
                        // phase falls through to Processing.
                        if (Progress != null)
                        {
                            CpResponsePhases state = Progress.Phase;
                            if (state == CpResponsePhases.Measuring)
                            {
                                return Cp05StylePrintJobStatus.Measuring;
                            }
                            if (state == CpResponsePhases.Drying)
                            {
                                return Cp05StylePrintJobStatus.Drying;
                            }
                            if (state == CpResponsePhases.PrintingLabels)
                            {
                                return Cp05StylePrintJobStatus.ProcessingLabels;
                            }
                        }

                        return Cp05StylePrintJobStatus.Processing;
                    case CpActionState.Cancelled:
                        return Cp05StylePrintJobStatus.Cancelled;
                    case CpActionState.Failed:
                        return Cp05StylePrintJobStatus.Error;
                    case CpActionState.Processed:
                        return Cp05StylePrintJobStatus.Done;
                    case CpActionState.Hold:
                        return Cp05StylePrintJobStatus.Hold;
                    default: //CpState.Unspecified
                        return Cp05StylePrintJobStatus.None;
                }
            }
        }
        /// <summary>
        /// Returns -1 when there is no Progress; otherwise it returns the percentage, so 42 percent
        /// yields 42.
        /// </summary>
        public Int16 Cp05StyleProgress
        {
            get
            {
                var progress = Progress;
                return (Int16)(progress == null ? -1 : progress.Percentage);
            }
        }

        /// <summary>
        /// Entries match on Message string equality alone, so two distinct objects carrying the
        /// same text count as duplicates.
        /// </summary>
        private bool ContainsElement(List<Cp05PrintJobMessage> list, Cp05PrintJobMessage message)
        {
            return list.Find(msg => msg.Message == message.Message) != null;
        }
    }
}
