/*
 * Two checks on the system menu's back end. The first reads the log folder from the logger
 * assembly's config file, and hands CPLoggerTool proxied defaults and path translation that both
 * point at that folder. It then writes one job log entry and expects the log file to appear there,
 * deleting that file before and after the test. The second creates a workflow view's window on the
 * test thread and calls RemoveWorkflow from another thread. It then checks that the grid's rows
 * were added back on the window's own thread.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using System.Windows.Forms;
using QUARORIO.Controls.WorkflowView.Control;
using QUARORIO.CP.Logger;
using QUARORIO.CPTypes.System;
using QUARORIO.Util.Interfaces;
using Xunit;

namespace QUARORIO.Tests
{
    // System menu: export log file (the log folder the program's config names), and the workflow list that
    // environment restore and workflow remove refresh from the updates thread.
    public class SystemTests
    {
        // LoggerFilePath of the system defaults; "*FileSystem*" of a path translation is the test's output folder.
        private sealed class Answer : RealProxy
        {
            private readonly string _logFolder;

            public Answer(Type type, string logFolder) : base(type)
            {
                _logFolder = logFolder;
            }

            /// <summary>
            /// Every call made through the transparent proxy arrives here and is told apart by
            /// name; a property getter arrives as "get_" plus the property name.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object[] args = call.Args;
                object result = null;
                if (call.MethodName == "get_LoggerFilePath")
                    result = _logFolder;
                else if (call.MethodName == "TranslateToAbsolutePath")
                {
                    // The translated path goes into the second argument, an out parameter, and
                    // comes back to the caller because args is passed to ReturnMessage below; e.g.
                    // "*FileSystem*Logs\\" under base "C:\\bin\\" becomes "C:/bin/Logs/".
                    args[1] = ((string)args[0]).Replace("*FileSystem*", AppDomain.CurrentDomain.BaseDirectory).Replace('\\', '/');
                    result = true;
                }
                else if (((MethodInfo)call.MethodBase).ReturnType.IsValueType)
                    result = Activator.CreateInstance(((MethodInfo)call.MethodBase).ReturnType);
                return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void JobLogFolderOfTheConfigHoldsTheLogTheExportCopies()
        {
            // Opening the configuration with the assembly's location reads that assembly's own
            // .config, so the folder is the one the logger's program names.
            var config = ConfigurationManager.OpenExeConfiguration(typeof(CPLoggerTool).Assembly.Location);
            // The same placeholder replacement the proxy performs, so the test checks the very
            // folder the logger is told about.
            string folder = config.AppSettings.Settings["LoggerFilePath"].Value
                .Replace("*FileSystem*", AppDomain.CurrentDomain.BaseDirectory).Replace('\\', '/');
            string log = Path.Combine(folder, "ColorProofLog.xml");
            // Deleting first keeps a file left from an earlier run from making the assertion pass.
            File.Delete(log);
            try
            {
                var defaults = (ICPSystemDefaults)new Answer(typeof(ICPSystemDefaults), folder).GetTransparentProxy();
                var paths = (IPathTranslate)new Answer(typeof(IPathTranslate), folder).GetTransparentProxy();
                // The entry is null; the test asks only that writing a job log entry creates the
                // file.
                new CPLoggerTool(defaults, paths).AddJobLogEntry(null);

                Assert.True(File.Exists(log));
            }
            finally
            {
                File.Delete(log);
            }
        }

        [Fact]
        public void WorkflowListIsRebuiltOnTheThreadOfItsWindow()
        {
            using (var view = new QuarorioWorkflowViewCtrl())
            {
                // Reading Handle creates the window now, on the test thread, which makes this
                // thread the one the control belongs to.
                IntPtr handle = view.Handle;
                // The grid is a private field, so reflection fetches it to watch its RowsAdded
                // event.
                var grid = (DataGridView)typeof(QuarorioWorkflowViewCtrl)
                    .GetField("_grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                // Stays -1 if no row is ever added, and then the equality check fails.
                int builtOn = -1;
                grid.RowsAdded += (s, e) => builtOn = Thread.CurrentThread.ManagedThreadId;

                var updates = new Thread(() => view.RemoveWorkflow(Guid.NewGuid()));
                updates.Start();
                // Pumping messages while the worker runs lets any call it marshals onto the
                // window's thread execute; without it such a call would wait until the worker
                // finished.
                while (updates.IsAlive)
                    Application.DoEvents();

                Assert.Equal(Thread.CurrentThread.ManagedThreadId, builtOn);
            }
        }
    }
}
