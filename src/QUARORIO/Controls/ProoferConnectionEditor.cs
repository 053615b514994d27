using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using QUARORIO.CP.Printer;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.Tools.Attributes;
namespace QUARORIO.Controls
{
    /// <summary>
    /// Modal property-grid editor that lets the user pick a known proofer or type an address.
    /// </summary>
    public class ProoferConnectionEditor : GMGUITypeEditor
    {
        #region ## Constants ##
        /// <summary>
        /// Default VerisCtrl port
        /// </summary>
        private const int STD_VERIS_CTRL_PORT = 30208;
        #endregion

        #region ## Variablen ##
        /// <summary>
        /// Dialog to show to the user
        /// </summary>
        private ProoferConnectionEditorCtrl mEditorCtrl;
        #endregion

        #region ## Construktor ##
        /// <summary>
        /// Initializes a new instance of the <see cref="ProoferConnectionEditor"/> class.
        /// </summary>
        public ProoferConnectionEditor()
            : base()
        {
            // One dialog is created per editor and reused for every edit, so earlier choices stay
            // selected. Proofer mode is the initial choice.
            this.mEditorCtrl = new ProoferConnectionEditorCtrl();

            this.mEditorCtrl.RbManual.Checked = false;
            this.mEditorCtrl.RbProofer.Checked = true;
        }
        #endregion

        #region ## methods }
        /// <summary>
        /// Gets the edit style.
        /// </summary>
        /// <param name="context">Required context about the situation that triggered the UITypeEditor.</param>
        /// <returns>
        /// Editor Style that the UITypeEditor uses to edit the object.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the property grid show a button that opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">Required context about the situation that triggered the UITypeEditor.</param>
        /// <param name="provider">An IServiceProvider object from the PropertyGrid that provides additional services for the UITypeEditor.</param>
        /// <param name="value">An object representing the current value of the object, which is being displayed in the PropertyGrid.</param>
        /// <returns>
        /// Returns the new value returned by the UITypeEditor.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Cancelling returns the incoming value unchanged. A value of another type throws
            // InvalidCastException here.
            TcpIpItem retval = (TcpIpItem)value;

            // Dialog closed with OK
            if (this.mEditorCtrl.ShowDialog() == DialogResult.OK)
            {
                // In proofer mode, having no selection returns null, which clears the property.
                if (this.mEditorCtrl.RbProofer.Checked == true)
                {
                    // Retrieve the TcpIp Item from the dialog
                    if (this.mEditorCtrl.CbProofer.SelectedItem == null)
                        retval = null;
                    else
                        retval = (TcpIpItem)((QUARORIOPropertyItem)this.mEditorCtrl.CbProofer.SelectedItem).ItemValue;
                }
                else
                {
                    // A manual entry becomes a new item with the address exactly as typed and
                    // always the default VerisCtrl port.
                    retval = new TcpIpItem();
                    retval.IpAddress = this.mEditorCtrl.TbAdress.Text;
                    retval.IpPort = STD_VERIS_CTRL_PORT;
                }
            }

            return retval;
        }
        #endregion
    }
}
