/*
 * Binds the MiUjfModel XML element to the shared Model, reading papers and print modes as UJF
 * types and adding the model's color modes and per-paper color-mode lists.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Mimaki.UJF706
{
    [XmlRoot(ElementName = "MiUjfModel", Namespace = "Mimaki")]
    public class MiUjfModel : Model
    {
        /// <summary>
        /// Each entry lists color-mode Guids for one paper; MiUjfPrinting turns them into indexes
        /// into ColorModes.
        /// </summary>
        [XmlElement(ElementName = "PaperColorModes", Namespace = "PrnTypes")]
        public PaperColorModes[] PaperColorModes;

        public override string Name
        {
            get { return base.Name; } 
            set { base.Name = value; } 
        }

        [XmlElement(ElementName = "Paper", Type = typeof(MiUjfPaper))]
        public override Printer.Paper[] Papers
        {
            get { return base.Papers; } 
            set { base.Papers = value; } 
        }

        [XmlElement(ElementName = "PrintMode", Type = typeof(MiUjfPrintMode))]
        public override PrintMode[] PrintModes
        {
            get { return base.PrintModes; } 
            set { base.PrintModes = value; } 
        }

        private MiUjfColorMode[] _colorModes;

        /// <summary>
        /// Written as repeated ColorMode elements with no wrapping element.
        /// </summary>
        [XmlElement(ElementName = "ColorMode", Type = typeof(MiUjfColorMode))]
        public MiUjfColorMode[] ColorModes
        {
            get { return _colorModes; } 
            set { _colorModes = value; } 
        }

    }

}
