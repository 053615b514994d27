/*
 * Loads a calibration profile from a file and lets COM callers read its grid fulcrums one at a
 * time, as Cyan, Magenta and Yellow index values plus the L, a and b target. InitProfile must run
 * before the other calls, which all read the stored profile.
 */
using System;
using System.Runtime.InteropServices;
using mxBase;

using QUARORIO.CaliRaster;
using QUARORIO.ColorManagement;
using QUARORIO.ColorManagement.Profile;

namespace cp_mxc
{

	[Guid("FEE794D9-5942-4004-8B40-A2CC6A8D8245")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class MxcFulcrumProvider : IMxcFulcrumProvider
	{
		private Profile _profile;

		public virtual void InitProfile(string profilePath)
		{
			ProfileSerializer serializer = new ProfileSerializer();
			_profile = serializer.ReadProfile(profilePath);
		}

		public virtual int GetFulcrumCount()
		{
			return _profile.Grid.AllFulcrums.Length;
		}

		/// <summary>
		/// The index goes straight into the fulcrum array, so a value outside
		/// 0..GetFulcrumCount()-1 throws IndexOutOfRangeException; each pointer must address a
		/// writable double.
		/// </summary>
		public virtual unsafe void GetFulcrumAtIndex(int index, double* C, double* M, double* Y, double* L, double* a, double* b)
		{
			Fulcrum fullcrum = _profile.Grid.AllFulcrums[index];
			*C = fullcrum.Index[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Cyan];
			*Y = fullcrum.Index[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Yellow];
			*M = fullcrum.Index[QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.Magenta];
			*L = fullcrum.Target.L;
			*a = fullcrum.Target.a;
			*b = fullcrum.Target.b;
		}

		public MxcFulcrumProvider()
		{
		}
	}
}
