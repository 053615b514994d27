using System;

namespace QUARORIO.Caching.Attributes
{
    /// <summary>
    /// This attribute indicates that the underlieing class is an implementation of the ICombinedImagePostProcessor
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class CombinedImagePostProcessorAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the active dependet on the two possible values of the attribute
        /// </summary>
        public bool Active 
        {
            get { return _active; }
            set { _active = value; }
        }
        /// <summary>
        /// Defaults to true when the attribute is applied without setting Active.
        /// </summary>
        private bool _active = true;
    }
}
