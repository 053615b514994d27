/*
 * Caches calibrations by profile path so repeated requests can reuse one already loaded. Each
 * RefEntry holds its calibration only through a weak reference, together with the path, the
 * tint-simulation flag, and the file's creation and last-write times recorded when the entry was
 * made. RefList keeps every entry in one static list shared by all instances and locks that list
 * for each lookup, insertion and cleanup. CheckList drops entries whose calibration was collected
 * or whose file times changed, then trims the list to its maximum size.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using mxBase;

using QUARORIO.CaliRaster;
using QUARORIO.ColorManagement.Profile;
using System.Threading;
using System.IO;
using System.Collections.Generic;

namespace cp_mxc
{
	[ComVisible(false)]
	internal class RefEntry
	{
		private WeakReference m_ref;
		private string m_profilePathName;
		private DateTime m_createTime;
		private DateTime m_writeTime;
		private bool _paperTintSimulation;

		public RefEntry(ref CalibrateNxN iCalibration, string profilePathName, [MarshalAs(UnmanagedType.U1)] bool paperTintSimulation)
		{
			m_profilePathName = profilePathName;
			// Weak, so the cache by itself does not keep a calibration alive.
			m_ref = new WeakReference(iCalibration);

			// File times are captured now; a later change to either one marks the entry stale.
			DateTime creationTime = File.GetCreationTime(profilePathName);
			m_createTime = creationTime;

			DateTime writeTime = File.GetLastWriteTime(profilePathName);
			m_writeTime = writeTime;

			_paperTintSimulation = paperTintSimulation;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsReadyForDelete()
		{
			// An entry can be removed once its calibration has been collected or the file's
			// creation or write time differs from the recorded one.
			if (!m_ref.IsAlive) 
			{
				System.GC.KeepAlive(this);
				return true; 
			}

			DateTime CreationTime = File.GetCreationTime(m_profilePathName);
			DateTime WriteTime = File.GetLastWriteTime(m_profilePathName);

			if ((CreationTime == this.m_createTime) && 
				WriteTime == this.m_writeTime)
			{
				return false;
			}
			System.GC.KeepAlive(this);
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool IsEntry(string profilePathName, [MarshalAs(UnmanagedType.U1)] bool paperTintSimulation)
		{
			bool expectedAlive = true;
			DateTime CreationTime;
			DateTime WriteTime;
			try
			{
				CreationTime = File.GetCreationTime(profilePathName);

				WriteTime = File.GetLastWriteTime(profilePathName);

				// Matches only with the exact same path string, a live calibration, unchanged file
				// times and the same tint flag.
				if ((profilePathName == this.m_profilePathName) && (this.m_ref.IsAlive == expectedAlive) && 
					((CreationTime == this.m_createTime) && (WriteTime == this.m_writeTime)) && 
					(this._paperTintSimulation == paperTintSimulation))
				{
					return true;
				}
			}
			catch (System.InvalidOperationException)
			{
				return false;
			}
			return false;
		}

		public CalibrateNxN GetCalibration()
		{
			bool expectedAlive = true;
			try
			{
				// Returns null when the calibration is no longer alive.
				if (this.m_ref.IsAlive == expectedAlive)
				{
					CalibrateNxN calibration = (CalibrateNxN) this.m_ref.Target;
					System.GC.KeepAlive(this);
					return calibration;
				}
			}
			catch (System.Exception)
			{
				return null;
			}
			System.GC.KeepAlive(this);
			return null;
		}
	}

	[ComVisible(false)]
	internal class RefList
	{
		/// <summary>
		/// Static, so every RefList instance shares one cache; the list also serves as the lock
		/// object.
		/// </summary>
		public static List<RefEntry> g_list = null;

		private int m_maxEntryCount;


		public RefList()
		{
			// CheckList trims the list down to this many entries.
			m_maxEntryCount = 5;
			if (g_list == null) 
			{
				g_list = new List<RefEntry>();
			}
		}

		public CalibrateNxN GetEntry(string profilePathName, [MarshalAs(UnmanagedType.U1)] bool paperTintSimulation)
		{
			try
			{
                Monitor.Enter(g_list);
				foreach (RefEntry eEntry in g_list)
				{
					// The first matching entry wins; its calibration can still come back null if
					// it was collected after the match.
					if (eEntry.IsEntry(profilePathName, paperTintSimulation))
					{
						CalibrateNxN calibration;
						calibration = eEntry.GetCalibration();
						System.GC.KeepAlive(this);
						return calibration;
					} 
				}
				return null;
			}
			finally
			{
				Monitor.Exit(g_list);
			}
		}

		public void AddEnty(RefEntry entry)
		{
			try
			{
                Monitor.Enter(g_list);
				g_list.Add(entry);
			}
			finally
			{
				Monitor.Exit(g_list);
			}
		}

		public void CheckList()
		{
			bool readyForDelete = true;
			List<int> toDelete = new List<int>();
			try
			{
                Monitor.Enter(g_list);
				for (int i = 0; i < g_list.Count; i++)
				{
					if (g_list[i].IsReadyForDelete() == readyForDelete)
					{
						// Inserting at the front keeps the indices in descending order, so
						// removing them one by one never shifts an index still waiting to be
						// removed.
						toDelete.Insert(0, i);
					}
				}

				for (int i = 0; i < toDelete.Count; i++) 
				{
					int delIndex = toDelete[i];
					g_list.RemoveAt(delIndex);
				}

				toDelete.Clear();

				int MaxCount = this.m_maxEntryCount;
				// Marks the lowest indices, the earliest additions, until the excess is covered.
				// Example: seven entries and a limit of five mark indices 0 and 1, removed as 1
				// then 0.
				for (int j = 0; j < g_list.Count; j++)
				{
					if (g_list.Count - MaxCount > 0)
					{
						toDelete.Insert(0, j);
						MaxCount = MaxCount + 1;
					}
				}

				for (int i = 0; i < toDelete.Count; i++) 
				{
					int delIndex = toDelete[i];
					g_list.RemoveAt(delIndex);
				}
			}
			finally
			{
				Monitor.Exit(g_list);
			}
		}
	}
}
