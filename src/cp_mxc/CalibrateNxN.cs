/*
 * Holds a loaded calibration profile and the native profiling engine built for it, and answers
 * ink-limit, linearisation and paper-tone queries from the profile's data. Init reads or takes the
 * profile, strips the paper tint from it when tint simulation is off, then creates the engine and
 * passes it this object and the profile. Profile calls work only after that. The channel and
 * linearisation queries throw InvalidOperationException until a profile is set. profileBlack and
 * limitBlack evaluate the profile's black-related data for a single input value.
 */
using System;
using QUARORIO.ColorManagement.Profile;
using QUARORIO.ColorManagement;
using System.Runtime.InteropServices;
using mxBase;
using QUARORIO.CaliRaster;
using System.Runtime.ExceptionServices;

namespace cp_mxc
{
	internal class CalibrateNxN : IInitEngine, IInitCalBlack, IInkLimiter, IPaperTone
	{
		private Profile calibration;

		private IProfileNxNEngine engine;
		/// <summary>
		/// Defaults to true; it must be changed before Init, because Init is where the tint is
		/// removed.
		/// </summary>
		private bool _paperTintSimulation;

		public CalibrateNxN()
		{
			_paperTintSimulation = true;
		}

		public virtual void RemovePaperTint()
		{
			double ColorantValue;
			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks[] CalInks;
			Fulcrum side;
			// The first fulcrum is read as the paper's own ink values.
			Fulcrum paper = this.calibration.Grid.AllFulcrums[0];
			QUARORIO.ColorManagement.Fulcrum[] cali;
			cali = this.calibration.Grid.AllFulcrums;
			{
				int fulcrumCount;
				fulcrumCount = cali.Length;
				// Fulcrum 0 is processed too, so the paper entry itself ends at zero. It is
				// processed last, so the remaining subtractions still use the original value.
				for (int fulcrumIndex = fulcrumCount - 1; fulcrumIndex >= 0; fulcrumIndex--)
				{
					side = cali[fulcrumIndex];
					CalInks = this.calibration.OutCS.AllInks;
					for (int inkIndex = 0, inkCount = CalInks.Length; inkIndex < inkCount; inkIndex +=1)
					{
						switch ((QUARORIO.ColorManagement.ColorSpaceDefinition.Inks) CalInks[inkIndex])
						{
							// Black and gray ink values are left untouched.
							case QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.ColorInkSet_KeyBlack :
							case QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.ColorInkSet_Gray :
								break;
							default :
								ColorantValue = side[CalInks[inkIndex]];
								// Example: paper cyan 3 and fulcrum cyan 10 give 7; a fulcrum cyan
								// of 2 would give -1 and is clamped to 0.
								ColorantValue = ColorantValue - paper[CalInks[inkIndex]];
								if (ColorantValue < 0.00000)
								{
									ColorantValue = 0.00000;
								}
								side[CalInks[inkIndex]] = ColorantValue;
								break;
						}
					}
				}
			}
		}

		public virtual void SetPaperTintSimulation([MarshalAs(UnmanagedType.U1)] bool tintSim)
		{
			_paperTintSimulation = tintSim;
		}

		public virtual void Init(Profile cali, mxcEngines iEngine)
		{
			this.calibration = cali;

			if (!_paperTintSimulation)
			{
				cali.RemovePaperTint();
			}

			ProfileNxNEngine iInit;
			iInit = new ProfileNxNEngine(iEngine);
			// The engine is stored before its Init runs, so the field is set even if that call
			// throws.
			this.engine = iInit;
			((IProfileNxNEngine)iInit).Init(this, this, this.calibration);
		}

		public virtual void Init(string fName, mxcEngines iEngine)
		{
			Profile pf;
			ProfileNxNEngine iInit;
			pf = new ProfileSerializer().ReadProfile(fName);
			this.calibration = pf;
			if (!_paperTintSimulation)
			{
				pf.RemovePaperTint();
			}
			iInit = new ProfileNxNEngine(iEngine);
			this.engine = iInit;
			((IProfileNxNEngine)iInit).Init(this, this, this.calibration);
		}

		public virtual void Init(string fName)
		{
			Init(fName, mxcEngines.eng16bit3D_default);
		}

		public virtual void GetInkLimit(ref bool useInkLimit, ref double inkLimit)
		{
			useInkLimit = this.calibration.UseInkLimitForProfiling;
			inkLimit = this.calibration.InkLimitProfiling;
		}

		/// <summary>
		/// Asks if the optimized ink limiting method should be used
		/// </summary>
		/// <param name="useOptimized">True if the optimized ink limiting method should be used, false if robust ink limiting should be used</param>
		public virtual void UseOptimizedInkLimiting(ref bool useOptimized)
		{
			useOptimized = this.calibration.InkLimitingMethod == QUARORIO.ColorManagement.Profile.Profile.InkLimitingMethodType.OptimizedInkLimiter;
		}

		/// <summary>
		/// Copies the first weightCount weights into the caller's array, which must already hold at
		/// least that many elements, then reports the profile's OptimizedInkLimiterTAC value.
		/// </summary>
		public virtual void GetInkLimiterTacAndWeights(int weightCount, ref double tac, ref double[] pWeights)
		{
			for (int i = 0; i < weightCount; i +=1)
			{
				pWeights[i] = this.calibration.InkLimiterWeights[i];
			}
			tac = this.calibration.OptimizedInkLimiterTAC;
		}

