using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Service provider for the custom type editors of the property editor: it offers the editor
    /// service, which shows an editor's dialog modally or its drop down control in a pop-up
    /// window at the mouse position.
    /// </summary>
    public class QUARORIOServiceProvider : IServiceProvider, IWindowsFormsEditorService
    {
        private Form _dropDownForm;

        /// <summary>
        /// The editor service for <see cref="IWindowsFormsEditorService"/>, nothing else.
        /// </summary>
        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IWindowsFormsEditorService) ? this : null;
        }

        /// <summary>
        /// Shows the editor's dialog modally.
        /// </summary>
        public DialogResult ShowDialog(Form dialog)
        {
            return dialog.ShowDialog();
        }

        /// <summary>
        /// Shows the editor's control in a pop-up window until <see cref="CloseDropDown"/> is
        /// called or the window is closed.
        /// </summary>
        public void DropDownControl(Control control)
        {
            using (Form form = new Form())
            {
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.Manual;
                form.ClientSize = control.Size;
                form.Location = Control.MousePosition;
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);

                _dropDownForm = form;
                try
                {
                    form.ShowDialog();
                }
                finally
                {
                    form.Controls.Remove(control);
                    _dropDownForm = null;
                }
            }
        }

        /// <summary>
        /// Closes the pop-up window of <see cref="DropDownControl"/>.
        /// </summary>
        public void CloseDropDown()
        {
            if (_dropDownForm != null)
                _dropDownForm.Close();
        }
    }
}
