using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Reflection;

namespace QUARORIO.CP.Dialogs
{
	public class TipItem
	{
		/// <summary>
		/// Manifest resource names must match the embedded file's full name exactly, including
		/// case.
		/// </summary>
		private const string ERROR_BITMAP_STR = @"QUARORIO.CP.res.state_error_16.png";
		private const string INFO_BITMAP_STR = @"QUARORIO.CP.res.info16.png";
		private const string TIPS_ACTION_STR = @"QUARORIO.CP.res.TipsAction.png";

		/// <summary>
		/// An item whose priority is never set sorts with this value.
		/// </summary>
		private int _priority = 777;
		private string _text = string.Empty;

		public TipItem.HostExecuteDelegate HostExecute;
		public TipItem.PageExecuteDelegate PageExecute;
		private TipType _type;
		private Image _image;
		private Color _linkColor = Color.Blue;
		protected Bitmap _tipBitmapCritical;
		protected Bitmap _tipBitmapInfo;
		protected Bitmap _tipBitmapAction;
		protected Guid _id = Guid.Empty;

		#region Compare options
		public class CompareTips : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Lower Priority sorts first. Both arguments must be TipItem, or the cast throws.
				return ((TipItem)x).Priority - ((TipItem)y).Priority;
			}
		}
		#endregion Compare options

		#region Constructor, destructor
		/// <summary>
		/// Reading TipBitmapInfo here loads the info resource for every new item.
		/// </summary>
		public TipItem()
		{
			// The TType setter does nothing when the value is unchanged. So this info image and
			// the blue field default are what an item keeps until TType is set to a different
			// value.
			_image = TipBitmapInfo;
		}
		#endregion Constructor, destructor

		#region Delegates
		public delegate void HostExecuteDelegate(object sender);
		public delegate void PageExecuteDelegate(object sender);
		#endregion Delegates

		#region Properties
		public Guid ID
		{
			get { return _id; }
			set { _id = value; }
		}

		public TipType TType
		{
			get { return _type; }
			set
			{
				//Check if the property has changed
				if (_type != value)
				{
					//set the local variable to the new value
					_type = value;

					//And here comes the magic...
					switch (_type)
					{
						case TipType.Action:
						{
							TipImage = TipBitmapAction;
							LinkColor = System.Drawing.Color.SaddleBrown;
							break;
						}

						case TipType.Info:
						{
							LinkColor = Color.Blue;
							TipImage = TipBitmapInfo;
							break;
						}

						case TipType.Critical:
						{
							LinkColor = Color.Red;
							TipImage = TipBitmapCritical;
							break;
						}
					}
				}
			}
		}

		public int Priority
		{
			get { return _priority; }
			set { _priority = value; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value;}
		}

		public Image TipImage
		{
			get { return _image; }
			set { _image = value; }
		}

		public Color LinkColor
		{
			get { return _linkColor; }
			set { _linkColor = value; }
		}

		/// <summary>
		/// Each bitmap is loaded on first access and cached per TipItem, so every item holds its
		/// own copy.
		/// </summary>
		public Bitmap TipBitmapCritical
		{
			get 
			{ 
				//Here we will create and load the image militia 
				if (_tipBitmapCritical == null)
				{
					//First we need to retrieve the assembly
					Assembly asm = Assembly.GetExecutingAssembly();

					//Next open a stream for the bitmap
					System.IO.Stream bmpStream = asm.GetManifestResourceStream(ERROR_BITMAP_STR);

					//Open an bitmap
					_tipBitmapCritical = new Bitmap(bmpStream);
				}

				//And return the bitmap
				return _tipBitmapCritical; 
			}
		}
 
		public Bitmap TipBitmapInfo
		{
			get 
			{ 
				//Here we will create and load the image militia 
				if (_tipBitmapInfo == null)
				{
					//First we need to retrieve the assembly
					Assembly asm = Assembly.GetExecutingAssembly();

					//Next open a stream for the bitmap
					System.IO.Stream bmpStream = asm.GetManifestResourceStream(INFO_BITMAP_STR);

					//Open an bitmap
					_tipBitmapInfo = new Bitmap(bmpStream);
				}

				//And return the bitmap
				return _tipBitmapInfo; 
			}			
		}

		public Bitmap TipBitmapAction
		{
			get 
			{ 
				//Here we will create and load the image militia 
				if (_tipBitmapAction == null)
				{
					//First we need to retrieve the assembly
					Assembly asm = Assembly.GetExecutingAssembly();

					//Next open a stream for the bitmap
					System.IO.Stream bmpStream = asm.GetManifestResourceStream(TIPS_ACTION_STR);

					//Open an bitmap
					_tipBitmapAction = new Bitmap(bmpStream);
				}

				//And return the bitmap
				return _tipBitmapAction;
			}
		}

		#endregion Properties
	}
}
