/*
 * Holds image-processing settings and writes and reads them as an ImageProcessing XML element with
 * a Plugged attribute. LargeImageAlsPaper, ScaleDef and Mirror are stored as ints but serialized
 * as names of the LargeImage, ScaleDef and MirroringOption enums, and ScalePlugged is stored as an
 * attribute on the ScaleDef element. Most setters raise ImageProcChangedEvent on a real change
 * while FireChangedEvent is true. LoadFromXML calls Reset, which clears that flag and restores
 * defaults, then reads each element and raises the event once itself.
 */
using QUARORIO.BasicTypes.Types;

using QUARORIO.Tools.XML;
using System;
using System.Xml;
using System.Diagnostics;
using QUARORIO.BasicTypes.Definitions;

namespace QUARORIO.CPTypes.Workflow
{
	/// <summary>
	/// Unlike WorkflowCleanUpParams, FireChangedEvent starts false here and every load turns it off
	/// again, so setters notify only after a caller sets it to true.
	/// </summary>
	public class WorkflowImageProcParams : ParamsBase
	{
		#region Variables
		private bool _plugged;

		private int _largeImage;
		private bool _scalePlugged;
		private int _scaleDef;
		/// <summary>
		/// Scale factors start at 100 and Reset restores 100 before each load, but LoadFromXML
		/// passes 0 as the fallback for Scale_x and Scale_y.
		/// </summary>
		private double _scaleX = 100;
		private double _scaleY = 100;
		private double _width;
		private double _height;
		private double _longEdge;
		private int _mirror;
		private bool _invertChannels;
		private int _sharpness3D;
		
		private bool _fireChangedEvent=false;
		#endregion
		#region Events

		/// <summary>
		/// Image proc changed event
		/// </summary>
		public event ParamsChangedDelegate ImageProcChangedEvent;

		#endregion

		#region Properties
		public bool FireChangedEvent
		{
			set{ _fireChangedEvent = value; }
			get{ return _fireChangedEvent; }
		}

		public bool Plugged
		{
			get { return _plugged; }
			set { _plugged = value; }
		}

