using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes.System;

namespace QUARORIO.CP.ScreenSets
{
	/// <summary>
	/// A 'Screen Set' aggregates screen channels into a defined set.
	/// </summary>
	[ComVisible(false)]
	internal class ScreenSet : IScreenSet
	{
		#region Member Variables

		/// <summary>
		/// Copied into each channel's SetID when the set is read, so the channels can be traced
		/// back to their set.
		/// </summary>
		private Guid _setID;
		// Name of the screen set e.g. '150/SM'
		private string _screenSetName;
		// List of channels that are part of this screen set
		private List<IScreenSetChannel> _screenChannelList;

		#endregion

		#region Properties

		/// <summary>
		/// Read/Write Property: Gets/Sets the set ID of the screen set.
		/// </summary>
		public Guid SetID
		{
			get
			{
				return _setID;
			}
			set
			{
				_setID = value;
			}
		}

		/// <summary>
		/// Read/Write Property: Gets/Sets the name of the screen set.
		/// </summary>
		public string ScreenSetName
		{
			get
			{
				return _screenSetName;
			}
			set
			{
				_screenSetName = value;
			}
		}

		/// <summary>
		/// Read/Write Property: Gets/Sets the channels which are part of this screen set.
		/// </summary>
		public List<IScreenSetChannel> ScreenChannelList
		{
			get
			{
				return _screenChannelList;
			}
			set
			{
				_screenChannelList = value;
			}
		}

		#endregion

		#region public methods
		/// <summary>
		/// Inserts a channel into the screen set at the given index.
		/// </summary>
		/// <param name="iIndex">The position at which the channel shall be inserted.</param>
		/// <param name="iScreenSetChannel">The channel to be inserted.</param>
		public void InsertScreenChannel(int iIndex, IScreenSetChannel iScreenSetChannel)
		{
			// Duplicates are skipped silently; an index outside 0..Count still makes List.Insert
			// throw.
			if (!_screenChannelList.Contains(iScreenSetChannel))
				_screenChannelList.Insert(iIndex, iScreenSetChannel);
		}

		/// <summary>
		/// Adds a channel at the end of the current screen set.
		/// </summary>
		/// <param name="iScreenSetChannel"><see cref="IScreenSetChannel"/> The channel to be added.</param>
		public void AddScreenChannel(IScreenSetChannel iScreenSetChannel)
		{
			// Unlike InsertScreenChannel, no duplicate check is made here.
			_screenChannelList.Add(iScreenSetChannel);
		}


		/// <summary>
		/// Removes a channels from the screen set at the given index.
		/// </summary>
		/// <param name="iIndex">The position of the channel to be removed.</param>
		public void RemoveScreenChannel(int iIndex)
		{
			// Out-of-range indices are ignored rather than raising an error, as in the setters
			// below.
			if (iIndex >= 0 && iIndex < _screenChannelList.Count)
				_screenChannelList.RemoveAt(iIndex);
		}

		/// <summary>
		/// Sets the nominal screen angle of the screen set channel at the given index.
		/// </summary>
		/// <param name="iIndex">The position of the screen set channel which specifies the nominal screen angle.</param>
		/// <param name="iAngle">The value of the nominal screen angle.</param>
		public void SetNominalScreenAngle(int iIndex, double iAngle)
		{
			if (iIndex >= 0 && iIndex < _screenChannelList.Count)
				_screenChannelList[iIndex].NominalScreenAngle = iAngle;
		}

		/// <summary>
		/// Sets the nominal spot count per inch of the screen set channel at the given index.
		/// </summary>
		/// <param name="iIndex">The position of the screen set channel which specifies the nominal screen frequency.</param>
		/// <param name="iFequency">The value of the nominal screen frequency (spot-count per inch).</param>
		public void SetNominalScreenFrequency(int iIndex, double iFequency)
		{
			// The value is stored as given; no unit conversion is applied, unlike channels loaded
			// by the pool.
			if (iIndex >= 0 && iIndex < _screenChannelList.Count)
				_screenChannelList[iIndex].NominalScreenFrequency = iFequency;
		}
		#endregion
	}
}
