/*
 * Exposes a calibration to COM callers through several profiling, ink-limit, linearisation and
 * paper-tone interfaces, forwarding almost every call to one CalibrateNxN. A client made with the
 * public constructor owns its calibration and must be set up through one of the Init overloads
 * before profiling. A client made with the internal constructor wraps a calibration it was given,
 * and its Init calls fail. Each client has its own ProfilingContext, which carries the line buffer
 * and the linearisation switch into every Profile call, so clients sharing a calibration keep
 * separate per-call state. GetLinearisationInterface can install a channel mapping that later
 * changes GetNoOfChannels and GetLinearisationValue.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Xml;
using mxBase;
using QUARORIO.CaliRaster;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.ColorManagement;
using IND = QUARORIO.ColorManagement.ColorSpaceDefinition.Inks;
using QUARORIO.ColorManagement.VPT;

namespace cp_mxc
{
	[GuidAttribute("24AC3F3E-B79F-4d2b-A50C-B98D45FBFE2D")]
	[ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class CaliNxNClient : IProfileNxN, ICalibrationNxN, IPrinterLinFactory, IInkLimiter, IPrinterLinearisation, IPaperTone, IDisposable
	{
		/// <summary>
		/// HRESULT that Marshal.ThrowExceptionForHR turns into an exception when Init is called on
		/// a client that does not own its calibration.
		/// </summary>
		private const int E_UNEXPECTED = unchecked((int)0x8000FFFF);

		private CalibrateNxN _caliToUse;
		private ProfilingContext _context;
		/// <summary>
		/// True only for clients made by the public constructor; every Init overload checks it.
		/// </summary>
		private bool _standalone;
		/// <summary>
		/// Null until GetLinearisationInterface runs; after that it holds one unmanaged-channel
		/// index per requested channel, in request order.
		/// </summary>
		private int[] _channelsMapping;

		/// <summary>
		/// Disposes the context but only drops the reference to the calibration, since the internal
		/// constructor lets one calibration be wrapped by other clients.
		/// </summary>
		private void Delete()
		{
			_caliToUse = null;
			if (_context != null) 
			{
				_context.Dispose();
			}
			_context = null;
			_channelsMapping = null;
		}

		public CaliNxNClient()
		{
			_context = new ProfilingContext();
			_caliToUse = new CalibrateNxN();
			_standalone = true;
			_channelsMapping = null;
		}

		/// <summary>
		/// Shares the given calibration with the caller, so every Init overload on this client is
		/// refused.
		/// </summary>
		internal CaliNxNClient(CalibrateNxN caliToUse)
		{
			_context = new ProfilingContext();
			_caliToUse = caliToUse;
			_standalone = false;
			_channelsMapping = null;
		}

		~CaliNxNClient()
		{
			Delete();
		}

        public virtual void Init(string fName)
        {
			Init(fName, mxcEngines.eng16bit3D_default);
        }

		public virtual void Init(Profile cali, mxcEngines iEngine)
		{
			if (_standalone == true)
			{
				_caliToUse.Init(cali, iEngine);
			}
			else
			{
				Marshal.ThrowExceptionForHR(E_UNEXPECTED);
			}
		}

		public virtual void Init(string fName, mxcEngines iEngine)
		{
			if (_standalone == true)
			{
				_caliToUse.Init(fName, iEngine);
			}
			else
			{
				Marshal.ThrowExceptionForHR(E_UNEXPECTED);
			}
		}

		public virtual void Init(Profile cali)
		{
			Init(cali, mxcEngines.eng16bit3D_default);
		}

        /// <summary>
        /// Casts the signed counts to uint before forwarding, so both overloads reach the same
        /// calibration call with this client's context.
        /// </summary>
        unsafe public virtual void Profile(int pixelInLine, int inTotalPixels, int outTotalPixels, ushort* pwInput, ushort* pwOutput)
        {
			_caliToUse.Profile((uint) pixelInLine, (uint) inTotalPixels, (uint) outTotalPixels, pwInput, pwOutput, _context);
		}

		unsafe public virtual void Profile(uint pixelInLine, uint inTotalPixels, uint outTotalPixels, ushort* pInput, ushort* pOutput)
		{
			_caliToUse.Profile(pixelInLine, inTotalPixels, outTotalPixels, pInput, pOutput, _context);
		}

		public virtual void GetLinearisationInterface(string channelMap, ref IPrinterLinearisation linInterface)
		{
			// Cleared first, so an XML parse failure leaves no mapping from an earlier call in
			// place.
			_channelsMapping = null;
			XmlDocument channelMapDoc = new XmlDocument();
			// With no resolver set, external DTDs and entities referenced by the XML are not
			// fetched.
			channelMapDoc.XmlResolver = null;
			channelMapDoc.LoadXml(channelMap);
			// Expects a root Channels element holding Channel elements, each with an Id child; for
			// example, two Channel entries give a two-element mapping.
			XmlNodeList channelNodes = channelMapDoc.SelectSingleNode("Channels").SelectNodes("Channel");
			_channelsMapping = new int[channelNodes.Count];
			for (int i = 0; i < channelNodes.Count; ++i) 
			{
				string id = channelNodes.Item(i).SelectSingleNode("Id").InnerText;
				int index = _caliToUse.GetIndexOfUnmanagedChannel(id);
				_channelsMapping[i] = index;
			}
			// Hands back this same object, so later linearisation calls use the mapping just
			// built.
			linInterface = this;
		}

		public virtual void GetInkLimit(ref bool useInkLimit, ref double inkLimit)
		{
			_caliToUse.GetInkLimit(ref useInkLimit, ref inkLimit);
		}

		/// <summary>
		/// Asks if the optimized ink limiting method should be used
		/// </summary>
		/// <param name="useOptimized">True if the optimized ink limiting method should be used, false if robust ink limiting should be used</param>
		public virtual void UseOptimizedInkLimiting(ref bool useOptimized)
		{
			_caliToUse.UseOptimizedInkLimiting(ref useOptimized);
		}

		public virtual void GetInkLimiterTacAndWeights(int weightCount, ref double tac, ref double[] pWeights)
		{
			_caliToUse.GetInkLimiterTacAndWeights(weightCount, ref tac, ref pWeights);
		}

		public virtual void TurnLinearisationOnOff([MarshalAs(UnmanagedType.U1)] bool on)
		{
			// Stored on this client's own context, so it affects only this client's Profile calls.
			_context.UsePrinterLin = on;
		}

		public virtual void GetNoOfChannels(ref int noOfChannels)
		{
			// With a mapping, the count is the number of requested channels; otherwise it is the
			// calibration's managed plus unmanaged channels.
			if (_channelsMapping != null)
			{
				noOfChannels = _channelsMapping.Length;
			}
			else
			{
				noOfChannels = _caliToUse.GetNumberOfChannels();
			}
		}

		public virtual void GetLinearisationValue(int noOfChannels, double x, double[] results)
		{
			_caliToUse.GetLinearisationValue(_channelsMapping, noOfChannels, x, results);
		}

		public virtual void RemovePaperTint()
		{
			_caliToUse.RemovePaperTint();
		}

		public virtual void SetPaperTintSimulation([MarshalAs(UnmanagedType.U1)] bool tintSim)
		{
			_caliToUse.SetPaperTintSimulation(tintSim);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool ReferSameCaliAs(CaliNxNClient otherFrontend)
		{
			// Reference comparison: true only when both clients wrap the same CalibrateNxN
			// instance.
			return (this._caliToUse == otherFrontend._caliToUse);
		}

		/// <summary>
		/// Dispose all unmanaged resources.
		/// </summary>
		[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing) 
			{
				this.Delete();
			} 
			else {
				this.Delete();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
			// Keeps this object reachable until SuppressFinalize has run.
			System.GC.KeepAlive(this);
		}
	}
}
