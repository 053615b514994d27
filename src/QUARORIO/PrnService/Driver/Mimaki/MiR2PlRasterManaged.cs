/*
 * Managed Mimaki raster-to-printer-language frontend. The constructor keeps the page's image info,
 * print mode and channel count, plus the rasterizer's pre-scale. SetChannelMask holds a native
 * copy of the channel list, which ReleaseResources frees on either Dispose path. No unmanaged
 * converter is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using QUARORIO.PrnService.Driver.Common;
using QUARORIO.PrnShared;
using QUARORIO.PrnShared.Api;
using QUARORIO.PrnShared.Api.Capabilities;
namespace QUARORIO.PrnService.Driver.Mimaki
{
	public partial class MiR2PlRasterManaged : Raster2PrnLanguageFrontend
	{
		[HandleProcessCorruptedStateExceptions]
		
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// Release runs inside try so base.Dispose still runs if freeing the mask throws; both
			// paths free the mask.
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}

				return;
			}

			try
			{
				ReleaseResources();

			}
			finally
			{
                base.Dispose(false);
            }

		}

		private unsafe void ReleaseResources()
		{
			// Frees the native channel mask allocated by SetChannelMask.
			if (_channelMask != null)
			{
				Module1.Delete((void*)_channelMask);
				_channelMask = null;
			}
		}

		/// <summary>
		/// Frees any previous mask, then allocates 4 bytes per channel and copies the managed array
		/// into it.
		/// </summary>
		public unsafe void SetChannelMask(int[] channels)
		{
			void* ptr = null;
			void* ptr2 = _channelMask;
			if (ptr2 != null)
			{
				Module1.Delete((void*)ptr2);
			}
			ulong length = (ulong)channels.Length;
			// Example: 3 channels request 12 bytes. Lengths above ulong.MaxValue / 4 would
			// overflow the multiply, so they request ulong.MaxValue instead.
			ulong num = (length <= 4611686018427387903uL) ? (length * 4uL) : ulong.MaxValue;
			ptr = Module1.Allocate(num);
			_channelMask = (int*)ptr;
			IntPtr destination = (IntPtr)ptr;
			Marshal.Copy(channels, 0, destination, channels.Length);
			// Keeps this object alive until the native buffer has been filled and stored.
			GC.KeepAlive(this);
		}

		protected unsafe ATL.HandleValue* _comPtrRaster;
		protected ValueType _pIUnknRaster;
		protected IImageInfo _imageParams;
		protected ICapPrintmode _printMode;
		protected ICapChannelCount _channelCount;
		protected unsafe int* _channelMask;
		protected int _preScaleX;
		protected int _preScaleY;
		protected int _colorMode;

        #region R2PL Construction

        /// <summary>
        /// The native raster-to-printer-language converter is not present here, so no unmanaged
        /// counterpart is created.
        /// </summary>
        protected override unsafe Raster2PrnLanguageBase* CreateUnmanagedR2PL()
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Keeps the page's image description, print mode and channels, and the pre-scale of the
        /// rasterizer (none without a raster object).
        /// </summary>
        public MiR2PlRasterManaged(ExecutionContextDual ctx, IDualStream stream, IRasterObj raster, IImageInfo imageParams, ICapPrintmode printMode, ICapChannelCount channels)
            : base(ctx, stream)
        {
            _imageParams = imageParams;
            _printMode = printMode;
            _channelCount = channels;
            // With a null raster both pre-scales keep their default of 0.
            if (raster != null)
            {
                _preScaleX = raster.PreScaleX;
                _preScaleY = raster.PreScaleY;
            }
        }
	}
}
