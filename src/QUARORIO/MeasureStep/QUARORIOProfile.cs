using System.Collections.Generic;
using System.Runtime.InteropServices;
using QUARORIO.Shared;
using QUARORIO.CPTypes.QuarorioResult;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Representation of profile required for MeasureStep functionality
    /// </summary>
    [ComVisible(false)]
    public interface IProfileAccess
    {
        /// <summary>
        /// Condition used to evaluate the measurments after calibration
        /// </summary>
        QUARORIO.Shared.Measurement.IMeasureCondition Thresholds { get; }

        /// <summary>
        /// Obtains the measurements from the chart
        /// </summary>
        /// <param name="chart">chart which is specification for the measurements that needs to be returned</param>
        /// <param name="pResults">out parameter filled with retrieved measurments (array t_labResult)</param>
        /// <returns>QuarorioResult.OK = success</returns>
        IQuarorioResult GetLabResultsFromChart(QUARORIO.Shared.Measurement.IChart chart, out QUARORIO.BasicTypes.Definitions.t_labResult[] pResults);

        /// <summary>
        /// create linearization from the current measured values
        /// </summary>
        /// <returns></returns>
        IQuarorioResult CalcFromCurrentValues();

        /// <summary>
        /// Calculate linearization for some of the given measurments
        /// </summary>
        /// <param name="nCount">number of measurements</param>
        /// <param name="pResults"> result from the measurements</param>
        /// <returns></returns>
        IQuarorioResult CalcNewLin(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] pResults);

        /// <summary>
        /// Calculates average and maximum delta E for color and black
        /// </summary>
        /// <param name="aveColor"></param>
        /// <param name="maxColor"></param>
        /// <param name="aveBlack"></param>
        /// <param name="maxBlack"></param>
        /// <returns></returns>
        IQuarorioResult GetDeltaE(ref double aveColor, ref double maxColor, ref double aveBlack, ref double maxBlack);
        
        /// <summary>
        /// calculates avg and max delta E for the selected measurements
        /// </summary>
        /// <param name="nCount">number of measurements</param>
        /// <param name="pResults">the measurements itself</param>
        /// <param name="avgdE">average dE</param>
        /// <param name="maxdE">max dE</param>
        /// <returns></returns>
        IQuarorioResult GetDeltaEForValues(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] pResults, ref double avgdE, ref double maxdE);

        /// <summary>
        /// Fills statistic with Fulcrum entries computed from the first nCount entries of pResults;
        /// the array is passed by ref, so the method may replace it.
        /// </summary>
        IQuarorioResult GetLinStatistic(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] pResults, ref QUARORIO.ColorManagement.Fulcrum[] statistic);

        /// <summary>
        /// opens profile
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        IQuarorioResult Open(string fileName);

        /// <summary>
        /// saves profile
        /// </summary>
        /// <param name="fName"></param>
        /// <returns></returns>
        IQuarorioResult SaveAs(string fName);

        /// <summary>
        /// Sets the base linearization of the pofile to other linearization - it's used for import linearization
        /// </summary>
        /// <param name="fName"></param>
        /// <returns></returns>
        IQuarorioResult setBaseLin(string fName);

        /// <summary>
        /// Stores the first nCount measurements as the current values used by CalcFromCurrentValues
        /// and GetDeltaE.
        /// </summary>
        IQuarorioResult SetCurrentValues(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] items);

        /// <summary>
        /// Sets the profile's linearization to RGB linear, without using any measurements.
        /// </summary>
        IQuarorioResult setRGBLinear();

        /// <summary>
        /// Lists the inks that have prelinearization data; an empty list shows there is no suitable
        /// Pre-lin file for linearization.
        /// </summary>
        List<string> GetPreLinInks();

        /// <summary>
        /// Returns the chart group of the profile, used to match it with charts.
        /// </summary>
        string GetChartGroup();
    }

    /// <summary>
    /// Function set connected with linearization.
    /// </summary>
    [ComVisible(false)]
    public interface IProfileLinearizationAccess
    {
        /// <summary>
        /// Calculates the linearization using count measurements and sets it to linearization and measurement result
        /// </summary>
        /// <param name="linType">specification of the calculation</param>
        /// <param name="count">number of measurements</param>
        /// <param name="results">measurements</param>
        /// <returns></returns>
        IQuarorioResult CalcLinAndSetMeasurementResult(QUARORIO.BasicTypes.States.PreLinType linType, int count, QUARORIO.BasicTypes.Definitions.t_labResult[] results);

        /// <summary>
        /// Sets internals (linerization) and measurements based on the previous.
        /// </summary>
        /// <param name="sourceProfile">profile</param>
        /// <returns></returns>
        IQuarorioResult SetLinearizationFrom(QUARORIO.Shared.Measurement.IProfile sourceProfile);

        /// <summary>
        /// create the measurement and linearization fields from a certain set of measurements for prelinearization or linearization
        /// </summary>
        /// <param name="linType"></param>
        /// <param name="count">number of measurements</param>
        /// <param name="results">actual measurements (array)</param>
        /// <returns>OK</returns>
        IQuarorioResult SetMeasurementResult(QUARORIO.BasicTypes.States.PreLinType linType, int count, QUARORIO.BasicTypes.Definitions.t_labResult[] results);

        /// <summary>
        /// calculates quality indicators
        /// </summary>
        /// <param name="linType"></param>
        /// <returns></returns>
        t_Statistic[] GetStatistic(QUARORIO.BasicTypes.States.PreLinType linType);

        /// <summary>
        /// Compares the statistics for linType with the given thresholds; returns true only when
        /// the result meets them.
        /// </summary>
        bool IsResultOk(QUARORIO.BasicTypes.States.PreLinType linType, QUARORIO.Shared.Measurement.IMeasureCondition thresholds);
    }

    /// <summary>
    /// profile functions regarding the prelinearization
    /// </summary>
    [ComVisible(false)]
    public interface IProfilePrelinAccess
    {
        /// <summary>
        /// Selects which PreLinType the prelinearization calls work on; set it before calculating
        /// or reading prelinearization results.
        /// </summary>
        QUARORIO.BasicTypes.States.PreLinType CurrentPrelinType
        {
            // Setting this changes the type used by later calls; earlier results stay as they
            // were.
            get; set;
        }

        /// <summary>
        /// Calculates the prelinearization from given measurements.
        /// </summary>
        /// <param name="nCount">number of measurements</param>
        /// <param name="pResults">measurements</param>
        /// <returns></returns>
        IQuarorioResult CalcPrelinFromCurrentValues(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] pResults);

        /// <summary>
        /// linearization with pre info 
        /// </summary>
        /// <returns></returns>
        IQuarorioResult SetPrelinPartLinear();

        /// <summary>
        /// Gets the prelinearization statistics from the profile
        /// </summary>
        /// <param name="nCount"></param>
        /// <param name="pResults"></param>
        /// <param name="aveLw"></param>
        /// <param name="maxLw"></param>
        /// <returns></returns>
        IQuarorioResult GetPrelinPartLabStat(int nCount, QUARORIO.BasicTypes.Definitions.t_labResult[] pResults, ref double aveLw, ref double maxLw);
    }

	/// <summary>
	/// Order matters: FirstCalculation has the value 0 and Measuring has 1, so stored or compared
	/// values depend on this order.
	/// </summary>
	public enum PreLinStep { FirstCalculation, Measuring }
}
