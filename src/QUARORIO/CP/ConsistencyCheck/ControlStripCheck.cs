/*
 * Validates every control strip in the strip pool: its wedge definition file, its XML description,
 * and each image file the strip refers to. For each image, the size taken from the image is
 * compared with the size in the strip's XML. Both sizes are normalised to millimetres before
 * comparing, and one-bit strips may list several files and may also match when rotated. Each
 * finding becomes an item, and user-defined strips get targets that offer no download. A strip
 * with any finding counts as one inconsistency.
 */
using QUARORIO.CPTypes.Types;
using QUARORIO.CPTypes.Strip;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.BasicTypes.Types;
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using QUARORIO.Tools.XML;
using QUARORIO.Tools;
using CPTools.Controller.Consistency;

namespace QUARORIO.CP.ConsistencyCheck
{
	public class ControlStripCheck : ConsistencyCheckBase, IConsistencyCheck
	{
		public ControlStripCheck(IConsistencyCheckEnvironment environment) : base(environment)
		{
		} 

		protected override void DoCheck()
		{
			// Progress is measured against GetStrips().Length from GetNumberOfItems, while this
			// loop walks GetStripsInfo().
			List<StripCacheItem> strips = this.Environment.StripPool.GetStripsInfo();
			// Hold the strip's expected width and height in millimetres, as read from its XML by
			// GetStripInfo.
			double white, black;
			int countNotif = 0;
			foreach(StripCacheItem item in strips)
			{
				countNotif = 0;
				ItemCount++;
				base.OnProgressChangedWithItemCount();

				string wedgeFile = item.ProofControlDefinitionFilePathName;
				// An empty wedge path is not an error; only a named file that is missing is
				// reported.
				if(!string.IsNullOrEmpty(wedgeFile) && !File.Exists(wedgeFile))
				{
					string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Localized.Resources.Properties.Resources.ConsistencyCheck_StripWedgeFileNotFound, wedgeFile);
					List<string> detail = new List<string>();
					detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripWedgeFileNotFound, wedgeFile));

					// A strip that is not user-defined gets an auto-download item naming the
					// missing file; a user-defined strip gets an item whose target is None.
					if(!item.UserDefined)
					{
						ConsistencyInfoItem linfo = new AutoDownloadConsistencyInfoItem(item.ID, item, shortMsg, detail, wedgeFile);
						AddItem(linfo);
					}
					else
					{
						ConsistencyInfoItem linfo = new ConsistencyInfoItem(item.ID, item, shortMsg, detail);
                        linfo.TargetType = ItemTargetType.None;
						AddItem(linfo);
					}

					countNotif++;
                }

				List<String> filePathNames;
				// If the XML cannot be read, no file or size checks run for this strip.
				if (GetStripInfo(item, out white, out black, out filePathNames) == false)
				{
					string shortMsg = string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripReadXMLError, item.Name);

