namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// Arguments of the change event of a button view control: the name of the control, which is
    /// the name of the property its click sets.
    /// </summary>
    public class QuarorioButtonViewControlEventDescription
    {
        private readonly string _controlName;

        /// <summary>
        /// Initializes a new instance of the <see cref="QuarorioButtonViewControlEventDescription"/> class.
        /// </summary>
        /// <param name="controlName">The name of the clicked view control.</param>
        public QuarorioButtonViewControlEventDescription(string controlName)
        {
            _controlName = controlName;
        }

        /// <summary>
        /// Gets the name of the clicked view control.
        /// </summary>
        public string ControlName
        {
            get { return _controlName; }
        }
    }
}
