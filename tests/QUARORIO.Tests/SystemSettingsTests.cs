using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Controls.PropertyControls.Grid;
using QUARORIO.CPTypes.RemoteProofing;
using QUARORIO.Tools.Attributes;
using Xunit;

namespace QUARORIO.Tests
{
    // System settings are set through the property grid: a value typed into a text row's editing
    // control and committed with Enter (EndEditOutside) reaches the object, as in the remote site dialog.
    public class SystemSettingsTests
    {
        // Shows the object in a property editor on the form and opens the value cell of the first row that fits.
        private static PropertyEditorGridView BeginEditingValue(Form form, object shown, System.Predicate<DataGridViewRow> fits)
        {
            var editor = new PropertyEditor { Dock = DockStyle.Fill };
            form.Controls.Add(editor);
            form.Show();
            editor.PropertyObject = shown;
            Application.DoEvents();
            var grid = (PropertyEditorGridView)typeof(PropertyEditor)
                .GetField("mPropertyEditorGridView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
            int row = 0;
            while (!fits(grid.Rows[row]))
            {
                row++;
            }

            grid.Focus();
            grid.CurrentCell = grid[2, row];
            grid.BeginEdit(true);
            return grid;
        }

        [Fact]
        public void ValueTypedIntoTheGridIsWrittenToTheObject()
        {
            var site = new QUARORIORemoteSite();
            using (var form = new Form { Width = 600, Height = 900 })
            {
                PropertyEditorGridView grid = BeginEditingValue(form, site, row => "" + row.Cells[1].FormattedValue == "FtpServerUrl");
                var box = Assert.IsType<TextBoxEditingControl>(grid.EditingControl);
                box.Text = "ftp.example.org";
                grid.EndEditOutside();

                Assert.Equal("ftp.example.org", site.FtpServerUrl);
            }
        }

        public class LogoSettings
        {
            [Editor("System.Windows.Forms.Design.FileNameEditor, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
            [QUARORIODisplay("Logo", "Logo", "Logo image")]
            public string Logo { get; set; }
        }

        // A logo file inside a hidden folder is shown by its name only; opening and leaving its
        // cell must still write the whole path back.
        [Fact]
        public void LogoPathInHiddenFolderIsKeptWhenItsCellIsEdited()
        {
            string folder = Path.Combine(Path.GetTempPath(), ".logos");
            Directory.CreateDirectory(folder);
            string logo = Path.Combine(folder, "logo.png");
            var settings = new LogoSettings { Logo = logo };
            using (var form = new Form { Width = 600, Height = 900 })
            {
                PropertyEditorGridView grid = BeginEditingValue(form, settings, row => row is PropertyGridFileFolderRow);
                Assert.IsType<FileFolderEditingControl>(grid.EditingControl);
                grid.EndEditOutside();

                Assert.Equal(logo, settings.Logo);
            }
        }
    }
}
