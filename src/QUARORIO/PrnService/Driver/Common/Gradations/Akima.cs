/*
 * Builds a smooth curve through given (x, y) points and evaluates it at any x. Each constructor
 * copies the points, allocates one coefficient slot per point and calls init. init chooses a
 * locally weighted cubic when there are at least three points, and a single straight line
 * otherwise. f clamps the query into the x range, scans forward for the segment that holds it, and
 * evaluates a cubic in the offset from that segment's left point. f1 also clamps the result into
 * 0..100. The segment search and segment widths rely on x being ascending.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.PrnService.Driver.Common.Gradations
{
  /// <summary>
  /// Interpolation class
  /// http://dx.doi.org/10.1145/321607.321609
  /// </summary>
  internal class Akima
  {
    /// <summary>
    /// XY points
    /// </summary>
    private int N;
    private double[] m_x;
    private double[] m_y;

    /// <summary>
    /// coefficients
    /// </summary>
    private double[] m_a;
    private double[] m_b;
    private double[] m_c;
    private double[] m_d;

    /// <summary>
    /// constructors
    /// </summary>
    public Akima(double[] x, double[] y)
    {
      // Lengths that do not match throw before any field is set.
      if (x.Length != y.Length)
      {
        throw new System.IndexOutOfRangeException();
      }

      N = x.Length;
      // The arrays are cloned, so later changes to the caller's arrays do not alter the curve.
      m_x = (double[])x.Clone();
      m_y = (double[])y.Clone();

      m_a = new double[N];
      m_b = new double[N];
      m_c = new double[N];
      m_d = new double[N];

      this.init();
    }

    /// <summary>
    /// constructors
    /// </summary>
    public Akima(List<double> x, List<double> y)
    {
      if (x.Count != y.Count)
      {
        throw new System.IndexOutOfRangeException();
      }

      N = x.Count;
      m_x = new double[N];
      m_y = new double[N];
      x.CopyTo(m_x);
      y.CopyTo(m_y);

      m_a = new double[N];
      m_b = new double[N];
      m_c = new double[N];
      m_d = new double[N];

      this.init();
    }

    /// <summary>
    /// constructors
    /// </summary>
    public Akima(Akima spline)
    {
      N = spline.m_x.Length;
      m_x = new double[N];
      m_y = new double[N];
      m_a = new double[N];
      m_b = new double[N];
      m_c = new double[N];
      m_d = new double[N];

      // Only the points are copied from the source; init recomputes every coefficient from them.
      this.m_x = (double[])spline.m_x.Clone();
      this.m_y = (double[])spline.m_y.Clone();
      this.init();
    }

    /// <summary>
    /// evaluation of the spline at point v
    /// </summary>
    public double f(double v)
    {
      // x in [x[0]; x[N-1]]
      if (v < m_x[0])
      {
        // No extrapolation: a query below x[0] evaluates as x[0], and one above x[N-1] evaluates
        // as x[N-1].
        v = m_x[0];
      }

      if (v > m_x[N - 1])
      {
        v = m_x[N - 1];
      }

      // find appropriate polynome
      int i = 0;
      // A linear scan that stops at the first i with v <= x[i+1]. For x = {0, 10, 20} and v = 15,
      // i ends at 1 and dx = 5; v = 20 ends at i = 1 with dx = 10.
      while (v > m_x[i + 1])
      {
        i++;
      }

      double dx = v - m_x[i];
      return m_a[i] + m_b[i] * dx + m_c[i] * dx * dx + m_d[i] * dx * dx * dx;
    }

    /// <summary>
    /// Returns f(v) limited to 0..100, so an overshoot of 101.3 gives 100 and -0.4 gives 0.
    /// </summary>
    public double f1(double v)
    {
      double res = this.f(v);

      if (res > 100)
        res = 100;
      if (res < 0)
        res = 0;

      return res;

    }

    /// <summary>
    /// Init interpolation
    /// </summary>
    private void init()
    {
      // With fewer than three points there are not enough slopes for the cubic weights, so a
      // straight line is used.
      if (N >= 3)
        init_coefficients();
      else
        init_linear();
    }

    /// <summary>
    /// cubik spline
    /// </summary>
    private void init_coefficients()
    {
      double[] x = new double[N + 4];
      double[] y = new double[N + 4];
      double[] m = new double[N + 4];  // m[i] is the slope of the line between the (i-1)(i) points 

      // The real points occupy padded indices 2..N+1, which leaves two extrapolated slots on each
      // side.
      for (int i1 = 0; i1 < N; i1++)
      {
        x[i1 + 2] = m_x[i1];
        y[i1 + 2] = m_y[i1];
      }

      // Ghost x values repeat the inner spacing outward. For x = 0, 1, 3 this gives x[1] = -2 and
      // x[0] = -3, and on the right x[5] = 4 and x[6] = 6.
      x[1] = x[2] + x[3] - x[4];
      x[0] = x[1] + x[2] - x[3];

      x[N + 2] = x[N + 1] + x[N] - x[N - 1];
      x[N + 3] = x[N + 2] + x[N + 1] - x[N];

      // define slopes at N points
      for (int i = 2; i < N + 1; i++)
      {
        // m[i] is the slope from real point i-2 to i-1. Equal neighbouring x values make the
        // denominator zero, which gives an infinite or NaN slope.
        m[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]);
      }

      // The ghost y values are chosen so that the ghost slopes continue linearly: m[1] = 2*m[2] -
      // m[3] and m[0] = 2*m[1] - m[2]. Real slopes 1 and 3 give m[1] = -1 and m[0] = -3; the right
      // side is mirrored.
      y[1] = (x[2] - x[1]) * (m[3] - 2 * m[2]) + y[2];
      m[1] = (y[2] - y[1]) / (x[2] - x[1]);

      y[0] = (x[1] - x[0]) * (m[2] - 2 * m[1]) + y[1];
      m[0] = (y[1] - y[0]) / (x[1] - x[0]);

      y[N + 2] = (2 * m[N] - m[N - 1]) * (x[N + 2] - x[N + 1]) + y[N + 1];
      m[N + 1] = (y[N + 2] - y[N + 1]) / (x[N + 2] - x[N + 1]);

      y[N + 3] = (2 * m[N + 1] - m[N]) * (x[N + 3] - x[N + 2]) + y[N + 2];
      m[N + 2] = (y[N + 3] - y[N + 2]) / (x[N + 3] - x[N + 2]);

      // define t[i] - derivative at(x[i],y[i])
      for (int i = 2; i <= N + 1; i++)
      {
        // The tangent at each real point weights its two neighbouring slopes by how much the
        // slopes change on the far side. If both weights are zero, it falls back to their mean.
        // For m = 1,1,3,3 the tangent is 2; for m = 0,1,3,3 it is (0*1 + 1*3)/1 = 3.
        if (m[i - 2] == m[i - 1] && m[i] == m[i + 1])
        {
          m_b[i - 2] = 0.5 * (m[i - 1] + m[i]);
        }
        else
        {
          m_b[i - 2] = (Math.Abs(m[i + 1] - m[i]) * m[i - 1] + Math.Abs(m[i - 1] - m[i - 2]) * m[i])
                     / (Math.Abs(m[i + 1] - m[i]) + Math.Abs(m[i - 1] - m[i - 2]));
        }
      }

      // define cubic spline coefficients
      m_a = m_y;
      // m_a shares the m_y array, so a is the y at each segment's left end. c and d make the cubic
      // meet both endpoint values and tangents. For width 2 with tangents 1, 1 and slope 1, c = d
      // = 0, which is a straight line.
      for (int i = 0; i <= N - 2; i++)
      {
        double d = m_x[i + 1] - m_x[i];
        m_c[i] = (3 * m[i + 2] - 2 * m_b[i] - m_b[i + 1]) / (d);
        m_d[i] = (m_b[i] + m_b[i + 1] - 2 * m[i + 2]) / (d * d);
      }
    }

    /// <summary>
    /// linear spline
    /// </summary>
    private void init_linear()
    {
      m_a = m_y;
      for (int i = 0; i < N; i++)
      {
        // Every slot gets the slope between the first two points, so with two points f is the line
        // through both.
        m_b[i] = (m_y[1] - m_y[0]) / (m_x[1] - m_x[0]);
        m_c[i] = m_d[i] = 0;
      }
    }
  }
}
