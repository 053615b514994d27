using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

using QUARORIO.Tools.XML;
using QUARORIO.Tools.Attributes;
using QUARORIO.Controls.PropertyControls;
using QUARORIO.CPTypes.System;
using QUARORIO.Controls;

namespace QUARORIO.CP.Printer
{
	/// <summary>
	/// This class defines a printer connection for a tcp/ip printer.
	/// </summary>
	[QUARORIOXmlSerializable(PrinterProoferConnection.PROOFER_STR)]
	public class PrinterProoferConnection : IPrinterConnectionBase
	{
		/// <summary>
		/// Also used as the serializer node name, the display search key and the ToString result.
		/// </summary>
		private const string PROOFER_STR = "Proofer";
		private static IPrinterTypePool _printerTypePool;
		/// <summary>
		/// Null until Proofer is assigned or an address or port setter runs.
		/// </summary>
		private TcpIpItem mSelectedAddress;

		/// <summary>
		/// Event to signal changes in connection.
		/// </summary>
		public event EventHandler<EventArgs> ConnectionChanged;

		/// <summary>
		/// The description of printer connection. Including a UI editor and donversionsconverter to translate between TcpIpItem and string.
		/// </summary>
		[QUARORIODisplayAttribute(PROOFER_STR, "Connection", "Name of the TCP/IP proofer.",
			ResourceType = typeof (QUARORIO.CPTypes.Properties.Resources),
			DisplayNameSearchValue = PROOFER_STR,
			CategoryNameSearchValue = "Connection",
			DisplayDescriptionSearchValue = "NameOfProofer")]
		[QUARORIOEnumGroup("Connection")]
		[Editor(typeof(ProoferConnectionEditor), typeof(GMGUITypeEditor))]
		public TcpIpItem Proofer
		{
			get	
			{
				// The placeholder returned here is not stored. Edits made to it are lost, and each
				// read returns a different object.
				if(mSelectedAddress == null)
				{
					return new TcpIpItem();
				}
				return mSelectedAddress;
			}
			set
			{
				// Compares references only. Reassigning the same mutated instance raises no
				// ConnectionChanged. Changes made through AddressNumber, TcpIpAddress or HexPort
				// never raise it either.
				if(ReferenceEquals(mSelectedAddress, value))
					return;

				mSelectedAddress = value;

				if (ConnectionChanged != null)
				{
					ConnectionChanged(this, new EventArgs());
				}
			}
		}

		/// <summary>
		/// Property for the ip address in binaries.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "AddressNumber")]
		public long AddressNumber
		{
			get
			{
				// 0 when no address exists.
				long returnValue = 0;
				try
				{
					if(mSelectedAddress != null)
					{
						returnValue = mSelectedAddress.Address;
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "AddressNumberGet", ex.Message));
					throw;
				}

				return returnValue;
			}
			set
			{
				// Setters create the item on demand, so they work before Proofer is assigned.
				if(mSelectedAddress == null)
				{
					mSelectedAddress = new TcpIpItem();
				}

				// no change does nothing
				if(mSelectedAddress.Address == value) return;

				mSelectedAddress.Address = value;
			}
		}

		/// <summary>
		/// Property for the ip address in a string.
		/// </summary>
		[QUARORIODisplayAttribute("Proofer Address", "Connection", "The TCP/IP address of the proofer.",
			ResourceType = typeof (QUARORIO.CPTypes.Properties.Resources),
			DisplayNameSearchValue = "ProoferAddress",
			CategoryNameSearchValue = "Connection",
			DisplayDescriptionSearchValue = "AddressOfProofer")]
		[QUARORIOEnumGroupAttribute("Connection")]
		[QUARORIOXmlSerializeProperty(NodeName = "Address")]
		public string TcpIpAddress
		{
			get
			{
				// Empty string when no address exists.
				string returnValue = String.Empty;
				try
				{
					if(mSelectedAddress != null)
					{
						returnValue = mSelectedAddress.IpAddress;
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "TcpIpAddressGet", ex.Message));
					throw;
				}

				return returnValue;
			}
			set
			{
				if(mSelectedAddress == null)
				{
					mSelectedAddress = new TcpIpItem();
				}

				// no change does nothing
				if(mSelectedAddress.IpAddress == value) return;

				mSelectedAddress.IpAddress = value;
			}
		}

		/// <summary>
		/// Property for the ip port in a string.
		/// </summary>
		[QUARORIODisplayAttribute("Proofer Port", "Connection", "The port number of the proofer.",
			ResourceType = typeof (QUARORIO.CPTypes.Properties.Resources),
			DisplayNameSearchValue = "ProoferPort",
			CategoryNameSearchValue = "Connection",
			DisplayDescriptionSearchValue = "PortOfProofer")]
		[QUARORIOEnumGroupAttribute("Connection")]
		public Int32 TcpIpPort
		{
			// Read-only and not serialized. The port is only written through HexPort.
			get
			{
				int returnValue = 0;
				try
				{
					if(mSelectedAddress != null)
					{
						returnValue = mSelectedAddress.IpPort;
					}
				}
				catch (Exception ex)
				{
					Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "TcpIpPortGet", ex.Message));
					throw;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Property for the port number in hex. Setting the port number.
		/// </summary>
		[QUARORIOXmlSerializeProperty(NodeName = "Port")]
		public string HexPort
		{
			get
			{
				// Lower-case hex without a prefix. For example, port 9100 gives "238c", and no
				// address gives "0".
				return Convert.ToString(TcpIpPort, 16);
			}
			set
			{
				if(mSelectedAddress == null)
				{
					mSelectedAddress = new TcpIpItem();
				}

				// Parsed as base 16, so "238C" gives 9100. Null yields 0, and text that is not hex
				// throws FormatException.
				mSelectedAddress.IpPort = Convert.ToInt32(value, 16);
			}
		}

		/// <summary>
		/// The printer connection type.
		/// </summary>
		public ConnectionType ConnectType
		{
			get { return ConnectionType.Proofer; }
		}

		/// <summary>
		/// A printer type pool for TCP/IP printer with IP registration.
		/// </summary>
		public static IPrinterTypePool PrinterTypePool
		{
			// Static, so one pool is shared by every proofer connection.
			get { return _printerTypePool; }
			set { _printerTypePool = value; }
		}

		/// <summary>
		/// Prints if to string.
		/// </summary>
		/// <returns>That method returns a INI file friendly string representation of the printer connection.</returns>
		public override string ToString()
		{
			return PROOFER_STR;
		}

		/// <summary>
		/// Validates the information stored in this class.
		/// </summary>
		/// <returns>
		///     Always <c>true</c>.
		/// </returns>
		public bool Validate()
		{
			return true;
		}

		public string GetDescription()
		{
			// Empty when no address is set. Otherwise the resource format combines "Proofer" with
			// the address display text.
			string retVal = String.Empty;

			try
			{
				if (mSelectedAddress != null)
				{
					retVal = string.Format(QUARORIO.CPTypes.Properties.Resources.ItemValueFormat, ToString(), mSelectedAddress.Display);
				}
			}
			catch (Exception ex)
			{
				Trace.TraceError(string.Format("{0}: {1}: {2}", GetType(), "GetDescription", ex.Message));
				throw;
			}
			return retVal;
		}
	}
}
