/*
 * Holds one named color with its screen Color, CMYK and Lab values and its color definition, plus
 * selection and on-screen rectangle state, and wraps such items in event arguments. An item is
 * either built complete or built from a name alone and filled in later by Load, and IsLoaded tells
 * the two states apart.
 */
using System;
using System.Drawing;
using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.Colors
{
    /// <summary>
    /// Carries one color item to event handlers; the item is fixed at construction, and the
    /// constructor does not check it for null.
    /// </summary>
    public class ColorItemEventArgs : EventArgs
    {
        private IColorItem _colorItem;
        public ColorItemEventArgs(IColorItem colorItem)
        {
            _colorItem = colorItem;
        }

        /// <summary>
        /// Gets a color item with details for the corresponding color.
        /// </summary>
        public IColorItem ColorItem
        {
            get
            {
                return _colorItem;
            }
        }
    }

    public class ColorItem : IColorItem, ILoaded, ISelectable
    {
        string _name = "";
        Color _color = Color.Empty;
        CMYK _cmyk;
        Lab _lab;
        IColorDefinitionAdmin _colorDef;
        Rectangle _rectangle;
        bool _selected;
        bool _isLoaded;

        /// <summary>
        /// Builds a complete item, so IsLoaded starts true.
        /// </summary>
        public ColorItem(string name, Color color, CMYK cmyk, Lab lab, IColorDefinitionAdmin colorDef)
        {
            _name = name;
            _color = color;
            _cmyk = cmyk;
            _lab = lab;
            _colorDef = colorDef;
            _rectangle = new Rectangle();
            _isLoaded = true;
        }

        /// <summary>
        /// Builds a name-only placeholder: Color stays Color.Empty, the other values keep their
        /// defaults, and IsLoaded stays false until Load is called.
        /// </summary>
        public ColorItem(String name)
        {
            _rectangle = new Rectangle();
            _name = name;
        }

        #region IColorItem Members
        public string ColorName
        {
            get 
            {
                return _name; 
            }
        }
        public System.Drawing.Color Color
        {
            get 
            {
                return _color; 
            }
        }
        public CMYK CMYK
        {
            get 
            {
                return _cmyk; 
            }
        }
        public Lab Lab
        {
            get 
            {
                return _lab; 
            }
        }
        public QUARORIO.Caching.Interfaces.IColorDefinitionAdmin ColorDef
        {
            get
            {
                return _colorDef;
            }
        }
        /// <summary>
        /// Write-only; the state is read back through IsSelected.
        /// </summary>
        public bool Select
        {
            set
            {
                _selected = value;
            }
        }
        public bool IsSelected
        {
            get
            {
                return _selected;
            }
        }
        public System.Drawing.Rectangle Rectangle
        {
            get
            {
                return _rectangle;
            }
            set
            {
                _rectangle = value;
            }
        }
        #endregion

        #region ILoaded Members
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
        }

        /// <summary>
        /// Fills in or overwrites every value except the name and marks the item loaded; calling it
        /// again replaces the earlier values.
        /// </summary>
        public void Load(System.Drawing.Color color, CMYK cmyk, Lab lab, QUARORIO.Caching.Interfaces.IColorDefinitionAdmin colorDef)
        {
            _color = color;
            _cmyk = cmyk;
            _lab = lab;
            _colorDef = colorDef;
            _isLoaded = true;
        }

        #endregion
    }
}
