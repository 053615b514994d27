/*
 * Defines the XML shapes for the external files a model refers to. Contone and dot-proof sections
 * each hold a flat list of gradations, and each gradation is a position plus a Guid. A distortion
 * is carried as plain text and turned into an ExternalFileId when it is read. HpExternalFiles is
 * the root that holds both sections.
 */
using System;
using System.Xml.Serialization;

using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.BasicTools.ExternalFiles;

namespace QUARORIO.PrnShared.HP.L25500.Capabilities
{
	public class HpPattern
	{ 
		[XmlText(Type = typeof(Guid))]
		public Guid Id;
	}

	public class HpDistortion : ICapExternalFile
	{
		private IExternalFileId _id;

		/// <summary>
		/// Reading this before the id has been set, either by deserialization or by assignment,
		/// returns null because _id is still null.
		/// </summary>
		[XmlText(Type = typeof(String))]
		public String SerializationContent
		{
			get
			{
				return _id != null ? _id.ToString() : null;
			}
			set
			{
				_id = new ExternalFileId(value);
			}
		}

		/// <summary>
		/// Excluded from XML, so only SerializationContent round-trips the id. Each value read from
		/// XML replaces the previous id object.
		/// </summary>
		[XmlIgnore]
		public IExternalFileId Id
		{
			get
			{
				return _id;
			}
		}
	}

	public class HpGradation
	{ 
		/// <summary>
		/// With the Gradations lists below, each item serializes as its own element without a
		/// wrapper, e.g. &lt;Gradations pos="2"&gt;…&lt;/Gradations&gt; with the Guid as the
		/// element text.
		/// </summary>
		[XmlAttribute(AttributeName = "pos")]
		public int Position;

		[XmlText(Type = typeof(Guid))]
		public Guid Id;
	} 

	public class HpContone
	{
		[XmlElement(IsNullable = false)]
		public System.Collections.Generic.List<HpGradation> Gradations = new System.Collections.Generic.List<HpGradation>();

		/// <summary>
		/// Starts as an empty HpDistortion rather than null. If it is set to null, it is written as
		/// an xsi:nil element instead of being left out.
		/// </summary>
		[XmlElement(IsNullable = true)]
		public HpDistortion Distortions = new HpDistortion();
	}

	public class HpDotProof
	{ 
		/// <summary>
		/// Starts null, unlike Gradations, which starts as an empty list.
		/// </summary>
		public HpPattern Patterns;

		[XmlElement(IsNullable = false)]
		public System.Collections.Generic.List<HpGradation> Gradations = new System.Collections.Generic.List<HpGradation>();
	}

	public class HpExternalFiles
	{
		/// <summary>
		/// Both sections stay null until they are filled by deserialization or by assignment.
		/// </summary>
		public HpContone Contone;
		public HpDotProof DotProof;
	}
}
