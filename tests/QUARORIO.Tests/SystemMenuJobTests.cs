/*
 * Tests system menu features on a DbSetup database that is made for each test and removed in
 * Dispose. Most tests store something through a pool, a dialog or DbLocalGUI, then read it back
 * through a new pool or a fresh query. That way the result comes from the database and not from
 * the object that wrote it. Dialogs are shown and driven by finding their controls by name. Grid
 * edits go through BeginEdit, the editing control and EndEdit, as a user's edits would.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using CPTools.Pools.Pools;
using QUARORIO.Controls;
using QUARORIO.Controls.PropertyControls.Grid;
using QUARORIO.CP.Dialogs;
using QUARORIO.CPTypes;
using QUARORIO.CPTypes.AppEvent;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Interfaces.RemoteProofing;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.Db;
using Xunit;

namespace QUARORIO.Tests
{
    // System menu: remote sites (RemoteSitePool; a folder site chosen in the add dialog's grid), the history centre's and the channel mapping rule dialog's grids
    // (QUARORIOCustomTable), channel mapping rule sets stored and read back as the rule set list and the workflow's
    // channel mapping page read them.
    [Collection("DbSetup")]
    public class SystemMenuJobTests : IDisposable
    {
        private readonly DbSetupDatabase _database = new DbSetupDatabase("s");

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void RemovedRemoteSiteIsGoneFromANewPool()
        {
            IDbCommon db = new DbLocalGUI(_database.ConnectionString);
            RemoteSitePool pool = new RemoteSitePool(db);
            QUARORIORemoteSite site = new QUARORIORemoteSite { Name = "Site A", FtpServerUrl = "ftp.example.test" };

            Assert.True(pool.UpdateRemoteSitePool(site).Succeeded);
            // Exactly one site must be stored, and it is the one just added.
            Assert.Equal(site.ID, pool.GetAllRemoteSites().Single().ID);
            Assert.True(pool.RemoveRemoteSite(site.ID).Succeeded);

            // A new pool over the same database, so the removal is seen in the stored data and not
            // just in the first pool's state.
            Assert.Empty(new RemoteSitePool(db).GetAllRemoteSites());
        }

        [Fact]
        public void FolderTransferTypeChosenInTheSiteDialogIsSaved()
        {
            // A real, empty folder with a unique name, used as the site's network location.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            var productInfo = new QUARORIO.CPTools.ProductInfo.ProductInfo();
            productInfo.BeginInit(false);
            try
            {
                productInfo.EndInit();
                RemoteSitePool pool = new RemoteSitePool(new DbLocalGUI(_database.ConnectionString));
                using (var dlg = new DefineRemoteSiteDlg(productInfo, pool, new QUARORIORemoteSite { NetworkLocation = folder }, false))
                {
                    dlg.Show();
                    dlg.Controls.Find("textBox1", true).Single().Text = "Folder A";
                    // Lets the dialog handle the name change before the grid is edited.
                    Application.DoEvents();
                    var grid = (PropertyEditorGridView)dlg.Controls.Find("mPropertyEditorGridView", true).Single();
                    int row = 0;
                    // Finds the row whose name column shows AutomaticTransfer; if there is no such
                    // row, the index runs past the grid and the indexer throws.
                    while ("" + grid[1, row].FormattedValue != "AutomaticTransfer")
                    {
                        row++;
                    }

                    grid.Focus();
                    // Column 2 holds the value; the grid needs focus and a current cell before
                    // BeginEdit opens its combo box.
                    grid.CurrentCell = grid[2, row];
                    grid.BeginEdit(true);
                    // The editing control must be a combo box, and the choice is made through its
                    // SelectedValue.
                    Assert.IsType<ComboBoxEditingControl>(grid.EditingControl).SelectedValue = AutomaticTransferType.NetworkLocation;
                    // The edit is committed before Save is clicked.
                    grid.EndEditOutside();
                    ((ToolStrip)dlg.Controls.Find("toolStrip", true).Single()).Items["saveToolStripButton"].PerformClick();
                }

                // Read back through a new pool, by the name typed into the dialog.
                IGMGRemoteSite stored = new RemoteSitePool(new DbLocalGUI(_database.ConnectionString)).GetRemoteSiteByName("Folder A");
                Assert.Equal(AutomaticTransferType.NetworkLocation, stored.AutomaticTransferType);
                Assert.Equal(folder, stored.NetworkLocation);
            }
            finally
            {
                productInfo.CleanUp();
                // Directory.Delete is not recursive here, so the folder must still be empty.
                Directory.Delete(folder);
            }
        }

        [Fact]
        public void GridMapsItsColumnsToASourceSetAfterItsWindowExists()
        {
            using (Form form = new Form())
            {
                QUARORIOCustomTable events = new QUARORIOCustomTable { AutoGenerateColumns = true };
                QUARORIOCustomTable rules = new QUARORIOCustomTable();
                form.Controls.Add(events);
                form.Controls.Add(rules);
                // Shown so that both tables have their windows before they are bound.
                form.Show();

                events.DataSource = new BindingList<AppEvent> { new AppEvent() };
                // The columns are generated from AppEvent's properties.
                Assert.NotEmpty(events.Columns);

                // The rule table generates no columns of its own; its one column is tied to
                // InputChannelName by DataPropertyName.
                rules.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "InputChannelName" });
                rules.DataSource = new BindingSource { DataSource = new List<ChannelMappingRuleDetailsEntity> { new ChannelMappingRuleDetailsEntity { InputChannelName = "Spot1" } } };
                Assert.Equal("Spot1", rules.Rows[0].Cells[0].Value);
                // Under Mono a bound table that never ran a message loop fails to unbind on disposal.
                form.Controls.Clear();
            }
        }

        [Fact]
        public void StoredChannelMappingRuleSetIsReadBack()
        {
            IDbCommon db = new DbLocalGUI(_database.ConnectionString);
            ChannelMappingRuleEntity ruleSet = new ChannelMappingRuleEntity { ID = Guid.NewGuid(), Name = "Spot to cyan", Created = DateTime.Now };
            // The detail points back to its set through RuleSetId.
            ruleSet.RuleMappingDetails.Add(new ChannelMappingRuleDetailsEntity { ID = Guid.NewGuid(), RuleSetId = ruleSet.ID, InputChannelName = "Spot1", AliasName = "Cyan", ActionType = ChannelMappingRuleActionType.ColorRemap, Priority = 1 });
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(ruleSet.GetXml());
            // The set is stored as the XML the entity writes for itself.
            Assert.True(db.AddChannelMappingRuleSet(doc));

            string xml = string.Empty;
            // All stored sets come back as one XML document, filled through ref.
            Assert.True(db.GetChannelMapingRuleSets(ref xml));
            doc.LoadXml(xml);
            ChannelMappingRuleEntity read = new ChannelMappingRuleEntity();
            // The first ChannelMappingRule under the ChannelMappingRules root is the only set
            // stored in this database.
            Assert.True(read.SetXml(doc.SelectSingleNode("ChannelMappingRules/ChannelMappingRule").OuterXml));

            Assert.Equal("Spot to cyan", read.Name);
            Assert.Equal("Cyan", read.RuleMappingDetails.Single().AliasName);
        }

        // Channel mapping rule sets > Add: an action chosen in a rule's Action cell is shown and stored as chosen, a
        // rule whose cell is only passed through keeps its own, and the dialog closes after Save with a cell in edit.
        [Fact]
        public void ActionChosenForARuleIsShownAndStored()
        {
            DbLocalGUI db = new DbLocalGUI(_database.ConnectionString);
            // The database proxy wraps the DbLocalGUI and the system proxy wraps the database and
            // product, so the dialog saves into the test database.
            var database = (QUARORIO.CPTypes.System.ICPDatabase)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPDatabase), db).GetTransparentProxy();
            var product = (QUARORIO.CPTypes.ProductInfo.IProductInfo)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.ProductInfo.IProductInfo)).GetTransparentProxy();
            var system = (QUARORIO.CPTypes.System.ICPSystem)new WorkflowCommandTests.Answering(typeof(QUARORIO.CPTypes.System.ICPSystem), database, product).GetTransparentProxy();
            using (var dlg = new ChannelMappingRuleEditDlg(system, new ChannelMappingRuleEntity(), ChannelMappingRuleDialogMode.New, new List<string>()))
            {
                dlg.Show();
                ToolStrip tools = (ToolStrip)dlg.Controls.Find("toolStrip", true).Single();
                // Two clicks add two rule rows.
                tools.Items["addToolStripButton"].PerformClick();
                tools.Items["addToolStripButton"].PerformClick();
                var grid = (DataGridView)dlg.Controls.Find("dataGridChannelList", true).Single();
                grid.Rows[0].Cells["InputChannelName"].Value = "Spot1";
                grid.Rows[1].Cells["InputChannelName"].Value = "Spot2";
                grid.Rows[1].Cells["AliasName"].Value = "Cyan";
                dlg.Controls.Find("tbRuleSetName", true).Single().Text = "Set 1";

                DataGridViewCell action = grid.Rows[0].Cells["Action"];
                // A new rule starts with the ColorRemap action.
                Assert.Equal("ColorRemap", action.FormattedValue);
                grid.CurrentCell = action;
                grid.BeginEdit(true);
                ((ComboBox)grid.EditingControl).SelectedItem = ChannelMappingRuleActionType.Exclude;
                // EndEdit commits the combo box's choice to the cell.
                grid.EndEdit();
                Assert.Equal("Exclude", action.FormattedValue);
                grid.CurrentCell = grid.Rows[1].Cells["Action"];
                grid.BeginEdit(true);
                // Entering and leaving the cell without choosing anything leaves its action
                // unchanged.
                grid.EndEdit();
                Assert.Equal("ColorRemap", grid.CurrentCell.FormattedValue);
                grid.BeginEdit(true);
                tools.Items["saveToolStripButton"].PerformClick();
            }

            string xml = string.Empty;
            // Read straight from the DbLocalGUI, not through the dialog.
            Assert.True(db.GetChannelMapingRuleSets(ref xml));
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            ChannelMappingRuleEntity read = new ChannelMappingRuleEntity();
            Assert.True(read.SetXml(doc.SelectSingleNode("ChannelMappingRules/ChannelMappingRule").OuterXml));
            // Single also requires exactly one rule for each channel name.
            Assert.Equal(ChannelMappingRuleActionType.Exclude, read.RuleMappingDetails.Single(d => d.InputChannelName == "Spot1").ActionType);
            Assert.Equal(ChannelMappingRuleActionType.ColorRemap, read.RuleMappingDetails.Single(d => d.InputChannelName == "Spot2").ActionType);
        }

        // System > Admin password: the new password typed twice in the dialog is stored, and the next change asks for it.
        [Fact]
        public void PasswordTypedTwiceIsStored()
        {
            // The controller reads and writes the password through the test database.
            var controller = new global::CPTools.Controller.AdminPassword.AdminPasswordController(new DbLocalGUI(_database.ConnectionString));
            using (var dlg = new QuarorioChangePasswordDialog(controller))
            {
                dlg.Show();
                dlg.Controls.Find("_NewPasswordTextBox", true).Single().Text = "secret";
                dlg.Controls.Find("_ConfirmTextBox", true).Single().Text = "secret";
                ((Button)dlg.Controls.Find("btnOk", true).Single()).PerformClick();
            }

            // The stored value is read back through the same controller.
            Assert.Equal("secret", controller.GetCurrentPassword());
            using (var dlg = new QuarorioChangePasswordDialog(controller))
            {
                // Checked on a dialog that is never shown.
                Assert.True(dlg.Controls.Find("_OldPasswordTextBox", true).Single().Enabled);
            }
        }
    }
}
