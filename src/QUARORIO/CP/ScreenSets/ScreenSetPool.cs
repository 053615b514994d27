using System;
using System.Xml;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Threading;

using QUARORIO.Caching.Interfaces;
using QUARORIO.Caching.JobElements;
using QUARORIO.CPInterop;
using QUARORIO.CPTypes.StaticFct;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.Types;
using QUARORIO.Localized.Resources.Properties;
using QUARORIO.Tools.XML;
using QUARORIO.Util.Interfaces;

namespace QUARORIO.CP.ScreenSets
{
	/// <summary>
	/// A list of screensets identified by unique name that are
	/// part of CP and kept in-memory for easy access.
	/// </summary>
	/// <remarks>
	/// 'Pool' implies control over access and sharing and usually resource management.
	/// </remarks>
	public class ScreenSetPool : IScreenSetPool
	{
		/// <summary>
		/// Supplies the screens folder path and the default screen unit that every loaded channel
		/// is converted to.
		/// </summary>
		private ICPSystem _iSystem;
		private IInterop _interop;
		private bool _init;
		/// <summary>
		/// Guards _screenSetList; readers and the reload writer wait at most _timeOut milliseconds
		/// before the lock call throws.
		/// </summary>
		private ReaderWriterLock _lock;
		private int _timeOut;
		private Dictionary<string, IScreenSet> _screenSetList;

		#region constructor
		public ScreenSetPool(ICPSystem iSystem, IInterop interop)
		{
			_interop = interop;
			_iSystem = iSystem;
			_init = false;
			_timeOut = 10000;
			_lock = new ReaderWriterLock();
			_screenSetList = new Dictionary<string, IScreenSet>();
			// Loads the list at construction; failures leave the pool empty but still marked
			// initialised.
			MakeScreenSetList();
		}
		#endregion


		#region public members

		/// <summary>
		/// Rebuilds the whole list from the engine; returns false if the path, the engine call or
		/// parsing failed, and the pool then holds whatever was read before the failure.
		/// </summary>
		public bool ResetScreenSets()
		{
			return MakeScreenSetList();
		}

		/// <summary>
		/// Returns a collection of screen set names.
		/// </summary>
		public IEnumerable<string> ScreenSetNameList
		{
			get
			{
				// The reader lock is taken on the first MoveNext and held until enumeration ends
				// or the enumerator is disposed, so a caller that stops early without disposing
				// keeps reloads blocked.
				this._lock.AcquireReaderLock(this._timeOut);
				try
				{
					foreach (string key in _screenSetList.Keys)
					{
						// Checked per key, so a reload that starts mid-enumeration makes the rest
						// of the sequence empty.
						if (_init) yield return key;
					}
				}
				finally
				{
					this._lock.ReleaseReaderLock();
				}
			}
		}


		/// <summary>
		/// Gets a screen set by name.
		/// </summary>
		/// <param name="name">The name of the screen set.</param>
		///<returns>The screen set, null if the screen set could not be found.</returns>
		public IScreenSet GetScreenSet(string name)
		{
			// Returns null both before the first load completes and while a reload is running.
			if (!_init)
				return null;

			_lock.AcquireReaderLock(_timeOut);
			IScreenSet screenSet = null;
			try
			{
				_screenSetList.TryGetValue(name, out screenSet);
			}
			finally
			{
				_lock.ReleaseReaderLock();
			}
			return screenSet;
		}


		/// <summary>
		/// Gets a screen set by id.
		/// </summary>
		/// <param name="id">The id of the screen set.</param>
		/// <returns>The screen set, null if the screen set could not be found.</returns>
		public IScreenSet GetScreenSet(Guid id)
		{
			if (!_init)
				return null;
			_lock.AcquireReaderLock(_timeOut);
			IScreenSet screenSet = null;
			try
			{
				// Linear scan; if two sets share a CLSID, the first one met in dictionary order is
				// returned.
				foreach (IScreenSet iScreenSet in _screenSetList.Values)
				{
					if (iScreenSet.SetID == id)
					{
						screenSet = iScreenSet;
						break;
					}
				}
			}
			finally
			{
				_lock.ReleaseReaderLock();
			}
			return screenSet;
		}

		/// <summary>
		/// Returns a collection of all screen sets list.
		/// </summary>
		public IEnumerable<IScreenSet> ScreenSetList
		{
			get
			{
				this._lock.AcquireReaderLock(this._timeOut);
				try
				{
					foreach (IScreenSet channel in this._screenSetList.Values)
					{
						if (_init) yield return channel;
					}
				}
				finally
				{
					this._lock.ReleaseReaderLock();
				}
			}
		}
		#endregion

		#region private members, including c++ interop


