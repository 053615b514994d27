/*
 * Trace listener that writes selected trace calls to files. Text writes pass a prefix filter and
 * are appended to a log file, with time and thread details; the file name comes from the
 * configured initialize data or a fixed fallback. Category writes are matched against
 * PreviewImageTraceType names. Images are saved as JPEG and XML messages as .xml files, each named
 * after the first calling method outside this listener and Trace, in a folder under the temp path.
 * Save failures are reported through Trace.TraceError instead of being thrown.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Reflection;

using QUARORIO.Tools;

namespace QUARORIO.BasicTools.Diagnostics
{
    /// <summary>
    /// Provides a simple listener for debugging including filter, 
    /// thread information, time stamp, and stack frames with file
    /// names and line numbers.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PreviewImageListener : TraceListener
	{
		#region Fields

        private bool _writeStackFrames;

        /// <summary>
        /// Only messages starting with this text reach the log file; an empty or null filter lets
        /// every message through.
        /// </summary>
        private string _filter = "PreviewImageListener";

        private bool _writeTime = true;

        private bool _writeThreadInfo = true;

		#endregion

		#region Construction / Destruction

		/// <summary>
		/// Called by the .NET framework.
		/// </summary>
		public PreviewImageListener ()
		{
        }

        /// <summary>
        /// Called by the .NET framework.
        /// </summary>
        public PreviewImageListener(string name) : base(name)
		{
        }

        #endregion

		#region Methods

        public override void Write(string message)
        {
            // Routes plain writes through WriteLine so the prefix filter and entry format apply to
            // both.
            WriteLine(message);
        }

        public override void Write(object obj, string category)
        {
            // hast to be first because of ImageTreeXml filter!
            if (!IsPreviewImageTraceTask(category))
            {
                return;
            }
            // A byte array is decoded as a bitmap and saved through the Image overload, while an
            // Image is saved directly; other payload types write nothing.
            Type type = obj.GetType();
            if (type == typeof(byte[]))
            {
                WriteImage((byte[])obj);
            }

            if (obj is System.Drawing.Image)
            {
                WriteImage(obj as System.Drawing.Image);
            }
        }

        public override void Write(string message, string category)
        {
            // ImageTreeXml is checked first and returns, so a message goes to at most one XML
            // file; categories matching neither type are dropped.
            if (IsPreviewImageTreeXmlTraceTask(category))
            {
                WriteXML("ImageTreeXml", message);
                return;
            }

            if (IsPreviewSoftproofXmlTraceTask(category))
            {
                WriteXML("SoftproofXml", message);
            }
        }
        private void WriteXML(string name, string message)
        {
            try
            {
                // For a caller Renderer.Draw and name ImageTreeXml the target is
                // Renderer_Draw_ImageTreeXml.xml in the preview folder; WriteAllText replaces an
                // earlier file with that name.
                string xmlFile = GetCallerNameFromStackFrames(new StackTrace().GetFrames(), "_" + name + ".xml");
                File.WriteAllText(xmlFile, message);
            }
            catch (Exception exc)
            {
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "WriteXML", exc.Message);
            }
        }

        private void WriteImage(byte[] data)
        {
            try
            {
                // The bitmap is read from an in-memory stream over the bytes; data that is not a
                // readable image makes the constructor throw, which ends in the catch below.
                Stream stream = new MemoryStream(data);
                System.Drawing.Bitmap image = new System.Drawing.Bitmap(stream);
                WriteImage(image);
            }
            catch (Exception exc)
            {
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "WriteImage", exc.Message);
            }
        }

        private void WriteImage(System.Drawing.Image image)
        {
            try
            {
                // The file is named after the calling method, so repeated traces from the same
                // method target the same JPEG path.
                string tempPath = GetCallerNameFromStackFrames(new StackTrace().GetFrames(), ".jpg");
                image.Save(tempPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch (Exception exc)
            {
                Trace.TraceError("{0}: {1}: {2}", this.GetType().ToString(), "WriteImage", exc.Message);
            }
        }

        private bool IsPreviewImageTraceTask(string category)
        {
            PreviewImageTraceType? taskType = GetPreviewImageTraceType(category);
            if (taskType == null)
            {
                return false;
            }

            if (taskType == PreviewImageTraceType.TraceAsImage)
            {
                return true;
            }
            return false;
        }

        private bool IsPreviewImageTreeXmlTraceTask(string category)
        {
            PreviewImageTraceType? taskType = GetPreviewImageTraceType(category);
            if (taskType == null)
            {
                return false;
            }

            if (taskType == PreviewImageTraceType.TraceImageTreeXml)
            {
                return true;
            }
            return false;
        }

        private bool IsPreviewSoftproofXmlTraceTask(string category)
        {
            PreviewImageTraceType? taskType = GetPreviewImageTraceType(category);
            if (taskType == null)
            {
                return false;
            }

            if (taskType == PreviewImageTraceType.TraceSoftproofXml)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the category text through the enum converter. Any result that is null or of another
        /// type becomes null, which the three Is...TraceTask checks treat as no match.
        /// </summary>
        private PreviewImageTraceType? GetPreviewImageTraceType(string category)
        {
            Type type = typeof(PreviewImageTraceType);
            object enumValue = QUARORIOEnumConverter.GetEnumValue(type, category);

            if (enumValue == null || enumValue is PreviewImageTraceType == false)
            {
                return null;
            }

            return (PreviewImageTraceType)enumValue;
        }

        /// <summary>
        /// Picks the first frame whose stack text mentions neither this listener's ToString() text
        /// nor System.Diagnostics.Trace, which skips frames inside this listener and the Trace
        /// entry points. If no frame qualifies, the file name is the extension alone, for example
        /// ".jpg".
        /// </summary>
        private string GetCallerNameFromStackFrames(StackFrame[] frames, string extension)    
        {
            string tempPath = string.Empty;

            foreach (StackFrame method in frames)
            {
                StackTrace trace = new StackTrace(method);
                String methodName = trace.ToString();
                if (string.IsNullOrEmpty(tempPath) && methodName.Contains(this.ToString()) == false &&
                    methodName.Contains(typeof(Trace).ToString()) == false)
                {
                    // The name is taken from the frame's class and method, for example a call
                    // from Ns.Cls.Method(Int32 x) gives "Cls_Method".
                    MethodBase callerMethod = method.GetMethod();
                    tempPath = callerMethod.DeclaringType.Name + "_" + callerMethod.Name;
                    break;
                }
            }

            tempPath += extension;

            // The folder is QUARORIO_Preview\PreviewTrace under the temp path and is created on
            // first use.
            string directory = Path.GetTempPath();
            directory = Path.Combine(directory, "QUARORIO_Preview\\PreviewTrace");
            // make sure the directory exists
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            return Path.Combine(directory, tempPath);       
        }


        public override void WriteLine(string message)
        {
            // With the default filter, "PreviewImageListener start" is logged while "start" is
            // discarded.
            if (!string.IsNullOrEmpty(_filter) && !message.StartsWith(_filter))
            {
                return;
            }           

            string path = GetLogFileName();
            // Opens the log in append mode for each entry, creating the file if it is missing, and
            // closes it at the end of the block.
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

                    // An unnamed thread is written as "n.n." followed by the managed thread ID,
                    // for example "Thread: n.n. ID = 7".
                    if (!string.IsNullOrEmpty(Thread.CurrentThread.Name))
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
                    // Frame 1 is the method that called WriteLine, or Write when entered through
                    // it. GetFileName is empty without debug symbols, and then the File line is
                    // skipped.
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
                // Reads the private initializeData field declared on the base type, which holds
                // the configured initializeData text. This lookup assumes the runtime type derives
                // directly from TraceListener.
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

            // Used when the reflection lookup throws or the configured value is empty.
            return "c:\\PreviewImageListener.log";
        }
        #endregion
	}
}
