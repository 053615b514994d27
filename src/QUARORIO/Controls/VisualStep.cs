using System;
using System.Drawing;
using PropertyChangedEventArgs = QUARORIO.Controls.ImageLayout.PropertyChangedEventArgs;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Every instance raises changes through one static event, so a handler receives changes from
    /// all steps and must use the sender to tell them apart.
    /// </summary>
    public class VisualStep
    {
        #region Events

        /// <summary>
        /// Notified as soon we have a property changed event.
        /// </summary>
        public static event EventHandler<PropertyChangedEventArgs> OnPropertyChanged;

        #endregion

        #region Private Members

        /// <summary>
        /// Handle if step is selected or not.
        /// </summary>
        private bool _selected = false;

        /// <summary>
        /// Holds the current step state.
        /// </summary>
        private QuarorioControlConstants.VisualStepState _state;

        /// <summary>
        /// Holds the step picture.
        /// </summary>
        private Image _picture;

        /// <summary>
        /// Holds the step text.
        /// </summary>
        private string _text = null;

        /// <summary>
        /// Holds the alternate step, if any.
        /// </summary>
        private VisualStep _alternateStep = null;

        #endregion

        #region Public Properties

        /// <summary>
        /// Specify if the step will be visual selected or not.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                // The event is raised on every set, even when the new value equals the old one.
                var oldValue = _selected;
                _selected = value;
                PropertyChanged("Selected", oldValue, value);
            }
        }

        /// <summary>
        /// The current step state.
        /// </summary>
        public QuarorioControlConstants.VisualStepState State
        {
            get
            {
                return _state;
            }
            set
            {
                var oldValue = _state;
                _state = value;
                PropertyChanged("State", oldValue, value);
            }
        }

        /// <summary>
        /// The step picture.
        /// </summary>
        public Image Picture
        {
            get
            {
                return _picture;
            }
            set
            {
                var oldValue = _picture;
                _picture = value;
                PropertyChanged("Picture", oldValue, value);
            }
        }

        /// <summary>
        /// The text to be set to the step.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                var oldValue = _text;
                string newValue = value;

                // Null or empty text is stored as given. Otherwise the two-character sequences
                // backslash-r and backslash-n become real CR and LF, so "A\nB" written with a
                // literal backslash shows as two lines.
                if (!String.IsNullOrEmpty(newValue))
                {
                    newValue = value.Replace("\\r", "\r").Replace("\\n", "\n");
                }

                _text = newValue;
                // Handlers receive the converted text, not the raw value assigned.
                PropertyChanged("Text", oldValue, newValue);
            }
        }

        /// <summary>
        /// The alternate step if any.
        /// </summary>
        public VisualStep AlternateStep
        {
            get
            {
                return _alternateStep;
            }
            set
            {
                var oldValue = _alternateStep;
                _alternateStep = value;
                PropertyChanged("AlternateStep", oldValue, value);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// State keeps its default value, and Picture, Text and AlternateStep stay null.
        /// </summary>
        public VisualStep() { }

        /// <summary>
        /// Fields are set directly, so construction raises no change event. The text gets the same
        /// escape conversion as the Text setter.
        /// </summary>
        public VisualStep(
            QuarorioControlConstants.VisualStepState state,
            Image picture,
            string text,
            VisualStep alternateStep = null)
        {
            _state = state;
            _picture = picture;

            if (!String.IsNullOrEmpty(text))
            {
                _text = text.Replace("\\r", "\r").Replace("\\n", "\n");
            }
            else
            {
                _text = text;
            }

            _alternateStep = alternateStep;
        }

        #endregion

        #region Private Methods

        private void PropertyChanged(string propertyName, object oldValue, object newValue)
        {
            // The event is raised only while at least one handler is subscribed.
            if (OnPropertyChanged != null)
            {
                OnPropertyChanged(this, new PropertyChangedEventArgs(propertyName, oldValue, newValue));
            }
        }

        #endregion
    }
}
