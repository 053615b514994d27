/*
 * Holds three advanced calibration-wizard options: an iteration limit, a paper-dry toggle and an
 * ink drying time. Each property carries display metadata (caption, category, description,
 * resource lookup keys, priority) plus a group name. Both integer setters clamp input into a fixed
 * range instead of rejecting it, so they never throw on out-of-range values. The constructor seeds
 * defaults by writing the backing fields directly.
 */
using QUARORIO.Tools.Attributes;
using QUARORIO.Shared.Measurement.Properties;

namespace QUARORIO.Shared.Measurement
{
    public class QuarorioCaliWizardAdvancedSettings
    {
        /// <summary>
        /// The iteration limit is kept within 1..9 by the setter, and its default of 5 sits inside
        /// that range.
        /// </summary>
        const int MIN_NUMBER_OF_ITERATIONS = 1;
        const int DEFAULT_NUMBER_OF_ITERATIONS = 5;
        const int MAX_NUMBER_OF_ITERATIONS = 9;

        private int _numberOfIterations;

        [QUARORIODisplay("Maximum Iterations", "Advanced Options", "Maximum number of iterations to reach calibration.",
              Priority = 3,
              ResourceType = typeof(Resources),
              DisplayNameSearchValue = "MaximumIterations",
              CategoryNameSearchValue = "AdvancedOptions",
              DisplayDescriptionSearchValue = "MaximumIterationsDescription")]
        [QUARORIOEnumGroup("Advanced Options")]
        public int NumberOfIterations
        {
            get
            {
                return _numberOfIterations;
            }
            set
            {
                // Out-of-range input is clamped rather than refused: assigning 0 stores 1 and
                // assigning 12 stores 9.
                if (value < MIN_NUMBER_OF_ITERATIONS)
                {
                    _numberOfIterations = MIN_NUMBER_OF_ITERATIONS;
                    return;
                }

                if (value > MAX_NUMBER_OF_ITERATIONS)
                {
                    _numberOfIterations = MAX_NUMBER_OF_ITERATIONS;
                    return;
                }

                _numberOfIterations = value;
            }
        }

        private bool _usePaperDry;

        [QUARORIODisplay("Use Paper Dry", "Advanced Options", "Use paper dry counter.",
              Priority = 2,
              ResourceType = typeof(Resources),
              DisplayNameSearchValue = "UsePaperDry",
              CategoryNameSearchValue = "AdvancedOptions",
              DisplayDescriptionSearchValue = "UsePaperDryDescription")]
        [QUARORIOEnumGroup("Advanced Options")]
        public bool UsePaperDry
        {
            get { return _usePaperDry; }
            set { _usePaperDry = value; }
        }

        /// <summary>
        /// The drying time is kept within 1..60 with a default of 10; the code does not state the
        /// unit.
        /// </summary>
        const int MIN_INK_DRYING_TIME = 1;
        const int DEFAULT_INK_DRYING_TIME = 10;
        const int MAX_INK_DRYING_TIME = 60;

        private int _inkDryingTime;

        /// <summary>
        /// Unlike the other two properties, this one sits in the "Paper Dry Settings" group while
        /// its display category stays Advanced Options.
        /// </summary>
        [QUARORIODisplay("Drying Time", "Advanced Options", "Ink drying time before measuring is allowed.",
              Priority = 1,
              ResourceType = typeof(Resources),
              DisplayNameSearchValue = "DryingTime",
              CategoryNameSearchValue = "AdvancedOptions",
              DisplayDescriptionSearchValue = "DryingTimeDescription")]
        [QUARORIOEnumGroup("Paper Dry Settings")]
        public int InkDryingTime
        {
            get
            {
                return _inkDryingTime;
            }
            set
            {
                // Clamping works the same way as for iterations: assigning -5 stores 1 and
                // assigning 90 stores 60.
                if (value < MIN_INK_DRYING_TIME)
                {
                    _inkDryingTime = MIN_INK_DRYING_TIME;
                    return;
                }

                if (value > MAX_INK_DRYING_TIME)
                {
                    _inkDryingTime = MAX_INK_DRYING_TIME;
                    return;
                }

                _inkDryingTime = value;
            }
        }

        public QuarorioCaliWizardAdvancedSettings()
        {
            Init();
        }

        /// <summary>
        /// Defaults are written to the fields, skipping the setters, so each default must already
        /// lie within its range. Paper dry starts enabled.
        /// </summary>
        private void Init()
        {
            _numberOfIterations = DEFAULT_NUMBER_OF_ITERATIONS;

            _usePaperDry = true;
            _inkDryingTime = DEFAULT_INK_DRYING_TIME;
        }
    }
}
