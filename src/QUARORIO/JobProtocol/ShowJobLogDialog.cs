/*
 * Shows an XML job log as a fully expanded TreeView and lets the user save the same document as a
 * file. Init has to run before the export button is used, because it is the only place that stores
 * the document. The system object passed in is used only to look up a default folder for the save
 * dialog. Pressing Escape closes the dialog.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Xml;

using QUARORIO.Tools.ControlUtilties;
using QUARORIO.CPTypes.System;
using QUARORIO.Localized.Resources;

namespace QUARORIO.JobProtocol
{
    [ExcludeFromCodeCoverage]
    public partial class ShowJobLogDialog : Form
    {
        #region fields

        private const string XML_STR = "xml";
        private const string DASH_STR = "-";
        private const string JOB_LOG_STR = "joblog";

        /// <summary>
        /// Becomes the part of the suggested file name after the date; it stays "joblog" unless the
        /// three-argument Init sets it.
        /// </summary>
        private String _exportFilenamePart = JOB_LOG_STR;
        private ICPSystem _cpSystem;
        private XmlDocument _jobLogXmlDoc;

        #endregion

        #region constructor
        public ShowJobLogDialog(ICPSystem cpSystem)
        {
            InitializeComponent();
            _cpSystem = cpSystem;
            QATools.Namer.ApplyTo(this);
        }

        #endregion

        #region public methodes

        
        /// <summary>
        /// Sets the window title and the export file name part, then builds the tree like the
        /// one-argument overload.
        /// </summary>
        public void Init(XmlDocument iJobProtocolXml, String wbarText, String exportFilenamePart)
        {
            this.Text = wbarText;
            _exportFilenamePart = exportFilenamePart;
            Init(iJobProtocolXml);
        }

        public void Init(XmlDocument iJobProtocolXml)
        {
            _jobLogXmlDoc = iJobProtocolXml;
            _treeView.Nodes.Clear();
            _treeView.Nodes.Add(new TreeNode(iJobProtocolXml.DocumentElement.Name));

            TreeNode tNode = new TreeNode();
            // This is always true right after the Add, so the root always gets filled and
            // expanded.
            if (_treeView.Nodes.Count > 0)
            {
                tNode = _treeView.Nodes[0];
                AddNode(iJobProtocolXml.DocumentElement, tNode);

                _treeView.ExpandAll();
            }
        }
        #endregion

        #region private methodes

        /// <summary>
        /// Mirrors XML child nodes recursively. Each child first gets its Name as its label, so a
        /// text node starts as "#text". It then takes the trimmed text when the recursion reaches
        /// it, so &lt;Job&gt;abc&lt;/Job&gt; shows as Job with child abc. An element with no
        /// children gets a placeholder child "n.n.". Attributes are not shown, because ChildNodes
        /// does not contain them.
        /// </summary>
        private void AddNode(XmlNode inXmlNode, TreeNode inTreeNode)
        {
            if (inXmlNode.HasChildNodes)
            {
                XmlNode xNode;
                TreeNode tNode;
                XmlNodeList nodeList = inXmlNode.ChildNodes;
                for (int i = 0; i <= nodeList.Count - 1; i++)
                {
                    xNode = inXmlNode.ChildNodes[i];
                    inTreeNode.Nodes.Add(new TreeNode(xNode.Name));
                    // The index matches the child just added, because each tree node is new and
                    // starts empty.
                    tNode = inTreeNode.Nodes[i];
                    AddNode(xNode, tNode);
                    tNode.Expand();
                }
            }
            else
            {
                if (inXmlNode.NodeType == XmlNodeType.Text)
                {
                    inTreeNode.Text = inXmlNode.OuterXml.Trim();
                }
                if (inXmlNode.NodeType == XmlNodeType.Element)
                {
                    inTreeNode.Nodes.Add(new TreeNode("n.n."));
                    inTreeNode.Text = inXmlNode.Name;
                }
            }
        }
        
        /// <summary>
        /// Export Joblog to a xml-file
        /// </summary>
        private void mExportLogFileButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.AddExtension = true;
            saveFileDialog.Filter = QUARORIO.Localized.Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_SaveFileDialog_Filter;
            saveFileDialog.DefaultExt = XML_STR;

            DateTime timeStamp = DateTime.Now;
            // Builds a suggested name of the form yyyy_MM_dd-joblog from the local date and the
            // configured part.
            string datetimeString = string.Format("{0:0000}_{1:00}_{2:00}-" + 
                                                  _exportFilenamePart,
                                                  timeStamp.Year, timeStamp.Month, timeStamp.Day);

            saveFileDialog.FileName = datetimeString;
            saveFileDialog.Title = String.Format(QUARORIO.Localized.Resources.Properties.Resources.LabelPageCtrl_TreeNode_TitleValuePair,
                                                 QUARORIO.Localized.Resources.Properties.Resources.GUIElements_JobDetailsBaseInfo_SaveFileDialog_Title,
                                                 saveFileDialog.Title);
            QUARORIO.Db.IDbCommon cdbCommon = _cpSystem.SystemDB.DBCommon;

            string pathVariableName = "*FileSystem*";
            string pathValue = String.Empty;

            // The default folder is used only when the database is present and the lookup
            // succeeds; otherwise the dialog keeps its own default.
            if (cdbCommon != null && cdbCommon.ReadDbInfo("CPPathVariable", pathVariableName, out pathValue))
            {
                saveFileDialog.InitialDirectory = pathValue;
            }

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                _jobLogXmlDoc.Save(saveFileDialog.FileName);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // The key is still passed on to the base handler after the close request.
                this.Close();
            }
            
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion
    }
}
