/*
 * Caches printer images by name through weak references. An image that has been garbage collected
 * is loaded again from PrinterUtil and cached anew.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using QUARORIO.CP.Printer;

namespace QUARORIO.CP.DatabaseTab
{
	public class PrinterNodeImageCache : IDisposable, IPrinterNodeImageCache
	{
		private readonly Dictionary<String, WeakReference<Image>> _printerImages = new Dictionary<String, WeakReference<Image>>();
		private readonly object _printerImagesLock = new object();

		public Image GetImageForPrinterImageName(String name)
		{
			Image img = null;
			lock (_printerImagesLock)
			{
				WeakReference<Image> imgRef;
				if (_printerImages.TryGetValue(name, out imgRef))
					imgRef.TryGetTarget(out img);
			}

			// Loading runs outside the lock, so two threads missing at once can both load. The
			// later write replaces the earlier entry.
			if (img == null)
			{
				img = PrinterUtil.GetImageForPrinterImageName(name);
				lock (_printerImagesLock)
					_printerImages[name] = new WeakReference<Image>(img);
			}

			return img;
		}

		public void Dispose()
		{
			lock (_printerImagesLock)
			{
				// Only images still alive are disposed; collected ones are simply dropped when the
				// map is cleared.
				foreach (var item in _printerImages)
				{
					Image img;
					if (item.Value.TryGetTarget(out img))
						img.Dispose();
				}
				_printerImages.Clear();
			}
		}
	}
}
