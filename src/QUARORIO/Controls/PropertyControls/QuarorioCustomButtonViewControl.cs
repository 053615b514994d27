using System.ComponentModel;

namespace QUARORIO.Controls.PropertyControls
{
    /// <summary>
    /// <see cref="QuarorioButtonViewControl"/> with its own text and position in the value column,
    /// whose button is disabled while the property page is read-only.
    /// </summary>
    public class QuarorioCustomButtonViewControl : QuarorioButtonViewControl
    {
        private bool _readOnly;

        /// <summary>
        /// Gets or sets whether the button is disabled.
        /// </summary>
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                _readOnly = value;
                if (StartBtn != null)
                    StartBtn.Enabled = !value;
            }
        }
    }
}
