using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Resources = QUARORIO.Localized.Resources.Properties.Resources;

namespace QUARORIO.CP.GUIElements
{
    /// <summary>
    /// General page of the media details: name, printer types, sizes, activation status and
    /// owner of the selected medium.
    /// </summary>
    public class MediaFastAreaGeneral : DetailsFastAreaGeneral
    {
        private readonly Label _printers;
        private readonly Label _sizes;
        private readonly Label _activationStatus;
        private readonly Label _owner;

        public MediaFastAreaGeneral()
        {
            _printers = AddGroup(Resources.GUIElements_MediaFastAreaGeneral_Printer);
            _sizes = AddGroup(Resources.GUIElements_MediaFastAreaGeneral_Sizes);
            _activationStatus = AddGroup(Resources.FastArea_ActivationStatusGroupBoxTitle);
            _owner = AddGroup("Owner");
        }

        /// <summary>
        /// The name of the medium (not the control's name).
        /// </summary>
        public new string Name
        {
            get { return ItemName; }
            set { ItemName = value; }
        }

        /// <summary>
        /// The printer types of the medium, one a line.
        /// </summary>
        public List<string> Printers
        {
            set { SetValue(_printers, value == null ? string.Empty : string.Join(Environment.NewLine, value)); }
        }

        public string Sizes
        {
            set { SetValue(_sizes, value); }
        }

        public string ActivationStatus
        {
            set { SetValue(_activationStatus, value); }
        }

        public string Owner
        {
            set { SetValue(_owner, value); }
        }
    }
}
