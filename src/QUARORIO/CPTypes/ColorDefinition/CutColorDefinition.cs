/*
 * Adds cut settings, a description and an enabled flag, to a color definition; Convert selects
 * this class for elements whose CutDescription has content.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.BasicTypes.Types;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CPTypes.ColorDefinition
{
    [Serializable]
    public class CutColorDefinition : ColorDefinition, ICutColorDefinition
    {
        private string _cutDescription;
        /// <summary>
        /// Cutting stays on unless a source or setter turns it off.
        /// </summary>
        private bool _cutEnabled = true;

        public CutColorDefinition()
        {
        }

        /// <summary>
        /// Copies the base settings, then the cut description and flag.
        /// </summary>
        public CutColorDefinition(ICutColorDefinition source)
            : base(source)
        {
            this._cutDescription = source.CutDescription;
            this._cutEnabled = source.CutEnabled;
        }

        /// <summary>
        /// Copies only the base settings, leaving CutDescription null and CutEnabled true.
        /// </summary>
        public CutColorDefinition(IColorDefinitionAdmin source)
            : base(source)
        {
        }

        public string CutDescription
        {
            get
            {
                return this._cutDescription;
            }

            set
            {
                this._cutDescription = value;
            }
        }

        public bool CutEnabled
        {
            get
            {
                return this._cutEnabled;
            }

            set
            {
                this._cutEnabled = value;
            }
        }
    }
}
