/*
 * Builds a fresh DbSetup database and a CPSystem over its connection string. The test stores a
 * hotfolder and a workflow linked to it through the system's database interface. It then calls the
 * private PrepareWorkflowDataXml to write the merged data to a temporary XML file and transforms
 * that with the CP05WF2Html stylesheet into a temporary HTML file. The HTML must name both the
 * workflow and the hotfolder. Dispose shuts the system down before it removes the files and the
 * database.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using QUARORIO.CP;
using QUARORIO.CP.Reports;
using QUARORIO.Types;
using QUARORIO.Workflow;
using Xunit;

namespace QUARORIO.Tests
{
    // Workflow report (AppForm menu → WorkflowReportGenerator.Generate): the workflows and hotfolders in a DbSetup-created
    // database are merged (PrepareWorkflowDataXml) and turned into HTML with the CP05WF2Html stylesheet. Generate asks for the
    // file in a SaveFileDialog and opens a browser, so the test runs the two steps between them.
    [Collection("DbSetup")]
    public class WorkflowReportTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("w");
        /// <summary>
        /// GUIDs make both file names unique, so parallel or repeated runs don't overwrite each
        /// other's report.
        /// </summary>
        private readonly string _xml = Path.Combine(Path.GetTempPath(), "wfreport" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly string _html = Path.Combine(Path.GetTempPath(), "wfreport" + Guid.NewGuid().ToString("N") + ".html");
        private readonly CPSystem _system;

        public WorkflowReportTests()
        {
            _system = new CPSystem(new QUARORIO.CPTools.ProductInfo.ProductInfo(), Application.StartupPath, null, null, null, _database.ConnectionString);
        }

        public void Dispose()
        {
            // The system is cleaned up and disposed before the database it connects to, which is
            // disposed last.
            _system.CleanUp();
            _system.DisposeForTest();
            foreach (string f in new[] { _xml, _html }) File.Delete(f);
            _database.Dispose();
        }

        [Fact]
        public void ReportNamesTheWorkflowAndItsHotfolder()
        {
            IHotfolder hotfolder = WorkflowStructureFactory.CreateHotfolder();
            hotfolder.Name = "Coated hotfolder";
            hotfolder.SetPath(Path.Combine(Path.GetTempPath(), "coated"));
            Assert.True(_system.SystemDB.DBGUI.SetHotfolder(hotfolder.ID, hotfolder));
            // The workflow refers to its hotfolder by ID, and that link is what lets the report
            // show the hotfolder's name under the workflow.
            var workflow = new WorkflowDef { Name = "Coated workflow", Hotfolder = hotfolder.ID };
            Assert.True(_system.SystemDB.DBGUI.SetWorkflow(workflow.ID, workflow));

            var generator = new WorkflowReportGenerator(_system);
            // PrepareWorkflowDataXml is private, so reflection runs it directly with the XML path,
            // bypassing the save dialog.
            typeof(WorkflowReportGenerator).GetMethod("PrepareWorkflowDataXml", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(generator, new object[] { _xml });
            var xsl = new XslCompiledTransform();
            // The stylesheet is a string resource, so it is loaded through a reader over that
            // string instead of from a file.
            xsl.Load(new XmlTextReader(new StringReader(QUARORIO.CP.Properties.Resources.CP05WF2Html)));
            // Disposing the writer closes and flushes the HTML file before it is read back below.
            using (XmlWriter writer = XmlWriter.Create(_html))
                xsl.Transform(new XPathDocument(_xml), writer);

            string html = File.ReadAllText(_html);
            Assert.Contains("Workflow: Coated workflow", html);
            Assert.Contains("Coated hotfolder", html);
        }
    }
}
