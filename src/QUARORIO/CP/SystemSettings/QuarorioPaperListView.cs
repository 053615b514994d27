using System.ComponentModel;
using System.Windows.Forms;

namespace QUARORIO.CP.SystemSettings
{
    /// <summary>
    /// Check box list of the media dialogs. When <see cref="ReadOnly"/> is set the user cannot
    /// change the check boxes (checks set by code still apply); while <see cref="Creating"/> is
    /// set the list is being filled and raises no ItemCheck or ItemChecked events.
    /// </summary>
    public class QuarorioPaperListView : ListView
    {
        private bool _readOnly;
        private bool _creating;
        private bool _spaceDown;
        private bool _restoring;
        private CheckState _decided;

        /// <summary>
        /// Gets or sets whether the user is kept from changing the check boxes.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Gets or sets whether the list is being filled; check changes then raise no events.
        /// </summary>
        [DefaultValue(false)]
        public bool Creating
        {
            get { return _creating; }
            set { _creating = value; }
        }

        protected override void OnItemCheck(ItemCheckEventArgs ice)
        {
            if (_restoring)
                return;
            // A check change made while a mouse button or the space key is down comes from the
            // user.
            if (_readOnly && (Control.MouseButtons != MouseButtons.None || _spaceDown))
                ice.NewValue = ice.CurrentValue;
            if (!_creating)
                base.OnItemCheck(ice);
            _decided = ice.NewValue;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            // Mono's ListViewItem.Checked takes the value it was set to, not the NewValue the
            // ItemCheck handlers left (a locked item, a read-only list): the item is set back to
            // that value, with no events.
            if (e.Item.Checked != (_decided == CheckState.Checked))
            {
                _restoring = true;
                e.Item.Checked = _decided == CheckState.Checked;
                _restoring = false;
            }
            else if (!_creating && !_restoring)
                base.OnItemChecked(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
                _spaceDown = true;
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
                _spaceDown = false;
            base.OnKeyUp(e);
        }
    }
}