		/// <summary>
		/// Interop: Retrieves a list of all available ScreenSets from the Engine and makes .NET  screen sets out of it.
		/// </summary>
		private bool MakeScreenSetList()
		{
			bool ok = true;

			_init = false;
			// Without the engine the pool stays uninitialised and every getter returns null or
			// nothing.
			if (_interop == null)
				return false;

			_lock.AcquireWriterLock(_timeOut);
			try
			{
				// Cleared under the writer lock, so no reader enumerates the list while it changes.
				_screenSetList.Clear();
				string path = String.Empty;
				PathType dummy = PathType.Absolute;
				// The placeholder path is resolved through the path translator; an empty result
				// counts as failure.
				if (_iSystem.PathTranslator.TranslateToAbsolutePath("*FileSystem*\\Screens\\", ref path, ref dummy) && !string.IsNullOrEmpty(path))
				{
					string xmlList = String.Empty;
					_interop.ScreenSet.GetScreenSetList(path, out xmlList);
					// An empty reply from the engine leaves an empty pool and still reports
					// success.
					if (!string.IsNullOrEmpty(xmlList))
						ok = ReadScreenSetList(xmlList);
				}
				else
				{
					ok = false;
				}
			}
			catch (COMException)
			{
				ok = false;
			}
			catch (Exception)
			{
				ok = false;
			}
			finally
			{
				_lock.ReleaseWriterLock();
			}
			// Set even when loading failed, so the getters serve whatever partial list was read.
			_init = true;
			return (ok);
		}

		/// <summary>
		/// Interop: Reads a list of ScreenSets from a given interop document.
		/// </summary>
		private bool ReadScreenSetList(string xmlList)
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.LoadXml(xmlList);

				// Walks sibling nodes from the first Screenset element and stops at the first
				// sibling with another name, so later Screenset elements after a foreign node are
				// ignored.
				XmlNode screensetNode = xmlDocument.DocumentElement.GetXmlNode("Screenset");
				while (screensetNode != null && screensetNode.Name == "Screenset")
				{
					ScreenSet screenSet = new ScreenSet();

					screenSet.SetID = XmlConvert.ToGuid(screensetNode.ReadXmlNode("CLSID"));
					string freqUnitSuffix = string.Empty;
					screenSet.ScreenChannelList = new List<IScreenSetChannel>();
					XmlNode channelNode = screensetNode.GetXmlNode("channel");
					while (channelNode != null && channelNode.Name == "channel")
					{
						ScreenSetChannel screenSetChannel = new ScreenSetChannel();
						screenSetChannel.SetID = screenSet.SetID;
						// -1 marks a value absent from the engine XML.
						screenSetChannel.NominalScreenAngle = channelNode.ReadXmlNodeDouble("NominalScreenAngle", -1);
						screenSetChannel.NominalScreenFrequency = channelNode.ReadXmlNodeDouble("NominalScreenCount", -1);
						screenSetChannel.ScreenAngle = channelNode.ReadXmlNodeDouble("ScreenAngle", -1);
						screenSetChannel.ScreenFrequency = channelNode.ReadXmlNodeDouble("ScreenCount", -1);
						screenSetChannel.Resolution = channelNode.ReadXmlNodeDouble("Resolution", -1);
						String tmp = channelNode.ReadXmlNode("DotForm");
						// Case-insensitive parse; an unknown dot form throws and ends the whole
						// read, keeping only the sets added so far.
						screenSetChannel.DotForm = (DotForm)Enum.Parse(typeof(DotForm), tmp, true);
						screenSetChannel.FilePathName = channelNode.ReadXmlNode("FilePathName");

						// The set name comes from the first channel only, built before unit
						// conversion, so it shows the frequency in the engine's unit, e.g. '150
						// lpi/SM'.
						if (string.IsNullOrEmpty(freqUnitSuffix))
							freqUnitSuffix = string.Format(Resources.ForwardSlashDelimiterFormat, string.Format(Resources.ValueUnitsFormat, screenSetChannel.NominalScreenFrequency, screenSetChannel.Unit.ToString()), screenSetChannel.DotForm.ToString());

						// Convert if necessary.
						if (screenSetChannel.Unit != _iSystem.SystemDefaults.DefaultScreenUnit)
						{
							// Only the two frequencies are converted; angles and resolution keep
							// their read values.
							screenSetChannel.ScreenFrequency =
								UnitConverter.Convert(screenSetChannel.ScreenFrequency, screenSetChannel.Unit,
													  _iSystem.SystemDefaults.DefaultScreenUnit);
							screenSetChannel.NominalScreenFrequency =
								UnitConverter.Convert(screenSetChannel.NominalScreenFrequency, screenSetChannel.Unit,
													  _iSystem.SystemDefaults.DefaultScreenUnit);
							// Updated last so both conversions above use the original unit.
							screenSetChannel.Unit = _iSystem.SystemDefaults.DefaultScreenUnit;
						}
						screenSet.ScreenChannelList.Add(screenSetChannel);
						channelNode = channelNode.NextSibling;
					}

					screenSet.ScreenSetName = freqUnitSuffix;
					// Duplicate names get the copy suffix appended repeatedly until unique, e.g.
					// 'X', 'X - Copy', 'X - Copy - Copy'.
					while (_screenSetList.ContainsKey(screenSet.ScreenSetName))
						screenSet.ScreenSetName = string.Format(Resources.ValueDashValueFormat, screenSet.ScreenSetName, Resources.Copy_Appendix);

					_screenSetList.Add(screenSet.ScreenSetName, screenSet);
					screensetNode = screensetNode.NextSibling;
				}
			}
			catch (Exception)
			{
				return (false);
			}
			return (true);
		}
		#endregion
	}
}