		/// <summary>
		/// Needs Init to have created the engine first.
		/// </summary>
		unsafe public virtual void Profile(uint pixelInLine, uint inTotalPixels, uint outTotalPixels, ushort* pInput, ushort* pOutput, ProfilingContext context)
		{
			this.engine.Profile(pixelInLine, inTotalPixels, outTotalPixels, pInput, pOutput, context);
		}

		public virtual double[] profile(double[] in_v)
		{
			return (this.calibration.Grid.Profile(in_v));
		}

		public virtual double[] profileBlack(double in_b) 
		{
			double[] GetBlackIn;
			double [] GetBlackOut;
			// Wraps the single black value in a one-element input for the CalBlack curve.
			GetBlackIn = new double[1];

			GetBlackIn[0] = in_b;

			GetBlackOut = this.calibration.CalBlack.Profile(GetBlackIn);
			return GetBlackOut;
		}

		public virtual double[] limitBlack(double in_v)
		{
			double[] InkLimit;
			double InkLimitBlack;
			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks ThisChannel;
			QUARORIO.ColorManagement.ColorSpaceDefinition.Inks[] CSInkArray;
			// One slot per channel number, up to eight.
			InkLimit = new double[8];

			// Reduction entries are consumed in order, one for each non-KeyBlack ink of the output
			// color space, and each entry must name that same ink or an ApplicationException is
			// thrown.
			if ((this.calibration.InkReductionList.Count != 0) && this.calibration.BlackAxisInkReduction)
			{
				InkLimitProperties InkReductionElement;
				int intListNr = 0;
				CSInkArray = this.calibration.OutCS.AllInks;
				for (int i = 0, inkCount = CSInkArray.Length; i < inkCount; i++)
				{
					ThisChannel = CSInkArray[i];
					if (ThisChannel != QUARORIO.ColorManagement.ColorSpaceDefinition.Inks.ColorInkSet_KeyBlack)
					{
						int listnr = calibration.OutCS.Ink2ChannelNo(ThisChannel);
						InkReductionElement = calibration.InkReductionList[intListNr];
						if (InkReductionElement.Color != ThisChannel)
						{
							throw new System.ApplicationException(string.Format("Ink Reduction failed: probably caused by currupt MXC Cali. Expected: '{1}' in MXC: '{0}'", InkReductionElement.Color.ToString(), ThisChannel.ToString()));
						}
						InkLimitBlack = InkReductionElement.profileInkLimit(in_v);
						// The reduction limit becomes a fraction (for example, 80 becomes 0.8) and
						// is stored at the ink's channel number.
						InkLimit[listnr] = InkLimitBlack / 100.0;
						intListNr = intListNr + 1;
					}
				}
			}
			else
			{
				// Without ink reduction, all eight limits are 1.0.
				for (int i = 0; i < 8; i++)
				{
					InkLimit[i] = 1.0;
				}
			}
			return InkLimit;

		}

		public int GetIndexOfUnmanagedChannel(string name)
		{
			if (this.calibration == null) 
			{
				throw new System.InvalidOperationException();
			}
			return this.calibration.GetIndexOfUnmanagedChannel(name);
		}

		public int GetNumberOfChannels()
		{
			if (this.calibration == null) 
			{
				throw new System.InvalidOperationException();
			}
			// Example: four managed channels plus two unmanaged ones give six.
			return this.calibration.OutCurves.CS.Channels + this.calibration.UnmanagedChannels.Length;
		}

		public void GetLinearisationValue(int[] channelsMapping, int noOfChannels, double x, double[] results)
		{
			if (this.calibration == null) 
			{
				throw new System.InvalidOperationException();
			}
			// Rejects a request for more channels than exist, a mapping longer than the channel
			// count, or, when a mapping is given, more channels than it covers.
			if (noOfChannels > GetNumberOfChannels()) 
			{
				throw new System.ArgumentException();
			}
			int channelMappingLen = channelsMapping == null ? 0 : channelsMapping.Length;
			if (channelMappingLen > GetNumberOfChannels()) 
			{
				throw new System.ArgumentException();
			}
			if ((channelMappingLen > 0) && (noOfChannels > channelMappingLen)) 
			{
				throw new System.ArgumentException();
			}
			// x must lie in 0..100 inclusive; any other value throws ArgumentException.
			if (!(x < 0) && !(x > 100)) 
			{
				double[] holder = { x };
				// LinCorr yields one corrected value per channel; each output runs that value
				// through the output curves and keeps the same channel's result.
				double[] temp = calibration.LinCorr.Profile(holder);
				int loopto = noOfChannels - 1;
				for (int i = 0; i <= loopto; i++)
				{
					int channelIndex;
					// Mapped unmanaged channels sit after the managed ones. Example: with four
					// managed channels and mapping {2, -1}, output 0 reads index 6, while output 1
					// has a negative entry and reads index 1.
					if (channelMappingLen>0 && channelsMapping[i] >= 0) 
					{
						channelIndex = calibration.OutCurves.CS.Channels + channelsMapping[i];
					}
					else
					{
						channelIndex = i;
					}
					double sample = temp[channelIndex];
					holder = calibration.OutCurves.Profile(sample);
					results[i] = holder[channelIndex];
				}
			} 
			else
			{
				throw new System.ArgumentException();
			}
		}
	}
}
