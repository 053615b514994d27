/*
 * Queries an image file's parameters through the interop layer and turns the XML reply into typed
 * properties. ImageCOMInfo.GetFileInfo copies the path into InputParams and builds a request with
 * SaveToXML. It sends that request to the combination query or the single-image query, depending
 * on IsCombination, and passes the reply string to OutputParams.LoadFromXML. OutputParams keeps
 * the raw reply, so ReadCompleteColorInformation, ReadFileList and GetEmbeddedICCColorProfileName
 * parse it again later when asked. The first two of these need a successful LoadFromXML first,
 * because they check IsValid. An empty reply, or a reply that fails to load, resets the output and
 * clears the stored path, so the next call for that file queries again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

using QUARORIO.BasicTypes;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.BasicTypes.Types;
using QUARORIO.CPInterop;
using ChannelType = QUARORIO.BasicTypes.Types.ChannelType;
using QUARORIO.CPTypes;
using QUARORIO.Tools.XML;

namespace QUARORIO.CP.Tools
{
	#region Image info

	//---------------------------------------------------
	//---------------------------------------------------

	[Guid("0C43F644-914A-477b-A5BD-A074C6596414")]
	public class ImageCOMInfo
	{
		/// <summary>
		/// Service that both queries go through; when it is null, GetFileInfo returns false before
		/// it changes any state.
		/// </summary>
		private IInterop _interop;
		/// <summary>
		/// The request and result objects are created once and reused for every query, so a caller
		/// holding OutParams sees it change in place on each GetFileInfo.
		/// </summary>
		private InputParams _inParams;
		private OutputParams _outParams;
		/// <summary>
		/// Decides which interop query GetFileInfo sends; it is read on each call, so it has to be
		/// set before GetFileInfo is called.
		/// </summary>
		private bool _isCombination;

		//---------------------------------------------------
		public ImageCOMInfo(IInterop interop)
		{
			// Both parameter objects exist before the interop is stored, so InParams and OutParams
			// are never null, even when interop is null.
			this._inParams = new InputParams();
			this._outParams = new OutputParams();
			this._isCombination = false;
			this._interop = interop;
		}

		//---------------------------------------------------
		public InputParams InParams
		{
			get { return this._inParams; }
		}

		//---------------------------------------------------
		public OutputParams OutParams
		{
			get { return this._outParams; }
		}

		//---------------------------------------------------
		public bool IsCombination
		{
			get { return _isCombination; }
			set { _isCombination = value; }
		}

		//---------------------------------------------------
		public bool GetFileInfo(string filepathname)
		{
			// Same as the two-argument form with checkQUARORIOImage false, so a reply without
			// AdditionalParameters is rejected.
			return GetFileInfo(filepathname, false);
		}
		
		//---------------------------------------------------
		public bool GetFileInfo(string filepathname, bool checkQUARORIOImage)
		{
			// The stored path works as a cache key. Asking again for the path already loaded
			// returns true with no new query, even if IsCombination, the InParams flags or
			// checkQUARORIOImage changed since then. Failed loads clear the path, so only a
			// success is cached.
			if (filepathname == this.InParams.FilePathName)
			{
				return true;
			}

			if (this._interop == null)
			{
				return false;
			}

			// The path must be in InParams before the query, because SaveToXML reads it to build
			// the request.
			this.InParams.FilePathName = filepathname;
			string xmlImageParams = "";
			if (IsCombination)
			{
				// Combination mode sends the same request XML to a different interop call; the
				// reply is then loaded exactly like a single-image reply.
				xmlImageParams = GetParamsCombination();
			}
			else
			{
				xmlImageParams = GetParamsImage();
			}
			
			// Both helpers catch exceptions and return an empty string, so an empty reply here
			// also covers a failed interop call. The output is reset so that values from a
			// previous file are not left behind.
			if (xmlImageParams == null || xmlImageParams.Length <= 0)
			{
				this.InParams.FilePathName = "";
				this.OutParams.Reset();
				return false;
			}
			// LoadFromXML can stop partway and leave some fields filled, which is why a false
			// result is followed by Reset.
			bool loadOutputOk = this.OutParams.LoadFromXML(xmlImageParams, checkQUARORIOImage);
			if (!loadOutputOk)
			{
				this.OutParams.Reset();
				this.InParams.FilePathName = "";
			}
			return loadOutputOk;
		}
		
		//---------------------------------------------------
		private string GetParamsCombination()
		{
			string outXMLImageInfo = "";
			try
			{
				// The request XML goes in and the reply comes back through the out parameter. The
				// local starts empty, so a call that throws before filling it gives a string that
				// GetFileInfo treats as a failure.
				_interop.HFTools.ImageGetParamsCombination(this.InParams.SaveToXML(), out outXMLImageInfo);
			}
			catch (System.Exception Ex)
			{
				// The error is traced with the type and method name and not rethrown; the caller
				// learns of it only through the empty reply.
				Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GetParamsCombination", Ex.Message));
			}
			return outXMLImageInfo;
		}

		//---------------------------------------------------
		private string GetParamsImage()
		{
			string outXMLImageInfo = "";
			try
			{
				// Same pattern as GetParamsCombination, but it sends the request to the
				// single-image query.
				_interop.HFTools.ImageGetParams(this.InParams.SaveToXML(), out outXMLImageInfo);
			}
			catch (System.Exception Ex)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "GetParamsImage", Ex.Message));
			}
			return outXMLImageInfo;
		}

		//---------------------------------------------------
		// InputParam
		//---------------------------------------------------
		[Guid("6AAAF8B7-D54E-4d9d-A45F-4A91CFB5E0F7")]
		public class InputParams
		{
			private string _filepathname; // Path and name of image file
			private bool _completeInfo; // Return file list and complete color info
			private bool _rasterInfo; // Return raster info in Image Params
			/// <summary>
			/// The constructor does not set this, so it keeps the enum's default value until
			/// assigned; it is written to the request only when RasterInfo is true.
			/// </summary>
			private SearchMode _rasterSearchMethod;

			//---------------------------------------------------
			public InputParams()
			{
				this._filepathname = "";
				this._completeInfo = false;
				this._rasterInfo = false;
			}
			//---------------------------------------------------
			public string FilePathName
			{
				get { return this._filepathname; }
				set { this._filepathname = value; }
			}
			//---------------------------------------------------
			public bool CompleteInfo
			{
				get { return this._completeInfo; }
				set { this._completeInfo = value; }
			}
			//---------------------------------------------------
			public bool RasterInfo
			{
				get { return this._rasterInfo; }
				set { this._rasterInfo = value; }
			}
			//---------------------------------------------------
			public SearchMode RasterSearchMethod
			{
				get { return this._rasterSearchMethod; }
				set { this._rasterSearchMethod = value; }
			}

			//---------------------------------------------------
			public string SaveToXML()
			{
				// Without a path there is nothing to ask for, so null is returned instead of a
				// request.
				if (this.FilePathName == null || this.FilePathName.Length <= 0)
				{
					return null;
				}
					
				XmlTextWriterString xmlFile = new XmlTextWriterString();

				xmlFile.WriteStartDocument();
				xmlFile.WriteStartElement("ImageInfo");
				// Besides the path and flags, the request carries the identifier from
				// GetImageInfo.UCPID_ImageInfo in upper case.
				xmlFile.WriteElementString("UCPID", GetImageInfo.UCPID_ImageInfo().ToString().ToUpper());
				xmlFile.WriteElementString("filepathname", this.FilePathName);
				// bool.ToString writes "True" or "False" here.
				xmlFile.WriteElementString("getcompleteinfo", this.CompleteInfo.ToString());
				// When RasterInfo is false, both raster elements are left out entirely rather than
				// written as False.
				if (this.RasterInfo)
				{
					xmlFile.WriteElementString("getrasterinfo", this.RasterInfo.ToString());
					xmlFile.WriteElementString("rasterSearchMethod", this.RasterSearchMethod.ToString());
				}
				xmlFile.WriteEndElement();
				xmlFile.WriteEndDocument();
				xmlFile.Close();

				return xmlFile.GetXml();
			}
		}

		//---------------------------------------------------
		// OutputParam
		//---------------------------------------------------
		[Guid("BC02D890-FF32-4837-8D6E-73CC98C63CEE")]
		public class OutputParams
		{
			/// <summary>
			/// Set to true only by the shortcut in LoadFromXML that accepts a gmgimage2_read_out
			/// reply without AdditionalParameters.
			/// </summary>
			private bool _isQUARORIOImage;
			/// <summary>
			/// True only after a LoadFromXML run that reached its end or took that shortcut.
			/// ReadCompleteColorInformation, ReadFileList and GetFileFromNativeList return nothing
			/// useful while it is false.
			/// </summary>
			private bool _isValid;
			private Guid _imageTypeID;
			/// <summary>
			/// Raw reply kept so that the readers below can parse it again later. It is stored
			/// before parsing, so it holds the string even when parsing then fails, until Reset
			/// clears it.
			/// </summary>
			private string _outXML;
			private int _xPixel;
			private int _yPixel;
			private double _resX;
			private double _resY;
			private ResolutionUnit _resXUnit;
			private ResolutionUnit _resYUnit;
			private double _width;
			private double _height;
			private LengthUnit _widthUnit;
			private LengthUnit _heightUnit;
			private int _channels;
			private QUARORIO.CPTypes.ImageTypes.FileType _fileType;
			private string _fileName;
			private int _bitsPerChannel;
			private bool _haveCTOffset;
			private double _ctOffsetX;
			private double _ctOffsetY;
			private LengthUnit _ctOffsetUnit;
			private string _pageParams;
			private CompleteColorInformation _completChInfo; // All colors of the image (might include accross multiple Files list)
			/// <summary>
			/// Filled only by ReadFileList, whose keys run 0, 1, 2 and so on without gaps;
			/// GetFileFromNativeList relies on that.
			/// </summary>
			private Dictionary<int, NativeFileInfo> _nativeFileList; // Channel Index -----> NativeFileInfo
			/// <summary>
			/// LoadFromXML sets this from whether fileParams/rasterSize has a value; the size, unit
			/// and angle carry no meaning when it is false.
			/// </summary>
			private bool _hasRasterParams;
			private double _rasterSize;
			private ScreenSizeUnit _rasterSizeUnit;
			private double _rasterAngle;

			//---------------------------------------------------
			public OutputParams()
			{
				// The dictionary is created once here and afterwards only cleared, because Reset
				// calls Clear on it instead of replacing it.
				this._nativeFileList = new Dictionary<int, NativeFileInfo>();
				this.Reset();
			}
			//---------------------------------------------------
			public bool IsQUARORIOImage
			{
				get { return this._isQUARORIOImage; }
			}
			//---------------------------------------------------
			public bool IsValid
			{
				get { return this._isValid; }
			}
			//---------------------------------------------------
			public Guid ImageTypeID
			{
				get { return this._imageTypeID; }
			}
			//---------------------------------------------------
			public string XML
			{
				get { return this._outXML; }
			}
			//---------------------------------------------------
			public int XPixel
			{
				get { return this._xPixel; }
			}
			//---------------------------------------------------
			public int YPixel
			{
				get { return this._yPixel; }
			}
			//---------------------------------------------------
			public double ResolutionX
			{
				get { return this._resX; }
			}
			//---------------------------------------------------
			public double ResolutionY
			{
				get { return this._resY; }
			}
			//---------------------------------------------------
			public ResolutionUnit ResolutionUnitX
			{
				get { return this._resXUnit; }
			}
			//---------------------------------------------------
			public ResolutionUnit ResolutionUnitY
			{
				get { return this._resYUnit; }
			}
		
			//---------------------------------------------------
			public double Width
			{
				get { return this._width; }
			}
			//---------------------------------------------------
			public double Height
			{
				get { return this._height; }
			}
			//---------------------------------------------------
			public LengthUnit WidthUnit
			{
				get { return this._widthUnit; }
			}
			//---------------------------------------------------
			public LengthUnit HeightUnit
			{
				get { return this._heightUnit; }
			}
			//---------------------------------------------------
			public int Channels
			{
				get { return this._channels; }
			}
			//---------------------------------------------------
			public string FileTypeStr
			{
				get { return GetFileTypeString(this._fileType); }
			}
			//---------------------------------------------------
			public QUARORIO.CPTypes.ImageTypes.FileType FileTypeEnum
			{
				get { return this._fileType; }
			}
			//---------------------------------------------------
			public Icon FileIcon
			{
				// A new Icon is built from the embedded resources on every read, so each read
				// returns a separate object.
				get { return GetFileIcon(); }
			}
			//---------------------------------------------------
			public string FileName
			{
				get { return this._fileName; }
			}
			//---------------------------------------------------
			public int BitsPerChannel
			{
				get { return this._bitsPerChannel; }
			}
			//---------------------------------------------------
			public bool HaveCTOffset
			{
				get { return this._haveCTOffset; }
			}
			//---------------------------------------------------
			public double CtOffsetX
			{
				get { return this._ctOffsetX; }
			}
			//---------------------------------------------------
			public double CtOffsetY
			{
				get { return this._ctOffsetY; }
			}
			//---------------------------------------------------
			public LengthUnit CTOffsetUnit
			{
				get { return this._ctOffsetUnit; }
			}
			//---------------------------------------------------
			public string PageParams
			{
				get { return this._pageParams; }
			}
			//---------------------------------------------------
			// All color name, for spot colors from file 
			// if fromFiles is not set also color from Job, only for display
			//---------------------------------------------------
			public CompleteColorInformation ColorInfo
			{
				get { return this._completChInfo; }
			}
			//---------------------------------------------------
			// Channels number --------> NativeFileInfo
			//---------------------------------------------------
			public Dictionary<int, NativeFileInfo> NativeFileList
			{
				get { return this._nativeFileList; }
			}
			//---------------------------------------------------
			public bool HasRasterParams
			{
				get { return this._hasRasterParams; }
			}
			//---------------------------------------------------
			public double RasterSize
			{
				get { return this._rasterSize; }
			}
			//---------------------------------------------------
			public ScreenSizeUnit RasterSizeUnit
			{
				get { return this._rasterSizeUnit; }
			}
			//---------------------------------------------------
			public double RasterAngle
			{
				get { return this._rasterAngle; }
			}

			//---------------------------------------------------
			public bool LoadFromXML(string loadXML)
			{
				// Passes checkQUARORIOImage as false, so only replies that contain
				// page/info/AdditionalParameters are accepted.
				return LoadFromXML(loadXML, false);
			}
			
			//---------------------------------------------------
			public bool LoadFromXML(string loadXML, bool checkQUARORIOImage)
			{
				// An empty string fails at once and leaves every field as it was.
				if (loadXML.Length <= 0)
				{
					return false;
				}

				try
				{
					// Both flags are cleared first, so any early return below leaves the object
					// marked invalid, while fields read before the failure keep their new values.
					this._isValid = false;
					this._isQUARORIOImage = false;

					this._outXML = loadXML;
					string tmp;
					XmlDocument xmlFile = new XmlDocument();
					xmlFile.LoadXml(loadXML);

					#region PAGE_PARAMS

					// Read PageParams----------------------------------
					this._pageParams = XmlTool.GetXmlNodeString(xmlFile.DocumentElement, "page/pageParams");

					#endregion

					// Without AdditionalParameters, the document is accepted only when
					// checkQUARORIOImage is set and a gmgimage2_read_out node exists. All other
					// fields then keep the values they had before this call.
					XmlNode additionalParameters = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/info/AdditionalParameters");
					if (additionalParameters == null)
					{
						XmlNode gmgimage2ReadOutNode = XmlTool.GetXmlNode(xmlFile.DocumentElement, "gmgimage2_read_out");

						if (checkQUARORIOImage && gmgimage2ReadOutNode != null)
						{
							this._isQUARORIOImage = true;
							this._isValid = true;
							return true;
						}
						return false;
					}
					#region ADDITIONAL_PARAMS
					// Read AdditionalParameters------------------------

					#region IMAGE_TYPE ID
					tmp = XmlTool.ReadXmlNode(additionalParameters, "CLSID"); // Image Type
					// XmlConvert.ToGuid throws on a malformed CLSID; the catch at the end turns
					// that into a false result.
					this._imageTypeID = XmlConvert.ToGuid(tmp);
					#endregion

					#region PIXEL_PARAMS
					tmp = XmlTool.ReadXmlNode(additionalParameters, "pixelParams/pixelX"); // PixelParams - PixelX
					// Integers go through int.TryParse with the current culture. Every double
					// below is parsed with the invariant culture and NumberStyles.Any, so "300.5"
					// gives 300.5 whatever the machine's locale.
					if (!int.TryParse(tmp, out this._xPixel))
					{
						return false;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "pixelParams/pixelY"); // PixelParams - PixelY
					if (!int.TryParse(tmp, out this._yPixel))
					{
						return false;
					}
					#endregion

					#region RES_PARAMS
					tmp = XmlTool.ReadXmlNode(additionalParameters, "resParams/resolutionX"); // ResParams - ResolutionX
					if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._resX))
					{
						return false;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "resParams/resolutionY"); // ResParams - ResolutionY
					if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._resY))
					{
						return false;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "resParams/resolutionX_unit"); // ResParams - ResolutionX_Unit
					// Unit names are matched without regard to case; an unknown name makes
					// Enum.Parse throw, and the load ends as a failure.
					this._resXUnit = (ResolutionUnit)Enum.Parse(typeof(ResolutionUnit), tmp, true);
					tmp = XmlTool.ReadXmlNode(additionalParameters, "resParams/resolutionY_unit"); // ResParams - ResolutionY_Unit
					this._resYUnit = (ResolutionUnit)Enum.Parse(typeof(ResolutionUnit), tmp, true);
					#endregion

					#region DIM_PARAMS
					tmp = XmlTool.ReadXmlNode(additionalParameters, "dimParams/width"); // DimParams - Width
					if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._width))
					{
						return false;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "dimParams/height"); // DimParams - Height
					if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._height))
					{
						return false;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "dimParams/width_unit"); // DimParams - Width_Unit
					this._widthUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), tmp, true);
					tmp = XmlTool.ReadXmlNode(additionalParameters, "dimParams/height_unit"); // DimParams - Height_Unit
					this._heightUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), tmp, true);
					#endregion

					#region FILE_PARAMS (for both: combine and VisualREF images)
					// File info
					tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/channels"); // FileParams - Channels
					if (!int.TryParse(tmp, out this._channels))
					{
						return false;
					}
					// The file name is stored as read, with no check of its content.
					this._fileName = XmlTool.ReadXmlNode(additionalParameters, "fileParams/filename"); // FileParams - Filename
					tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/filetype"); // FileParams - FileType
					this._fileType = (QUARORIO.CPTypes.ImageTypes.FileType)Enum.Parse(typeof(QUARORIO.CPTypes.ImageTypes.FileType), tmp, true);
					tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/rasterSize"); // FileParams - RasterSize
					// An empty rasterSize means the reply has no raster data. Once a size is
					// present, its unit and angle are required too, and an angle that does not
					// parse fails the whole load.
					if (tmp != string.Empty)
					{
						this._hasRasterParams = true;
						if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._rasterSize))
						{
							return false;
						}
						tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/rasterSize_unit"); // FileParams - RasterSize_Unit
						this._rasterSizeUnit = (ScreenSizeUnit)Enum.Parse(typeof(ScreenSizeUnit), tmp, true);
						tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/rasterAngle"); // FileParams - RasterAngle
						if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._rasterAngle))
						{
							return false;
						}
					}
					else
					{
						// Only the flag, size and angle are reset here; the raster unit keeps
						// whatever value it had before.
						this._hasRasterParams = false;
						this._rasterSize = 0;
						this._rasterAngle = 0;
					}
					tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/bitsPerChannel"); // FileParams - BitsPerChannel
					// Only an empty bitsPerChannel falls back to the older tag; a value that is
					// present but not numeric fails without trying bitsPerPixel.
					if (tmp == "")
					{
						//Backwards compatibility - older XML uses the tag "bitsPerPixel"
						tmp = XmlTool.ReadXmlNode(additionalParameters, "fileParams/bitsPerPixel"); // FileParams - BitsPerPixel
					}
					if (!int.TryParse(tmp, out this._bitsPerChannel))
					{
						return false;
					}

					#endregion

					#region CT_OFFSET_PARAMS

					// The CT offset block is optional. When it is present, all three values must
					// parse; when it is absent, only the flag is cleared and the old X, Y and unit
					// remain.
					XmlNode ctOffsetParams = XmlTool.GetXmlNode(additionalParameters, "ctOffsetParams");
					if (ctOffsetParams != null)
					{
						tmp = XmlTool.ReadXmlNode(ctOffsetParams, "ctOffsetX");
						if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._ctOffsetX))
						{
							return false;
						}
						tmp = XmlTool.ReadXmlNode(ctOffsetParams, "ctOffsetY");
						if (!double.TryParse(tmp, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out this._ctOffsetY))
						{
							return false;
						}
						tmp = XmlTool.ReadXmlNode(ctOffsetParams, "ctOffsetUnit");
						this._ctOffsetUnit = (LengthUnit)Enum.Parse(typeof(LengthUnit), tmp, true);

						this._haveCTOffset = true;
					}
					else
					{
						this._haveCTOffset = false;
					}

					#endregion

					#endregion

					// Reached only when every required field has parsed; this is the one place
					// where a full load marks the object valid.
					this._isValid = true;
				}
				catch (System.Exception)
				{
					// Any exception during parsing, from LoadXml, ToGuid or Enum.Parse, lands
					// here, and fields read before it keep their values.
					this._isValid = false;

					return false;
				}

				return this._isValid;
			}
			
			//---------------------------------------------------
			// Internal methods
			//---------------------------------------------------
			internal void Reset()
			{
				// This restores the defaults: inch and pixels per inch, lines per inch for the
				// screen, and an unknown file type. IsQUARORIOImage and HaveCTOffset are not
				// touched here.
				this._nativeFileList.Clear();
				this._isValid = false;
				this._imageTypeID = Guid.Empty;
				this._outXML = "";
				this._xPixel = 0;
				this._yPixel = 0;
				this._resX = 0.0;
				this._resY = 0.0;
				this._resXUnit = ResolutionUnit.dpi;
				this._resYUnit = ResolutionUnit.dpi;
				this._width = 0.0;
				this._height = 0.0;
				this._widthUnit = LengthUnit.inch;
				this._heightUnit = LengthUnit.inch;
				this._channels = 0;
				this._fileType = QUARORIO.CPTypes.ImageTypes.FileType.iftUnknown;
				this._bitsPerChannel = 0;
				this._pageParams = "";
				this._completChInfo = new CompleteColorInformation();
				this._fileName = "";
				this._hasRasterParams = false;
				this._rasterSize = 0.0;
				this._rasterSizeUnit = ScreenSizeUnit.lpi;
				this._rasterAngle = 0.0;
			}

			//------------------------------------------------
			public bool ReadCompleteColorInformation(bool fromFiles)
			{
				// Needs a successful LoadFromXML first: without a stored reply, or with IsValid
				// false, nothing is read.
				if (this._outXML == null || this._outXML.Length <= 0 || !this._isValid)
				{
					return false;
				}
				string tmp;
				try
				{
					// The stored reply is parsed again here, because only its string form is kept.
					XmlDocument xmlFile = new XmlDocument();
					xmlFile.LoadXml(this._outXML);
					int channel;
					#region COMPLETE_CHANNEL_INFO
					// Read ColorInformation----------------------------------

					//COLOR_INFO - Current entry under test for a single image
					channel = 0;
					// With fromFiles false, the colors come from the page-level colorInfo
					// siblings, and the walk stops at the first sibling with another name.
					// Channels are numbered by position, so three colorInfo nodes give channels 0,
					// 1 and 2.
					if (!fromFiles)
					{
						for (XmlNode colorInformation = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/colorInfo");
							colorInformation != null && colorInformation.Name == "colorInfo";
							colorInformation = colorInformation.NextSibling, channel++)
						{
							tmp = XmlTool.ReadXmlNode(colorInformation, "color");
							ChannelType ct = (ChannelType)Enum.Parse(typeof(ChannelType), tmp, true);  // ColorInformation - color
							// Entries are appended to the existing collection, so calling this
							// twice without a Reset in between lists every color twice.
							this._completChInfo.Add(new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(ct, channel));
							if (ct == ChannelType.ctSpot)
							{
								this._completChInfo[this._completChInfo.Count - 1].ColorName = XmlTool.ReadXmlNode(colorInformation, "spotcolorName");  // ColorInformation - spot color name
								// Only the main list marks spot colors of iftSep files as fromDB;
								// the per-file lists built below never set a color type.
								if (this._fileType == QUARORIO.CPTypes.ImageTypes.FileType.iftSep)
								{
									this._completChInfo[this._completChInfo.Count - 1].ColorType = QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.fromDB;
								}
							}
						}
					}
					#endregion
					#region FILES_LIST
					// Read FilesList----------------------------------
					XmlNode fileInfoChildren = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/info/FileParams");
					// Without any FileParams node, the page-level read is enough when fromFiles is
					// false, but when fromFiles is true there is nothing to read and the call
					// fails.
					if (fileInfoChildren == null)
					{
						return fromFiles ? false : true;
					}

					// File_PARAMS - The nodes in the File List node "FileParams" will tell us the driving image at each file path 
					int countFiles = 0;
					// One FileChildren per FileParams node
					while (fileInfoChildren != null && fileInfoChildren.Name == "FileParams")
					{
						// COLOR_INFO - Get the color_info sub-node inside of the FileParams node
						XmlNode listInfo = XmlTool.GetXmlNode(fileInfoChildren, "colorInfo");

						// A file entry without colorInfo fails the whole call, but lists and
						// colors already added for earlier files stay in place.
						if (listInfo == null)
						{
							return false;
						}

						CompleteColorInformation.FileListColorInfo completeColorInformation = new CompleteColorInformation.FileListColorInfo();
						// The per-file list is added before it is filled, so it remains in
						// FileColorList even if a later node throws.
						this._completChInfo.FileColorList.Add(completeColorInformation);
						completeColorInformation.FilePathName = XmlTool.ReadXmlNode(fileInfoChildren, "AdditionalParameters/fileParams/filepathname");

						// Channel numbers restart at 0 for each file. With fromFiles true and two
						// files holding 3 and 1 colors, ColorInfo gets four entries numbered 0, 1,
						// 2, 0, and FileColorList gets two lists.
						channel = 0;
						for (; listInfo != null && listInfo.Name == "colorInfo"; listInfo = listInfo.NextSibling)
						{
							tmp = XmlTool.ReadXmlNode(listInfo, "color");
							ChannelType ct = (ChannelType)Enum.Parse(typeof(ChannelType), tmp, true);  // ColorInformation - color
							string spotName = XmlTool.ReadXmlNode(listInfo, "spotcolorName");
							// With fromFiles false, the main list was already filled from the page
							// level, so only the per-file list is built here.
							if (fromFiles)
							{
								this._completChInfo.Add(new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(ct, channel));
								if (ct == ChannelType.ctSpot)
								{
									this._completChInfo[this._completChInfo.Count - 1].ColorName = spotName;
									if (this._fileType == QUARORIO.CPTypes.ImageTypes.FileType.iftSep)
									{
										this._completChInfo[this._completChInfo.Count - 1].ColorType = QUARORIO.CPTypes.ColorDefinition.ColorDefinition.colorType.fromDB;
									}
								}
							}

							completeColorInformation.Add(new QUARORIO.CPTypes.ColorDefinition.ColorDefinition(ct, channel));
							if (ct == ChannelType.ctSpot)
							{
								completeColorInformation[completeColorInformation.Count - 1].ColorName = spotName;
							}

							channel++;
						}

						fileInfoChildren = fileInfoChildren.NextSibling;
						countFiles++;
					}
					// read FilesList
					#endregion
				}
				catch (System.Exception)
				{
					return false;
				}
				return true;
			}
			//------------------------------------------------
			private bool FindColor(ChannelType chType, string spotName, CompleteColorInformation chInfo)
			{
				// Linear search: channels that are not spot colors match on type alone, spot
				// channels must also match the name exactly, and the first match returns true.
				for (int i = 0; i < chInfo.Count; i++)
				{
					if (chInfo[i].ChannelColor == chType)
					{
						if (chType == ChannelType.ctSpot)
						{
							if (spotName == chInfo[i].ColorName)
							{
								return true;
							}
						}
						else
						{
							return true;
						}
					}
				}
				return false;
			}


			//------------------------------------------------
			public bool ReadFileList()
			{
				// The map is cleared before the validity check, so a call on an invalid object
				// leaves it empty.
				this._nativeFileList.Clear();

				if (this._outXML == null || this._outXML.Length <= 0 || !this._isValid)
				{
					return false;
				}
				
				try
				{
					XmlDocument xmlFile = new XmlDocument();
					xmlFile.LoadXml(this._outXML);
					string tmp;
					XmlNode fileListNode = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/filelist");
					XmlNode colorInformation = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/colorInfo");
					int fileCount = 0;

					// filelist and colorInfo siblings are paired by position and walked together.
					// The loop ends when either runs out or reaches a sibling with a different
					// name, so four colorInfo nodes and three filelist nodes give three entries,
					// keyed 0, 1 and 2.
					while (colorInformation != null && colorInformation.Name == "colorInfo" && fileListNode != null && fileListNode.Name == "filelist")
					{
						NativeFileInfo info = new NativeFileInfo();

						info.FilePathName = XmlTool.ReadXmlNode(fileListNode, "filepathname");
						tmp = XmlTool.ReadXmlNode(colorInformation, "color");
						info.Color = (ChannelType)Enum.Parse(typeof(ChannelType), tmp, true);

						// Dictionary.Add throws on a duplicate key, but fileCount rises by one on
						// each pass, so keys never repeat.
						this._nativeFileList.Add(fileCount, info);

						colorInformation = colorInformation.NextSibling;
						fileListNode = fileListNode.NextSibling;
						fileCount++;
					}
				}
				catch (System.Exception)
				{
					// An unknown color name makes Enum.Parse throw; entries added before that
					// point remain in the map.
					return false;
				}
				return true;
			}

			//------------------------------------------------
			public string GetFileFromNativeList(int noChannel)
			{
				// Keys are the consecutive indexes written by ReadFileList, so checking against
				// Count is enough for the lookup below. Before ReadFileList runs, the map is empty
				// and every index returns null.
				if (noChannel < 0 || noChannel >= this._nativeFileList.Count || !this._isValid)
				{
					return null;
				}

				return this._nativeFileList[noChannel].FilePathName;
			}

			//------------------------------------------------
			public string GetEmbeddedICCColorProfileName()
			{
				// Unlike the other readers, this method does not check IsValid; it needs only a
				// stored reply with AdditionalParameters. LoadXml is not inside a try here, so a
				// parse error reaches the caller.
				if (this._outXML == null || this._outXML.Length <= 0)
				{
					return string.Empty;
				}

				XmlDocument xmlFile = new XmlDocument();
				xmlFile.LoadXml(this._outXML);
				XmlNode additionalParameters = XmlTool.GetXmlNode(xmlFile.DocumentElement, "page/info/AdditionalParameters");
				if (additionalParameters == null)
				{
					return string.Empty;
				}

				return XmlTool.ReadXmlNode(additionalParameters, "fileParams/EmbeddedProfileName");
			}

			//---------------------------------------------------
			// File type related methods
			//---------------------------------------------------
			private string GetFileTypeString(QUARORIO.CPTypes.ImageTypes.FileType fileType)
			{
				return string.Empty;
			}
			//---------------------------------------------------
			private Icon GetFileIcon()
			{
				// The icons are embedded resources of the assembly that contains this code, looked
				// up by their manifest names.
				Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
				if(thisExe == null)
				{
					return null;
				}
				string iconName = "";
				// Each file type picks one resource name, and any type not listed gets the default
				// icon.
				switch(this._fileType)
				{
					case QUARORIO.CPTypes.ImageTypes.FileType.iftJPEG:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftAIF:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexCT_native:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexCT_handshake:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTiffIt_CT:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftPhotoshopEPS:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftPhotoshopDCS:
						iconName = "CPTools.FileControls.CT.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexLW_native:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexLW_handshake:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTiffIt_LW:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTiffIt_HC:
						iconName = "CPTools.FileControls.LW.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexPG_native:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexPG_handshake:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitex_CT_LW:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftScitexAssign:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTiffIt_FP:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTiffIt_CT_LW:
						iconName = "CPTools.FileControls.CTLW.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftSep:
						iconName = "CPTools.FileControls.Native.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF_T4:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF_T6:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF_RLE:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftPresstek:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftLEN:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftPGB:
						iconName = "CPTools.FileControls.1Bit.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftRAW:
						iconName = "CPTools.FileControls.RAW.ico";
						break;
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF_LZW:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftTIFF_PackBits:
					case QUARORIO.CPTypes.ImageTypes.FileType.iftQUARORIOImage:
						// Plain TIFF types and QUARORIO images use the 1-bit icon only when
						// BitsPerChannel is exactly 1. Every other depth, including 0 after a
						// reset, gets the CT icon.
						if(this._bitsPerChannel == 1)
						{
							iconName = "CPTools.FileControls.1Bit.ico";
						}
						else
						{
							iconName = "CPTools.FileControls.CT.ico";
						}
						break;
					default:
						iconName = "CPTools.FileControls.Default.ico";
						break;
				}
				// A missing resource gives a null stream and so a null icon; a resource that is
				// found is loaded at 16 by 16 pixels.
				Stream iconFile = thisExe.GetManifestResourceStream(iconName);
				if (iconFile != null)
				{
					return new Icon(iconFile, 16, 16);
				}
				return null;
			}
			//---------------------------------------------------

			#region NativeFileInfo
			[Guid("209AA999-3D36-41ec-96A7-856E2B4F9129")]
			public class NativeFileInfo
			{
				private ChannelType _color;
				private string _filePathName;

				public NativeFileInfo()
				{
					// 0 is the ChannelType value whose underlying number is zero.
					this._color = 0;
					this._filePathName = string.Empty;
				}


				//------------------------------------
				public ChannelType Color
				{
					get { return _color; }
					set { _color = value; }
				}
				//------------------------------------
				public string FilePathName
				{
					get { return _filePathName; }
					set { _filePathName = value; }
				}
			}
			#endregion

			#region CompleteColorInformation

			/// <summary>
			/// The GUID attribute fixes the identity that COM clients see for this type.
			/// </summary>
			[Guid("82E0DA44-9F5B-4d0a-A077-E9D996E5DE3E")]
			public class CompleteColorInformation : ArrayList
			{
				/// <summary>
				/// Holds FileListColorInfo objects, one for each FileParams node read by
				/// ReadCompleteColorInformation; the setter lets callers replace the whole list.
				/// </summary>
				private ArrayList _fileColorList;

				public CompleteColorInformation()
				{
					this._fileColorList = new ArrayList();
				}

				/// <summary>
				/// The new indexer casts each element to ColorDefinition. It hides the ArrayList
				/// indexer only when the object is used through this type, and an element of
				/// another type makes the cast throw.
				/// </summary>
				public new CPTypes.ColorDefinition.ColorDefinition this[int index]
				{
					get { return (CPTypes.ColorDefinition.ColorDefinition)(base[index]); }
					set { base[index] = value; }
				}

				public ArrayList FileColorList
				{
					get { return _fileColorList; }
					set { _fileColorList = value; }
				}

				//-----------------------------------------------------
				public FileListColorInfo GetColorInfoFromInputFile(string filePathName)
				{
					// Linear search with an exact, case-sensitive string compare; the first
					// matching file wins, and null means none matched.
					for (int i = 0; i < this._fileColorList.Count; i++)
					{
						if (((FileListColorInfo)this._fileColorList[i]).FilePathName == filePathName)
						{
							return (FileListColorInfo)this._fileColorList[i];
						}
					}

					return null;
				}
				
				//------------------------------------------------------
				[Guid("B2D256B6-83E6-48ab-9BB0-A5A4B867DF23")]
				public class FileListColorInfo : ArrayList
				{
					/// <summary>
					/// Path of the file these colors belong to, taken from
					/// AdditionalParameters/fileParams/filepathname of its FileParams node.
					/// </summary>
					private string _FilePathName;

					public FileListColorInfo()
						: base()
					{
					}

					/// <summary>
					/// Same typed-indexer pattern as the outer collection: elements are cast to
					/// ColorDefinition on read.
					/// </summary>
					public new CPTypes.ColorDefinition.ColorDefinition this[int index]
					{
						get { return (CPTypes.ColorDefinition.ColorDefinition)base[index]; }
						set { base[index] = value; }
					}

					public string FilePathName
					{
						get { return _FilePathName; }
						set { _FilePathName = value; }
					}
				}
			}
			#endregion
		}
	}
	#endregion
}
