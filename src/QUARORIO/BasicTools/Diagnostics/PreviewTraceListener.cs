/*
 * Text trace listener that appends filtered messages to a log file and splits the log into
 * numbered files on request. Only messages that begin with the filter prefix are written. The
 * exact message "<filter> PreviewTraceListener->NewFile" writes nothing and instead advances a
 * file index that is added to later file names. The base path comes from the configured initialize
 * data, with a fixed fallback.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Reflection;

namespace QUARORIO.BasicTools.Diagnostics
{
    /// <summary>
    /// Provides a simple listener for debugging including filter, 
    /// thread information, time stamp, and stack frames with file
    /// names and line numbers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PreviewTraceListener : TraceListener
	{
		#region Fields

        /// <summary>
        /// Starts at 0, which means the unsuffixed log file. Each NewFile marker adds one, and the
        /// count lasts as long as this listener instance.
        /// </summary>
        private int _fileIndex;

        private bool _writeStackFrames;

        /// <summary>
        /// Messages not starting with this prefix are dropped; an empty or null filter disables
        /// both the prefix check and the NewFile marker.
        /// </summary>
        private string _filter = "QueueStripListItem";

        private bool _writeTime = true;

        private bool _writeThreadInfo = false;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// Called by the .NET framework.
		/// </summary>
		public PreviewTraceListener ()
		{
        }

        /// <summary>
        /// Called by the .NET framework.
        /// </summary>
        public PreviewTraceListener(string name) : base(name)
		{
        }

        #endregion

		#region Methods

        public override void Write(string message)
        {
            WriteLine(message);
        }

        public override void WriteLine(string message)
        {
            if (!string.IsNullOrEmpty(_filter))
            {
                if (!message.StartsWith(_filter))
                {
                    return;
                }
                // The marker must match exactly, for example "QueueStripListItem
                // PreviewTraceListener->NewFile"; it is consumed here and never logged.
                if (message == _filter + " PreviewTraceListener->NewFile")
                {
                    _fileIndex++;
                    return;
                }
            }

            string path = GetLogFileName();
            if (_fileIndex > 0)
            {
                string extension = Path.GetExtension(path);
                // Inserts the index before the extension: with index 2, trace.log becomes
                // trace_2.log, and a path without an extension such as trace becomes trace_2.
                path = extension.Length == 0 ? path + "_" + _fileIndex.ToString() : path.Replace(extension, "_" + _fileIndex.ToString() + extension);
            }

            // Append mode keeps earlier entries; the file is opened and closed for each message.
            using (StreamWriter sw = new StreamWriter(path, true))
            {
                sw.WriteLine("******************************************");

                if (_writeTime)
                {
                    sw.WriteLine("Time: " + DateTime.Now.ToString());
                }

                if (_writeThreadInfo)
                {
                    string threadName = string.Empty;

                    if(!string.IsNullOrEmpty(Thread.CurrentThread.Name))
                    {
                        threadName = "Thread: " + Thread.CurrentThread.Name;
                    }
                    else
                    {
                        threadName = "Thread: n.n.";
                    }

                    threadName = threadName + " ID = " + Thread.CurrentThread.ManagedThreadId.ToString();

                    sw.WriteLine(threadName);
                }

                if (!string.IsNullOrEmpty(message))
                {
                    sw.WriteLine("Message: " + message);
                }

                if (_writeStackFrames)
                {
                    // Frame 1 is the caller of WriteLine, or Write when entered through it. File
                    // names need debug symbols, and without them the File line is skipped.
                    StackFrame frame = new StackTrace().GetFrame(1);

                    if (!string.IsNullOrEmpty(frame.GetFileName())) 
                    {
                        sw.WriteLine("File: " + frame.GetFileName());
                    }

                    if (!string.IsNullOrEmpty(frame.GetMethod().Name))
                    {                         
                        sw.WriteLine("Method: " + frame.GetMethod().Name);
                    }

                    StackFrame[] frames = new StackTrace().GetFrames();
                    sw.WriteLine("StackFrames: ");

                    foreach (StackFrame method in frames)
                    {
                        StackTrace trace = new StackTrace(method);
                        sw.WriteLine(trace.ToString());
                    }
                }
            }
        }

        private string GetLogFileName()
        {
            try
            {
                Type thisType = this.GetType();
                Type thisClassType = thisType.BaseType;
                // Reads the base type's private initializeData field, the configured
                // initializeData text. A failure or an empty value falls back to the fixed path
                // below.
                object initData = thisClassType.InvokeMember("initializeData", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, this, null);
                
                string logFileName = string.Empty;
                if(initData != null)
                {
                    logFileName = initData.ToString();
                }

                if (!string.IsNullOrEmpty(logFileName))
                {
                    return logFileName;
                }
            }
            catch
            { }

            return "c:\\PreviewTraceListener.log";
        }
        #endregion
	}
}