		public int LargeImageAlsPaper
		{
			get
			{
				return _largeImage;
			}
			set
			{
				if (_largeImage == value)
					return;
				_largeImage = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public bool ScalePlugged
		{
			get
			{
				return _scalePlugged;
			}
			set
			{
				if (_scalePlugged == value)
					return;
				_scalePlugged = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public int ScaleDef
		{
			get
			{
				return _scaleDef;
			}
			set
			{
				if (_scaleDef == value)
					return;
				_scaleDef = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public double ScaleX
		{
			get
			{
				return _scaleX;
			}
			set
			{
				if (_scaleX == value)
					return;
				_scaleX = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public double ScaleY
		{
			get
			{
				return _scaleY;
			}
			set
			{
				if (_scaleY == value)
					return;
				_scaleY = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				if (_width == value)
					return;
				_width = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				if (_height == value)
					return;
				_height = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public double LongEdge
		{
			get
			{
				return _longEdge;
			}
			set
			{
				if (_longEdge == value)
					return;
				_longEdge = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public int Mirror
		{
			get
			{
				return _mirror;
			}
			set
			{
				if (_mirror == value)
					return;
				_mirror = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public bool InvertChannels
		{
			get
			{
				return _invertChannels;
			}
			set
			{
				if (_invertChannels == value)
					return;
				_invertChannels = value;
				if (_fireChangedEvent && ImageProcChangedEvent != null)
					ImageProcChangedEvent(this);
			}
		}
		
		public int Sharpness3D
		{
			get
			{
				return _sharpness3D;
			}
			set
			{
				if (_sharpness3D == value)
					return;
				// Unlike the other value setters, this one never raises ImageProcChangedEvent.
				_sharpness3D = value;
			}
		}
		#endregion
		/// <summary>
		/// Load Image Proc params from strXML
		/// </summary>
		public override bool LoadFromXML(string strXML)
		{
			// Reset runs before parsing and also switches FireChangedEvent off; Plugged is neither
			// reset nor read here.
			Reset();
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			XmlNode node = null;
			try
			{
				xml.LoadXml(strXML);

				node = xml.DocumentElement;
				if (node != null)
				{
					// The Plugged attribute on the ScaleDef element holds _scalePlugged, matching
					// how SaveToXML writes it.
					_scalePlugged = XmlTool.ReadXmlNodeAttributeBool(node, "ScaleDef", "Plugged", false);
					// Enum-backed values are parsed only when the element text is non-empty;
					// otherwise the reset value 0 stays. Enum.Parse accepts a member name or a
					// numeric string, and anything else throws ArgumentException, which the
					// XmlException handler below does not catch.
					string temp=XmlTool.ReadXmlNode(node, "LargeImage");
					if(temp!=string.Empty)
						_largeImage = (int)Enum.Parse(typeof(LargeImage), temp);
					temp=XmlTool.ReadXmlNode(node, "ScaleDef");
					if(temp!=string.Empty)
						_scaleDef = (int)Enum.Parse(typeof(ScaleDef), temp);
					_scaleX = XmlTool.ReadXmlNodeDouble(node, "Scale_x", 0);
					_scaleY = XmlTool.ReadXmlNodeDouble(node, "Scale_y", 0);
					_width = XmlTool.ReadXmlNodeDouble(node, "Width", 0);
					_height = XmlTool.ReadXmlNodeDouble(node, "Height", 0);
					_longEdge = XmlTool.ReadXmlNodeDouble(node, "LongEdge", 0);
					temp=XmlTool.ReadXmlNode(node, "Mirror");
					if(temp!=string.Empty)
						_mirror = (int)Enum.Parse(typeof(MirroringOption), temp);
					_invertChannels = XmlTool.ReadXmlNodeBool(node, "InvertChannels", false);
					_sharpness3D = XmlTool.ReadXmlNodeInt(node, "Sharpness3D", 0);
				}
			}
			catch (global::System.Xml.XmlException e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "LoadFromXML", e.Message));
				return false;
			}

			// This notification ignores FireChangedEvent, which Reset has just set false, so it is
			// the only event a load produces.
			if (ImageProcChangedEvent != null)
				ImageProcChangedEvent(this);

			return true;
		}

		/// <summary>
		/// Save image processing params to xml string reference
		/// </summary>
		public override bool SaveToXML(ref string strXML)
		{
			try
			{
				using (XmlTextWriterString xmlTextWriterString = new XmlTextWriterString())
				{
					xmlTextWriterString.WriteStartElement("ImageProcessing");
					xmlTextWriterString.WriteAttributeString("Plugged", _plugged.ToString());
					{
						// The casts turn stored ints back into enum names. An int with no matching
						// member prints as its number, e.g. 7 becomes "7", which Enum.Parse in
						// LoadFromXML reads back as 7.
						xmlTextWriterString.WriteElementString("LargeImage", ((LargeImage)_largeImage).ToString());
						
						xmlTextWriterString.WriteElementAttributeString("ScaleDef", ((ScaleDef)_scaleDef).ToString(), "Plugged", _scalePlugged.ToString());

						// double.ToString uses the current culture, so 12.5 is written as "12,5"
						// where the decimal separator is a comma.
						xmlTextWriterString.WriteElementString("Scale_x", _scaleX.ToString());
						xmlTextWriterString.WriteElementString("Scale_y", _scaleY.ToString());
						xmlTextWriterString.WriteElementString("Width", _width.ToString());
						xmlTextWriterString.WriteElementString("Height", _height.ToString());
						xmlTextWriterString.WriteElementString("LongEdge", _longEdge.ToString());
						xmlTextWriterString.WriteElementString("Mirror", ((MirroringOption)_mirror).ToString());
						xmlTextWriterString.WriteElementString("InvertChannels", _invertChannels.ToString());
						xmlTextWriterString.WriteElementString("Sharpness3D", _sharpness3D.ToString());
					}
					xmlTextWriterString.WriteEndElement();

					xmlTextWriterString.Close();
					// strXML is assigned only on success; on XmlException it keeps the caller's
					// value.
					strXML = xmlTextWriterString.GetXml();
				}
			}
			catch (XmlException e)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "SaveToXML", e.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Validate the image proc parameters
		/// </summary>
		public override bool Validate()
		{
			// No checks are made; every combination of values is accepted.
			return true;
		}
		
		/// <summary>
		/// Intializes the values of the class.
		/// 
		/// Added because all instances where the customer selects the outvariation
		/// they are expecting the below values onto the load proccess, instead of getting them by default
		/// </summary>
		private void Reset()
		{
			// Mirrors the field initializers except _fireChangedEvent, which is forced false.
			// _sharpness3D and _plugged are not reset here.
			_largeImage = 0;
			_scalePlugged = false;
			_scaleDef = 0;
			_scaleX = 100;
			_scaleY = 100;
			_width = 0;
			_height = 0;
			_longEdge = 0;
			_mirror = 0;
			_invertChannels = false;
			// After every load, the setters stay silent until a caller sets FireChangedEvent back
			// to true.
			_fireChangedEvent = false;
		}
	}
}
