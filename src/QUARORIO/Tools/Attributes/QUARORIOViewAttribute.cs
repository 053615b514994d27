/*
 * Holds how one property is shown in a view: a view type name, a layout width whose unit depends
 * on a pixel flag, a free parameter string, and optionally a resource type with keys for display
 * and tooltip text. All values are fixed at construction and exposed only through getters. The
 * class does not read the resources itself; it only stores the type and keys.
 */
using System;

namespace QUARORIO.Tools.Attributes
{
    /// <summary>
    /// QUARORIO Attributes
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class QUARORIOViewAttribute : QUARORIOAttribute
    {
        #region Variables
        private string _quarorioViewType;
        private bool _isWidthInPixels;
        /// <summary>
        /// The width is in pixels only when _isWidthInPixels is true; this class does not fix the
        /// unit in the other case.
        /// </summary>
        private int _layoutWidth;
        private string _quarorioViewParams;
        /// <summary>
        /// The resource type and both search keys stay null when the four-argument constructor is
        /// used.
        /// </summary>
        private Type _resourceType;
        private string _displayTextSearchValue;
        private string _toolTipTextSearchValue;
        #endregion

        public string ToolTipTextSearchValue
        {
            get { return _toolTipTextSearchValue; }
        }

        public string QuarorioViewType
        {
            get { return _quarorioViewType; }
        }

        public bool IsWidthInPixels
        {
            get { return _isWidthInPixels; }
        }

        public int LayoutWidth
        {
            get { return _layoutWidth; }
        }

        public string QuarorioViewParams
        {
            get { return _quarorioViewParams; }
        }

        public Type ResourceType
        {
            get { return _resourceType; }
        }

        public string DisplayTextSearchValue
        {
            get { return _displayTextSearchValue; }
        }

        #region Properties

        #endregion

        #region [Con]Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="quarorioViewType">the view type</param>
        /// <param name="isWidthInPixels">true when the width is given in pixels</param>
        /// <param name="layoutWidth">the layout width</param>
        /// <param name="quarorioViewParams">the view parameters</param>
        public QUARORIOViewAttribute(string quarorioViewType, bool isWidthInPixels, int layoutWidth, string quarorioViewParams)
        {
            _quarorioViewType = quarorioViewType;
            _isWidthInPixels = isWidthInPixels;
            _layoutWidth = layoutWidth;
            _quarorioViewParams = quarorioViewParams;
        }

        /// <summary>
        /// Works like the four-argument constructor and also stores the resource type plus the keys
        /// for the display and tooltip texts looked up in it.
        /// </summary>
        public QUARORIOViewAttribute(string quarorioViewType, bool isWidthInPixels, int layoutWidth, string quarorioViewParams, Type resourceType, string displayTextSearchValue, string toolTipTextSearchValue)
        {
            _quarorioViewType = quarorioViewType;
            _isWidthInPixels = isWidthInPixels;
            _layoutWidth = layoutWidth;
            _quarorioViewParams = quarorioViewParams;
            _resourceType = resourceType;
            _displayTextSearchValue = displayTextSearchValue;
            _toolTipTextSearchValue = toolTipTextSearchValue;
        }
        #endregion

        #region Methods
        #endregion
    }
}
