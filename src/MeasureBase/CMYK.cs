/*
 * Holds a CMYK value as four doubles that the rgb property reads as percentages. Equality uses the
 * values truncated to two decimal places.
 */
using System;
using System.Drawing;

namespace MeasureBase
{
	/// <summary>
	/// CMYK ist ein und kann CMYK-Daten aufnehmen
	/// und ist in der Lage,diese in die entsprechenden
	/// RGB-Daten zu wandeln.
	/// </summary>
	public class CMYK
	{
		protected double _c;
		protected double _m;
		protected double _y;
		protected double _k;

		public CMYK()
		{
			_c = _m = _y = _k = 0.0;
		}
		public CMYK(double c,double m,double y, double k)
		{
			_c = c;
			_m = m;
			_y = y;
			_k = k;
		}

		public double c
		{
			get
			{
				return _c;
			}
			set
			{
				_c = value;
			}
		}
		public double m
		{
			get
			{
				return _m;
			}
			set
			{
				_m = value;
			}
		}
		public double y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}
		public double k
		{
			get
			{
				return _k;
			}
			set
			{
				_k = value;
			}
		}
		public override bool Equals(Object obj) 
		{
			CMYK tmp;
			if (obj == null)
				return false;
			if (GetType() != obj.GetType()) 
				return false;
			tmp = (CMYK)obj;
			// Each channel is scaled by 100 and truncated, so 10.129 and 10.121 both become 1012
			// and compare equal, while 10.12 and 10.13 do not.
			return ((int)(_c*100) == (int)(tmp._c*100) && 
				(int)(_m*100) == (int)(tmp._m*100) && 
				(int)(_y*100) == (int)(tmp._y*100) && 
				(int)(_k*100) == (int)(tmp._k*100));
		}
		public static bool operator == (CMYK o1, CMYK o2) 
		{
			// The casts to object keep these null checks from calling this operator again; two
			// nulls are equal, one null is not.
			if ((object)o1 == null) {
				return (object)o2 == null;
			}
			return o1.Equals(o2);
		}
		public static bool operator != (CMYK o1, CMYK o2) {
			return !(o1 == o2);
		}
		public override int GetHashCode() {
			return (int)_c ^ (int)_m ^ (int)_y ^ (int)_k;
		}
		public Color rgb
		{
			get
			{
				// Percent to byte: c = 50 gives (int)127.5 = 127. K is then taken from each
				// inverted channel, so k = 20 (kx 51) gives red 255 - 127 - 51 = 77, clamped to 0
				// when K is larger.
				int cx = (int)(_c*2.55);
				int mx = (int)(_m*2.55);
				int yx = (int)(_y*2.55);
				int kx = (int)(_k*2.55);
				int rx = 255-cx;
				rx = rx>kx?rx-kx:0;
				int gx = 255-mx;
				gx = gx>kx?gx-kx:0;
				int bx = 255-yx;
				bx = bx>kx?bx-kx:0;
				return Color.FromArgb(rx,gx,bx);
			}
		}			
	}
}
