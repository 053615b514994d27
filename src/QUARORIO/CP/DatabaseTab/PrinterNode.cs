/*
 * Shows a printer tree node with an image looked up by name from an image cache. The image loads
 * on first access or when the node becomes visible.
 */
using System.Drawing;

namespace QUARORIO.CP.DatabaseTab
{
	public class PrinterNode : HierarchicalDataNode
	{
		#region Init
		private Image _image;
		private readonly string _imageName;
		private readonly IPrinterNodeImageCache _imageProvider;

		public PrinterNode()
		{
		}

		public PrinterNode(string text, IPrinterNodeImageCache imageProvider, string imageName)
			: base(text)
		{
			_imageProvider = imageProvider;
			_imageName = imageName;
		}
		#endregion

		public Image Image
		{
			get
			{
				if (_image == null)
					LoadImage();
				return _image;
			}
		}

		protected override void OnVisibleChanged(bool newValue)
		{
			base.OnVisibleChanged(newValue);
			// Becoming visible preloads the image, so later reads of Image find it ready.
			if (newValue && _image == null)
				LoadImage();
		}

		private void LoadImage()
		{
			// Without a provider, as with the parameterless constructor, the image stays null and
			// the load is retried on every access.
			if (_imageProvider != null)
				_image = _imageProvider.GetImageForPrinterImageName(_imageName);
		}
	}
}
