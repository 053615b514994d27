/*
 * Defines an ink-set option type in both the SCPx300 and SCPx500 capability namespaces, each
 * mapped to an InkSet element in the EpsonSCP XML namespace. All state lives in the base class,
 * and the Name override only forwards to it.
 */
using System.Xml.Serialization;
using QUARORIO.PrnShared.Printer;

namespace QUARORIO.PrnShared.Epson.SCPx300.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "EpsonSCP")]
    public class EpInkSet : QUARORIO.PrnShared.Printer.InkSet
	{
        #region constructor
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; the SCPx300 model also builds
        /// its single supported option with it, so that option's Name is never set here.
        /// </summary>
        public EpInkSet()
		{
		}
		//
		// The MatchingMode.Common must create instances.
		// So this constructor is neccessary.
		public EpInkSet(string name)
		{
			this.Name = name;
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
		#endregion
    }
}

namespace QUARORIO.PrnShared.Epson.SCPx500.Capabilities
{
    [XmlRoot(ElementName = "InkSet", Namespace = "EpsonSCP")]
    public class EpInkSet : QUARORIO.PrnShared.Printer.InkSet
	{
        #region constructor
        public EpInkSet()
		{
		}
		//
		// The MatchingMode.Common must create instances.
		// So this constructor is neccessary.
		public EpInkSet(string name)
		{
			this.Name = name;
		}

		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
		#endregion
    }
}
