/*
 * Holds a CIE L*a*b* color with component-wise arithmetic, so values can be summed and divided to
 * average them, and gives the Euclidean difference between two colors.
 */
using System;


namespace MeasureBase
{
	public class Lab
	{
		#region Member-Variablen
		private		double					m_L;
		private		double					m_a;
		private		double					m_b;
		#endregion
		#region Constructors
		public Lab()
		{
			m_L = m_a = m_b = 0.0;
		}
		public Lab( double L, double a, double b)
		{
			m_L = L;
			m_a=a;
			m_b=b;
		}
		public Lab( double[] Lab )
		{
			// The array must hold at least three elements, read in L, a, b order.
			m_L = Lab[0];
			m_a = Lab[1];
			m_b = Lab[2];
		}
		#endregion
		#region Properties
		public double L
		{
			get
			{
				return m_L;
			}

			set
			{
				m_L = value;
			}
		}

		public double a
		{
			get
			{
				return m_a;
			}

			set
			{
				m_a = value;
			}
		}

		public double b
		{
			get
			{
				return m_b;
			}

			set
			{
				m_b = value;
			}
		}
		#endregion
		#region Operators

		public static Lab operator+(Lab a, Lab b)
		{
			return new Lab(a.L+b.L, a.a+b.a, a.b+b.b);
		}
		public static Lab operator*( Lab a, double f )
		{
			return new Lab( a.L*f, a.a*f, a.b*f);
		}
		public static Lab operator/( Lab a, double f )
		{
			return new Lab( a.L/f, a.a/f, a.b/f);
		}
		#endregion
		#region public methods
		public bool IsEmpty()
		{
			return (m_L ==0 && m_a==0 && m_b==0);
		}
		#endregion
		#region utilities
		public static double GetDeltaE(Lab lab1,Lab lab2)
		{
			// An all-zero Lab counts as empty and yields 0. Otherwise the result is the distance:
			// (50,0,0) and (53,4,0) give sqrt(9+16) = 5.
			if( lab1.IsEmpty())
				return 0;
			if( lab2.IsEmpty())
				return 0;
			return Math.Sqrt((lab1.L-lab2.L)*(lab1.L-lab2.L)+
				(lab1.a-lab2.a)*(lab1.a-lab2.a)+
				(lab1.b-lab2.b)*(lab1.b-lab2.b));
		}
		#endregion


	}
}
