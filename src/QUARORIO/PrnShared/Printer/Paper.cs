/*
 * Paper description serialized under a Paper root in the PrnTypes namespace, with the matte flag
 * written as a MatteBlack element and copies made through Clone.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using System.Diagnostics.CodeAnalysis;

using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Printer
{
    [XmlRoot(ElementName="Paper", Namespace="PrnTypes")]
    public class Paper : QUARORIO.PrnShared.Api.Capabilities.ICapPaper, ICloneable
    {
        #region Properties

        Guid _id;
        string _name;
        bool _matte;

        public Guid Id { get { return _id; } set { _id = value; } }

        public string Name { get { return _name; } set { _name = value; } }

        [XmlElement(ElementName = "MatteBlack")]
        public virtual bool Matte { get { return _matte; } set { _matte = value; } }
    
        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies the Guid, the name reference and the flag; string is immutable
        /// and the others are values, so the copy shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
        #endregion Properties
    }
}
