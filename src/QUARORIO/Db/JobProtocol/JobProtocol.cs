/*
 * Parses job protocol XML into a JobProtocol holding a version, a job ID and its entries. Create
 * first adds assembly, type and XML namespace attributes to each bare JobProtocol and Entry
 * opening tag. It then hands the text to a generic serializer and returns failures as an error
 * result instead of throwing.
 */
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace QUARORIO.Db.JobProtocol
{
	[ComVisible(false)]
	[Serializable]
	public class JobProtocol
	{
		public static IQuarorioResult Create(string xml, out JobProtocol protocol)
		{
			protocol = null;

			try
			{
				// Only exact, attribute-free opening tags are rewritten, so a tag that already has
				// attributes or extra whitespace passes through unchanged. A null xml throws here
				// and comes back as an error result.
				string recovered = xml.Replace("<JobProtocol>",
				                               "<JobProtocol assembly=\"QUARORIO.DbLight\" type=\"QUARORIO.Db.JobProtocol.JobProtocol\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");

				recovered = recovered.Replace("<Entry>",
				                              "<Entry assembly=\"QUARORIO.DbLight\" type=\"QUARORIO.Db.JobProtocol.Entry\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");

				// If the serializer yields another type, the cast throws, the exception is caught,
				// and protocol stays null.
				protocol = (JobProtocol)GenericXmlTypeClassSerializer.LoadXmlFromString(recovered);
			}
			catch (Exception ex)
			{
				return QuarorioResultFactory.GetErrorFromException(ex);
			}

			return QuarorioResultFactory.GetSuccess();
		}

		private string _version;

		public string Version
		{
			get => _version;
			set => _version = value;
		}

		private Guid _jobID;

		public Guid JobID
		{
			get => _jobID;
			set => _jobID = value;
		}

		private List<Entry> _entries;

		[System.Xml.Serialization.XmlIgnore]
		public Entry[] Entries
		{
			// _entries starts null, so this getter throws until the setter has run. The setter
			// copies the array into a new list, and a null value throws from AddRange.
			get => _entries.ToArray();
			set
			{
				_entries = new List<Entry>();
				_entries.AddRange(value);
			}
		}

		private Entry _entry;

		public Entry Entry
		{
			get => _entry;
			set => _entry = value;
		}
	}
}
