/*
 * Holds one color patch of a measurement chart: its target CMYK value, an optional chart position,
 * and the Lab and spectrum readings taken for it. Readings are accepted only while ToMeasure is
 * true, and repeated Lab readings are folded into a running mean counted by m_Count. Every change
 * to the flag or the readings goes through SetColorOnMonitor, which keeps ColorOnMonitor in step:
 * white when the patch is not selected, the Lab color once measured, and otherwise a faint tint of
 * the CMYK value.
 */
using System;
using System.Drawing;

namespace MeasureBase
{
    public class Patch
    {
        private Lab           m_Lab;
        private Spectrum      m_Spectrum;
        private CMYK          m_Cmyk;
        private bool          m_ToMeasure;              
        private Color         m_ColorOnMonitor;
        private double        m_RefX;
        private double        m_RefY;
        /// <summary>
        /// Number of Lab readings averaged into m_Lab; it only matters while m_Lab is non-null,
        /// because the first reading after construction or Reset sets it back to 1.
        /// </summary>
        private int           m_Count;

        /// <summary>
        /// Leaves m_Cmyk unset, so until a reading arrives the monitor color stays white even when
        /// the patch is selected.
        /// </summary>
        public Patch()
        {
            m_ColorOnMonitor = Color.White;
            m_ToMeasure = false;
            m_RefX = m_RefY = 0;
        }

		public Patch(double c, double m, double y, double k)
        {
            m_Cmyk = new CMYK(c, m, y, k);
            m_ColorOnMonitor = Color.White;
            m_ToMeasure = false;
            m_RefX = m_RefY = 0;
        }

        public Patch(double c, double m, double y, double k, double refX, double refY)
        {
            m_Cmyk = new CMYK(c, m, y, k);
            m_ColorOnMonitor = Color.White;
            m_ToMeasure = false;
            m_RefX = refX;
            m_RefY = refY;
        }

        public Lab Lab
        {
            get
            {
                return m_Lab;
            }
        }

        public Spectrum Spectrum
        {
            get
            {
                return m_Spectrum;
            }
        }

        public CMYK Cmyk
        {
            get
            {
                return m_Cmyk;
            }
        }

        public double RefX
        {
            get
            {
                return m_RefX;
            }
        }

        public double RefY
        {
            get
            {
                return m_RefY;
            }
        }

        public bool ToMeasure
        {
            get
            {
                return m_ToMeasure;
            }
            set
            {
                m_ToMeasure = value;
                // Recomputed here so that deselecting a patch turns it white at once and selecting
                // it shows its reading or CMYK tint at once.
                SetColorOnMonitor();
            }
        }

        public Color ColorOnMonitor
        {
            get
            {
                return m_ColorOnMonitor;
            }
        }

        public bool IsMeasured
        {
            get
            {
                if (m_Lab == null)
                {
                    return false;
                }
                else
                {
                    // A Lab object that is present but empty counts as not measured, the same test
                    // SetColorOnMonitor uses.
                    return !m_Lab.IsEmpty();
                }
            }
        }

        public void Reset()
        {
            m_Lab = null;
            m_Spectrum = null;
            // m_Count is left as it is; the next reading finds m_Lab null and sets it to 1.
            SetColorOnMonitor();
        }

        // return value true ==> first measurement value
        public bool SetMeasurement(Lab lab, Spectrum spectrum)
        {
            if (spectrum == null || lab == null)
            {
                throw new ArgumentNullException("spectrum");
            }

            // Readings for patches that are not selected are dropped without changing any state,
            // and false is returned.
            if (!m_ToMeasure)
            {
                return false;
            }

            bool bFirst = false;

            // Running mean of all readings: for one component, two earlier readings averaging 50
            // and a new 53 give (50*2+53)/3 = 51, and the count becomes 3.
            if (m_Lab != null)
            {
                // average with previous value
                m_Lab = (m_Lab * m_Count + lab) / (m_Count + 1);                
                m_Count++;                
            }
            else
            {
                m_Lab = lab;
                m_Count = 1;
                bFirst = true;
            }

            // Unlike Lab, the spectrum is not averaged; the latest reading replaces the earlier
            // one.
            m_Spectrum = spectrum;

            SetColorOnMonitor();

            return bFirst;
        }

        // return value true ==> first measurement value
        public bool SetMeasurement(Lab lab)
        {
            if (lab == null)
            {
                throw new ArgumentNullException("lab");
            }

            if (!m_ToMeasure)
            {
                return false;
            }

            bool bFirst = false;

            // Same running mean as the two-argument overload; this overload leaves any stored
            // spectrum untouched.
            if (m_Lab != null)
            {
                // measure again
                m_Lab = (m_Lab * m_Count + lab) / (m_Count + 1);
                m_Count++;
            }
            else
            {
                m_Lab = lab;
                m_Count = 1;
                bFirst = true;
            }

            SetColorOnMonitor();

            return bFirst;
        }

        /// <summary>
        /// Derives the preview color from the current state, starting from white so that every
        /// early return leaves the patch white.
        /// </summary>
        private void SetColorOnMonitor()
        {
            m_ColorOnMonitor = Color.White;

            if (!m_ToMeasure)
            {
                return;
            }

            if (m_Lab != null && !m_Lab.IsEmpty())
            {
                m_ColorOnMonitor = MeasureBase.ConvertLab2RGB.lab2rgb(m_Lab);
            }
            else if (m_Cmyk != null)
            {
                Color c = m_Cmyk.rgb;
                // Alpha 25 of 255 draws the target CMYK color as a faint, mostly transparent tint
                // while the patch has no reading.
                m_ColorOnMonitor = Color.FromArgb(25, c.R, c.G, c.B);
            }
        }
    }
}
