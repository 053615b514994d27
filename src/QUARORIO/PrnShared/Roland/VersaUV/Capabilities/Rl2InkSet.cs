/*
 * An InkSet subtype that XML-serializes as element InkSet in namespace RolandLEC2; the name
 * constructor and the Name override both store the name in the base InkSet.
 */
using System;

using QUARORIO.PrnShared.Printer;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Common;

namespace QUARORIO.PrnShared.Roland.VersaUV.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "RolandLEC2")] 
    public class Rl2InkSet : InkSet
    {
        public Rl2InkSet() { }

        public Rl2InkSet(String name)
        {
            Name = name;
        }

        public override String Name { get { return base.Name; } set { base.Name = value; } }
    }
}
