/*
 * Contract for a control that shows a collection of warning descriptions, with color, width,
 * indent and font settings, and calls to hide messages and update the descriptions.
 */
using QUARORIO.CPTypes;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;


namespace QUARORIO.Controls
{
    public interface IWarningControl
    {
        /// <summary>
        /// Content visibility makes the Windows Forms designer serialize the collection's items,
        /// since the property itself has no setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Gets the collection of items displayed by the current warning control.")]
        [EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor , System.Design", typeof(UITypeEditor))]
        Collection<IWarningDescription> WarningDescriptions { get; }

        Color ButtonColor { get; set; }
        int ButtonAreaWidth { get; set; }
        Color LeftAreaColor { get; set; }
        int UpDownButtonsIndent { get; set; }
        Font MessageTextFont { get; set; }

        void HideMessages();
        void UpdateDescriptions();
    }

}
