/*
 * Holds one standard-details row as a bucket item. It reads the standard, version, MX and ICC XML
 * and creator from a DataRow, and takes link count, conversion count and container from the
 * caller. CreateKey groups items by standard, version and a profile part that GetProfileInfo
 * derives, and CompareTo ranks items that share a key. GetProfileInfo prefers a non-zero MX
 * checksum, first Contone and then DotProof. It falls back to the ICC input profile's file size,
 * and otherwise yields a fresh random GUID so the item shares its key with no other.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;

using QUARORIO.Tools.XML;

namespace DbSetup.Migration.Data
{
	internal class StandardDetailItem : BucketItem, IComparable
	{
		/// <summary>
		/// For example, standard S, version "2" and profile part "_Contone_123" give the key
		/// "S_2_Contone_123".
		/// </summary>
		private const string _keyDef = "{0}_{1}{2}";
		private const string _keyProfileDef = "_{0}_{1}";

		private string _mxXml;
		private string _iccXml;
		private Guid _standard;
		private string _version;
		private int _convCount;
		private Guid _creator;
		private int _links;
		private Guid _container;

		/// <summary>
		/// Standard and Creator must hold GUID text, or the Guid constructor throws. MX and ICC may
		/// be empty, and GetProfileInfo handles that case.
		/// </summary>
		public StandardDetailItem(Guid itemId, DataRow row, Guid container, int linkCount, int convCount)
			: base(itemId, EntityType.StandardDetails)
		{
			_standard = new Guid(row["Standard"].ToString());
			_version = row["Version"].ToString();
			_mxXml = row["MX"].ToString();
			_iccXml = row["ICC"].ToString();
			_creator = new Guid(row["Creator"].ToString());

			_links = linkCount;
			_convCount = convCount;
			_container = container;

			Init();
		}

		public Guid Creator
		{
			get { return _creator; }
		}

		public int Links
		{
			get { return _links; }
		}

		public Guid Container
		{
			get { return _container; }
		}

		public Guid Standard
		{
			get { return _standard; }
		}

		#region IComparable Members

		/// <summary>
		/// Order: key, then non-QUARORIO creators before QUARORIO, then more conversions first,
		/// then more links first, then ItemID. A non-StandardDetailItem always compares as -1.
		/// </summary>
		public int CompareTo(object obj)
		{
			StandardDetailItem otherItem = obj as StandardDetailItem;
			if (otherItem == null)
			{
				return -1;
			}

			int result = Key.CompareTo(otherItem.Key);
			if(result != 0)
			{
				return result;
			}
			
			// Two creators that differ but are both not QuarorioCreator fall through to the
			// conversion count rather than returning the Guid order.
			result = _creator.CompareTo(otherItem.Creator);
			if (result != 0)
			{
				if (_creator == QuarorioCreator)
				{
					return 1;
				}
				if (otherItem.Creator == QuarorioCreator)
				{
					return -1;
				}
			}

			// The operands are reversed so higher conversion counts sort first. For example, this
			// item 5 and the other 2 give 2.CompareTo(5) = -1, so this item comes first.
			result = otherItem._convCount.CompareTo(_convCount);
			if (result != 0)
			{
				return result;
			}

			result = otherItem.Links.CompareTo(_links);
			if (result != 0)
			{
				return result;
			}
			// The final ItemID comparison means items with different ItemIDs never compare as
			// equal.
			result = ItemID.CompareTo(otherItem.ItemID);
			return result;
		}

		#endregion

		/// <summary>
		/// For example, a creator other than QuarorioCreator, with 3 conversions and 2 links,
		/// prints "CUM &lt;ItemID&gt; (3 2)".
		/// </summary>
		public override string ToString()
		{
			string prefix = string.Empty;
			if(_creator == QuarorioCreator)
			{
				prefix = "QUARORIO ";
			}
			else
			{
				prefix = "CUM ";
			}
			return prefix + ItemID.ToString() + " (" + _convCount.ToString() + " " + Links.ToString() + ")";
		}
		/// <summary>
		/// An MX checksum of 0 counts as absent, and the next source is tried. For ICC, num is the
		/// byte length of the input profile file after *FileSystem* is resolved to AppDataPath.
		/// </summary>
		public void GetProfileInfo(out string type, out string num, out string profileName)
		{
			if (!string.IsNullOrEmpty(_mxXml))
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(_mxXml);

					double dNum = XmlTool.ReadXmlNodeDouble(doc, "MX|ContoneCheckSum", 0);
					string cProfileName = XmlTool.ReadXmlNode(doc, "MX|Contone");

					if (dNum != 0)
					{
						type = "Contone";
						num = dNum.ToString();
						// The *FileSystem* placeholder is stripped from the reported name. When
						// the ICC file is opened, it is expanded to AppDataPath instead.
						profileName = cProfileName.Replace("*FileSystem*", "");
						return;
					}

					dNum = XmlTool.ReadXmlNodeDouble(doc, "MX|DotProofCheckSum", 0);
					cProfileName = XmlTool.ReadXmlNode(doc, "MX|DotProof");

					if (dNum != 0)
					{
						type = "DotProof";
						num = dNum.ToString();
						profileName = cProfileName.Replace("*FileSystem*", "");
						return;
					}
				}
				catch (XmlException e)
				{
					// Malformed MX XML is logged, and the ICC data is tried next.
					MigrationBase.StaticErrorTrace("StandardDetailItem.GetProfileInfo" + e.Message);
				}
			}
			if (!string.IsNullOrEmpty(_iccXml))
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(_iccXml);
					string iccProf = XmlTool.ReadXmlNode(doc, "ICC|Input");
					FileInfo profile = new FileInfo(iccProf.Replace("*FileSystem*", AppDataPath));
					// FileInfo.Length throws FileNotFoundException when the profile file is
					// absent. The catch below then logs it and falls through to "unknown".
					long length = profile.Length;
					type = "ICC";
					num = length.ToString();
					profileName = iccProf.Replace("*FileSystem*", "");
					return;
				}
				catch (Exception e)
				{
					MigrationBase.StaticErrorTrace("StandardDetailItem.GetProfileInfo" + e.Message);
				}
			}
			type = "unknown";
			// A new GUID keeps unidentified items from sharing a key with each other, so they
			// are never grouped.
			num = Guid.NewGuid().ToString();
			profileName = "unknown";
		}

		/// <summary>
		/// The profile name is discarded, and only type and num enter the key. Two items with the
		/// same standard, version and checksum therefore share a key even if their profile names
		/// differ.
		/// </summary>
		protected override string CreateKey()
		{
			string type, num, tmp; 
			GetProfileInfo(out type, out num, out tmp);

			string profile = string.Format(_keyProfileDef, type, num);
			return string.Format(_keyDef, _standard.ToString(), _version, profile);
		}
	}
}