					List<string> detail = new List<string>();
					detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripReadXMLError, item.Name));

					ConsistencyInfoItem linfo = new ConsistencyInfoItem(item.ID, item, shortMsg, detail);

					// Unlike the file findings, an unreadable XML is given Normal for strips that
					// are not user-defined and Canceled for user-defined ones.
					if(!item.UserDefined)
					{
						linfo.TargetType = ItemTargetType.Normal;
					}
					else
					{
						linfo.TargetType = ItemTargetType.Canceled;
					}
					AddItem(linfo);
					countNotif++;
				}
				else
				{
					foreach(String filePathName in filePathNames)
					{
						if (File.Exists(filePathName) == false)
						{
							string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Localized.Resources.Properties.Resources.ConsistencyCheck_StripFileNotFound, filePathName);

							List<string> detail = new List<string>();
							detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripFileNotFound, filePathName));

							ConsistencyInfoItem linfo = new ConsistencyInfoItem(item.ID, item, shortMsg, detail);

							if(!item.UserDefined)
							{
								linfo.TargetType = ItemTargetType.AutoDownload;
								linfo.RelatedFile = filePathName;
							}
							else
							{
								linfo.TargetType = ItemTargetType.None;
							}
							AddItem(linfo);
							countNotif++;
							// Each failed check moves on to the next file, so one file raises at
							// most one item.
							continue;
						}

						QUARORIO.CP.Tools.ImageCOMInfo comInfo = new QUARORIO.CP.Tools.ImageCOMInfo(Environment.Interop);
						// The size checks below use only Width, Height, their units,
						// IsQUARORIOImage and XML from this result.
						comInfo.InParams.CompleteInfo = true;
						comInfo.InParams.RasterInfo = false;

						if (!comInfo.GetFileInfo(filePathName, true))
						{
							string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Localized.Resources.Properties.Resources.ConsistencyCheck_StripNoInfoFromFile, filePathName);

							List<string> detail = new List<string>();
							detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripNoInfoFromFile, filePathName));

							// Unreadable or invalid image info yields an error item with no
							// auto-download, however the strip was defined.
							ConsistencyInfoItem linfo = new ErrorConsistencyInfoItem(item.ID, item, shortMsg, detail);
							AddItem(linfo);
							countNotif++;
							continue;
						}

						if(!comInfo.OutParams.IsValid)
						{
							string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Localized.Resources.Properties.Resources.ConsistencyCheck_StripInvalidInfoFromFile, filePathName);

							List<string> detail = new List<string>();
							detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripInvalidInfoFromFile, filePathName));

							ConsistencyInfoItem linfo = new ErrorConsistencyInfoItem(item.ID, item, shortMsg, detail);
							AddItem(linfo);
							countNotif++;
							continue;
						}

						double fileWidth = comInfo.OutParams.Width;
						double fileHeight = comInfo.OutParams.Height;

						// Image sizes in inches are converted at 25.4 mm per inch, matching
						// GetStripInfo, so 2 in becomes 50.8 mm.
						if(comInfo.OutParams.WidthUnit == LengthUnit.inch)
						{
							fileWidth *= 25.4;
						}

						if(comInfo.OutParams.HeightUnit == LengthUnit.inch)
						{
							fileHeight *= 25.4;
						}

						if(comInfo.OutParams.IsQUARORIOImage == true)
						{
							// For these images the size is recomputed from pixel count and
							// resolution in the image's XML, replacing the values read above.
							if(GetImageDim(comInfo.OutParams.XML, ref fileWidth, ref fileHeight) == false)
							{
								string shortMsg = CheckConsistencyMessagesTools.GetShortMessage(Localized.Resources.Properties.Resources.ConsistencyCheck_StripReadingSizeError, filePathName);

								List<string> detail = new List<string>();
								detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripReadingSizeError, filePathName));

								ConsistencyInfoItem linfo = new ErrorConsistencyInfoItem(item.ID, item, shortMsg, detail);
								AddItem(linfo);
								countNotif++;
								continue;
							}
						}

						// Strips that are not one-bit must match width to width and height to
						// height.
						if (StripHelper.IsOneBitStrip(item.Xml) == false)
						{
							// Both sides are in millimetres here: white is compared with the file
							// width and black with the file height.
							if ((Comparer.IsNotEqual(white, fileWidth, 1)) ||
								(Comparer.IsNotEqual(black, fileHeight, 1)))
							{
								string shortMsg = Localized.Resources.Properties.Resources.ConsistencyCheck_StripSizeMismatch_Short;

								List<string> detail = new List<string>();
								detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripSizeMismatch, filePathName, item.Name, white, black, fileWidth, fileHeight));

								ConsistencyInfoItem linfo = new ErrorConsistencyInfoItem(item.ID, item, shortMsg, detail);
								AddItem(linfo);
							    countNotif++;
								continue;
							}
						}
						else
						{
							// One-bit strips fail only when neither orientation matches.
							if ((Comparer.IsNotEqual(white, fileWidth, 1)) ||
								(Comparer.IsNotEqual(black, fileHeight, 1)))
							{
								//the strip may be rotated, so compare with the swapped dimensions
								if ((Comparer.IsNotEqual(black, fileWidth, 1)) ||
								   (Comparer.IsNotEqual(white, fileHeight, 1)))
								{
									string shortMsg = Localized.Resources.Properties.Resources.ConsistencyCheck_StripSizeMismatch_Short;
									List<string> detail = new List<string>();
									detail.Add(string.Format(Localized.Resources.Properties.Resources.ConsistencyCheck_StripSizeMismatch, filePathName, item.Name, white, black, fileWidth, fileHeight));

									ConsistencyInfoItem linfo = new ErrorConsistencyInfoItem(item.ID, item, shortMsg, detail);
									AddItem(linfo);
									countNotif++;
									continue;
								}
							}
						}
					}
				}

				// Several findings for one strip still add just one to Inconsistencies.
				if (countNotif > 0)
				{
					Inconsistencies++;
					OnInconsistentChanged();
				}

				if (IsTerminated)
					break;
			}
        }

		/// <summary>
		/// Reads the expected width and height, converted to millimetres, and the image file paths
		/// from the strip's XML. It returns false with zero sizes and an empty list for a null
		/// strip or empty XML, and also on any parse error, which is logged. The two branches
		/// differ only in how files are found: a single FilePathName node, or every name
		/// StripHelper.GetAllFileNames returns for one-bit strips.
		/// </summary>
		private bool GetStripInfo(StripCacheItem strip, out double w, out double h, out List<string> filePathNames)
		{
			bool result = false;
			w = h = 0;
			filePathNames = new List<string>();

			if(strip == null)
				return result;

			if(string.IsNullOrEmpty(strip.Xml))
				return result;

			try
			{
				if (StripHelper.IsOneBitStrip(strip.Xml) == false)
				{
					XmlDocument xml = new XmlDocument();
					xml.LoadXml(strip.Xml);

					XmlElement top = xml.DocumentElement;
					String s;

					s = XmlTool.ReadXmlNode(top, "Params/StripWidth");
					w = XmlConvert.ToDouble(s);

					s = XmlTool.ReadXmlNode(top, "Params/StripHeight");
					h = XmlConvert.ToDouble(s);

					s = XmlTool.ReadXmlNode(top, "Params/StripUnit");
					// The unit name is parsed case-insensitively; an unknown name throws and lands
					// in the catch.
					LengthUnit units = (LengthUnit) Enum.Parse(typeof(LengthUnit), s, true);
					if (units == LengthUnit.inch)
					{
						w *= 25.4;
						h *= 25.4;
					}

					filePathNames.Add(XmlTool.ReadXmlNode(top, "FilePathName"));
					result = true;
				}
				else //the strip is obe bit
				{
					XmlDocument xml = new XmlDocument();
					xml.LoadXml(strip.Xml);

					XmlElement top = xml.DocumentElement;
					String s;

					s = XmlTool.ReadXmlNode(top, "Params/StripWidth");
					w = XmlConvert.ToDouble(s);

					s = XmlTool.ReadXmlNode(top, "Params/StripHeight");
					h = XmlConvert.ToDouble(s);

					s = XmlTool.ReadXmlNode(top, "Params/StripUnit");
					LengthUnit units = (LengthUnit)Enum.Parse(typeof(LengthUnit), s, true);
					if (units == LengthUnit.inch)
					{
						w *= 25.4;
						h *= 25.4;
					}

					//get the file pathName from the xml
					string[] pathNames = StripHelper.GetAllFileNames(strip.Xml);
					filePathNames.AddRange(pathNames);
					result = true;
				}
			}
			catch(Exception ex)
			{
				global::BasicTools.Logging.Logging.LogException(ex);
				return false;
			}
			return result;
		}

		/// <summary>
		/// Derives an image's physical size in millimetres from its XML by dividing pixel width and
		/// height by the resolution. A dpi resolution is first divided by 25.4 to give dots per
		/// millimetre, so 600 pixels at 300 dpi gives 600 / 11.81 = 50.8 mm; a resolution in any
		/// other unit is used unchanged. Both ref values are zeroed first and stay zero when the
		/// XML is empty or any read fails, and a failure is logged and returns false.
		/// </summary>
		private bool GetImageDim(string xml, ref double fileWidth, ref double fileHeight)
		{
			bool result = false;
			fileWidth = fileHeight = 0;

			if(string.IsNullOrEmpty(xml))
				return result;

			try
			{
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(xml);

                XmlElement element = xmlDoc.DocumentElement;

				int imageW = XmlConvert.ToInt32(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/width"));
				int imageH = XmlConvert.ToInt32(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/height"));
				
				double xDpi = XmlConvert.ToDouble(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/x_resolution"));
				if(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/x_unit") == "gmgres2_dpi")
					xDpi = xDpi / 25.4;
			
				double yDpi = XmlConvert.ToDouble(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/y_resolution"));
				if(XmlTool.ReadXmlNode(element, "gmgimage2_read_out/y_unit") == "gmgres2_dpi")
					yDpi = yDpi / 25.4;

				fileWidth = imageW/xDpi;
				fileHeight = imageH/yDpi;
				result = true;
			}
			catch(Exception ex)
			{
				global::BasicTools.Logging.Logging.LogException(ex);
				return false;
			}
			return result;
		}

		#region ConsistencyCheckBase Members

        internal override int GetNumberOfItems()
        {
            return Environment.StripPool.GetStrips().Length;
        }

		#endregion
	}
}
