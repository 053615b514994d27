/*
 * Holds a crop rectangle given by two x bounds and two y bounds, a flag for whether that area is
 * used, and a paper tint area kind. It is serialized to XML under a "Crop" root, with the element
 * names set by attributes. An instance starts from the Reset defaults, from explicit values, or as
 * a copy of another instance.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Caching.JobElements
{
    /// <summary>
    /// Crop data
    /// </summary>
    [Serializable]
    [XmlRoot("Crop")]
    public class Clip
    {
        #region fields

        protected bool _useArea;
        protected double _x0;
        protected double _x1;
        protected double _y0;
        protected double _y1;
        protected PaperTintAreaType _paperTintAreaType;

        #endregion

        #region ctors

        public Clip()
        {
            // XmlSerializer needs this parameterless constructor. Starting from the Reset defaults
            // means an element missing from the XML keeps a zero bound, false, or NoPaperTintArea.
            this.Reset();
        }

        /// <summary>
        /// This constructor does not set the paper tint area kind, so it keeps its enum default
        /// value rather than the one Reset assigns.
        /// </summary>
        public Clip(bool useArea, double x0, double x1, double y0, double y1)
        {
            this._useArea = useArea;
            this._x0 = x0;
            this._x1 = x1;
            this._y0 = y0;
            this._y1 = y1;
        }

        public Clip(double x0, double x1, double y0, double y1, PaperTintAreaType paperTintAreaType)
            : this(false, x0, x1, y0, y1)
        {
            _paperTintAreaType = paperTintAreaType;
        }

        public Clip(Clip source)
        {
            // Copies all six values from source into this new instance.
            this._useArea = source.UseArea;
            this.X0 = source.X0;
            this.X1 = source.X1;
            this.Y0 = source.Y0;
            this.Y1 = source.Y1;
            this.PaperTintAreaType = source.PaperTintAreaType;
        }
        #endregion
        [XmlElement("UseArea")]
        public bool UseArea
        {
            get { return _useArea; }
            set { _useArea = value; }
        }

        [XmlElement("x0")]
        public double X0
        {
            get { return this._x0; }
            set { this._x0 = value; }
        }

        [XmlElement("x1")]
        public double X1
        {
            get { return this._x1; }
            set { this._x1 = value; }
        }

        [XmlElement("y0")]
        public double Y0
        {
            get { return this._y0; }
            set { this._y0 = value; }
        }

        [XmlElement("y1")]
        public double Y1
        {
            get { return this._y1; }
            set { this._y1 = value; }
        }

        [XmlElement("PaperTintAreaType")]
        public PaperTintAreaType PaperTintAreaType
        {
            get { return _paperTintAreaType; }
            set { _paperTintAreaType = value; }
        }

        public void Reset()
        {
            // Restores every field to its default value; the parameterless constructor depends on
            // this.
            this._useArea = false;
            this._x0 = 0;
            this._x1 = 0;
            this._y0 = 0;
            this._y1 = 0;
            this._paperTintAreaType = PaperTintAreaType.NoPaperTintArea;
        }
    }
}
