using System;
using System.Drawing;

namespace QUARORIO.ColorManagement
{
	/// <summary>
	/// A colour space of a profile: its type and the inks (channels) it is made of, in channel
	/// order. Also names the inks and gives the colours they are shown in.
	/// </summary>
	public class ColorSpaceDefinition
	{
		public enum Inks
		{
			NotCSInk,
			L,
			alpha,
			beta,
			M,
			Y,
			Lab_Dev_W,
		}

		public enum ColorSpaceTypes
		{
			MX3_Lab,
			Lab_Dev5,
			Lab_Dev6,
			Lab_Dev6W,
			Lab_Dev7,
			Lab_Dev8,
		}

		public ColorSpaceDefinition(ColorSpaceTypes colorSpaceType, Inks[] allInks)
		{
			ColorSpaceType = colorSpaceType;
			AllInks = allInks;
		}

		public ColorSpaceTypes ColorSpaceType { get; private set; }

		public Inks[] AllInks { get; private set; }

		/// <summary>
		/// The name of an ink as a column heading shows it; the white channel is "W".
		/// </summary>
		public static string InkName(Inks ink)
		{
			switch (ink)
			{
				case Inks.NotCSInk:
					return string.Empty;
				case Inks.Lab_Dev_W:
					return "W";
				default:
					return ink.ToString();
			}
		}

		/// <summary>
		/// The colour an ink is shown in; as a background a light tint of it, so that text on it
		/// stays readable.
		/// </summary>
		public static Color InkColorOnDisplay(Inks ink, bool background)
		{
			Color color;
			switch (ink)
			{
				case Inks.M:
					color = Color.Magenta;
					break;
				case Inks.Y:
					color = Color.Gold;
					break;
				case Inks.Lab_Dev_W:
					color = Color.White;
					break;
				case Inks.L:
				case Inks.alpha:
				case Inks.beta:
					color = Color.Gray;
					break;
				default:
					color = Color.Black;
					break;
			}
			if (!background)
			{
				return color;
			}
			return Color.FromArgb((color.R + 3 * 255) / 4, (color.G + 3 * 255) / 4, (color.B + 3 * 255) / 4);
		}
	}
}
