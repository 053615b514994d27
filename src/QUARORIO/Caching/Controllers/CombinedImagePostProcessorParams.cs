/*
 * Reads a combined image file group's type GUID and three integer flags from the first text node
 * of each matching XML node array. It then collects the distinct sub-image CLSIDs listed in the
 * group's image-info XML. The constructor parses everything eagerly, so a missing text node or a
 * non-numeric flag makes construction throw. Sub-type collection catches its own errors and falls
 * back to an empty list. Callers then ask whether any of three fixed sub-type GUIDs is among the
 * collected sub-types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using QUARORIO.CPTypes.ColorProcessing;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Tools.XML;
using QUARORIO.Caching.Globals;
using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CP.Proxy;
using QUARORIO.CacheStructure.Controllers;
using QUARORIO.Caching;

namespace QUARORIO.Caching.Controllers
{
	internal class CombinedImagePostProcessorParams
	{
		internal static Guid ScitexPG = new Guid("21090AF8-3771-4525-B041-C7021E46A3AE");
		internal static Guid ScitexCT = new Guid("CB962F24-8F99-4845-AA91-2C975EE8F92B");
		internal static Guid ScitexLW = new Guid("F1A2791B-23DC-4178-9C86-BACE3D3ACD80");
		internal static Guid ProofType = new Guid("A02E8C7F-784C-40A2-A6A1-D9861D574111");

		private Guid _typeId;
		public Guid TypeId { get { return _typeId; } }

		private int _isNative;
		public int IsNative { get { return _isNative; } }

		private int _hasOneFile;
		public int HasOneFile { get { return _hasOneFile; } }

		private int _multiChannel;
		public int MultiChannel { get { return _multiChannel; } }

		private List<Guid> _subTypes = new List<Guid>();

		public CombinedImagePostProcessorParams(ImageFileGroup imageFileGroup)
		{
			// Each ImageFilesGroup value is an array of XmlNode, and only the first XmlText entry
			// carries the value. If the array has no text node, Array.Find returns null and the
			// .Value access below throws.
			XmlNode node = Array.Find(imageFileGroup.ImageFilesGroup.TypeID, delegate(XmlNode n)
			{
				return n is XmlText;
			});

			_typeId = new Guid((node.Value).ToString());

			node = Array.Find(imageFileGroup.ImageFilesGroup.isNative, delegate(XmlNode n)
			{
				return n is XmlText;
			});

			// Convert.ToInt32 needs integer text: "1" gives 1, but "yes" throws and construction
			// fails.
			_isNative = Convert.ToInt32(node.Value.ToString());

			node = Array.Find(imageFileGroup.ImageFilesGroup.hasOneFile, delegate(XmlNode n)
			{
				return n is XmlText;
			});

			_hasOneFile = Convert.ToInt32(node.Value.ToString());

			node = Array.Find(imageFileGroup.ImageFilesGroup.multiCh, delegate(XmlNode n)
			{
				return n is XmlText;
			});

			_multiChannel = Convert.ToInt32(node.Value.ToString());

			GetSubImagesType(imageFileGroup);
		}

		/// <summary>
		/// Parses the single file's ImageInfoXml and, for each ImageInfo/page/info/FileParams node,
		/// reads the GUID under AdditionalParameters/CLSID. Missing, unparsable, empty and repeated
		/// GUIDs are skipped, so the list holds distinct non-empty GUIDs in first-seen order.
		/// </summary>
		private void GetSubImagesType(ImageFileGroup imageFileGroup)
		{
			try
			{
				XmlDocument childDoc = new XmlDocument();
				childDoc.LoadXml(imageFileGroup.ImageFilesGroup.files.file.ImageInfoXml);

				XmlNodeList childImageInfoList = childDoc.SelectNodes("ImageInfo/page/info/FileParams");

				if (childImageInfoList != null)
				{
					foreach (XmlNode imageInfo in childImageInfoList)
					{
						XmlNode params_ = imageInfo.SelectSingleNode("AdditionalParameters/CLSID");
						if (params_ != null)
						{
							Guid id = Guid.Empty;
							if (Guid.TryParse(params_.InnerText, out id))
							{
								if (!id.Equals(Guid.Empty))
								{
									if (!_subTypes.Contains(id))
									{
										_subTypes.Add(id);
									}
								}
							}
						}
					}
				}
			}
			catch 
			{
				// Any failure, such as malformed ImageInfoXml, replaces the list. GUIDs gathered
				// before the error are discarded, and the check below then returns false.
				_subTypes = new List<Guid>();
			}
		}

		/// <summary>
		/// Returns true when at least one of the three sub-type GUID fields above is among the
		/// collected sub-types. It returns false for an empty list.
		/// </summary>
		public bool CheckIsContainsScitexSubImageType()
		{
			bool isContainsScitexType = false;

			if (_subTypes.Contains(ScitexPG) || _subTypes.Contains(ScitexCT) || _subTypes.Contains(ScitexLW))
			{
				isContainsScitexType = true;
			}

			return isContainsScitexType;
		}
	}

}
