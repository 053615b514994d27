/*
 * Defines a grid row that holds no value of its own: Value always reads null and drops writes,
 * while Collapsed and EditControl are kept in plain fields for the grid to read and set.
 */
namespace QUARORIO.Controls.PropertyControls.Grid
{
    public class PropertyGridGroupRow : PropertyGridRow
    {
        private bool _collapsed;
        private BaseEditControl _editControl;

        [System.ComponentModel.Browsable(false)]
        public bool Collapsed
        {
            get { return _collapsed; }
            set { _collapsed = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public override BaseEditControl EditControl
        {
            get { return _editControl; }
            set { _editControl = value; }
        }

        public override object Value
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public PropertyGridGroupRow()
            : base()
        {
        }

        protected override void SetDefaultValue()
        {
            // Each row gets a fresh object, equal by reference to no other value.
            DefaultValue = new object();
        }
    }
}
