using System;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.CPTypes.Profile;
using System.Runtime.InteropServices;
using QUARORIO.CP.Printer;
using QUARORIO.ColorDomain;
using BasicTools.Logging;
using QUARORIO.Shared.Measurement;
using QUARORIO.PrinterProfile;
using QUARORIO.CPTypes;
using QUARORIO.BasicTypes.States;


namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Profile access to .mx profiles
    /// </summary>
    /// <remarks>In this file you should not add any private methods. Methods in this file 
    /// will be called from C++/COM. It is not possible to call private methods. By
    /// adding a private method you may break the C#-C__ connection!
    /// </remarks>
    /// 
    [ComVisible(false)]
    public class InteropPrinterProfile : IDisposable
    {
        /// <summary>
        /// Stays null if the native engine fails to construct; most wrappers below then do nothing,
        /// because the constructor only logs the error.
        /// </summary>
        private PrinterProfileMixed _printerProfileAccess;
        /// <summary>
        /// Filled only by a successful Init, so GetChartGroup returns an empty string until then.
        /// </summary>
        private ProfileData _profileData;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteropPrinterProfile"/> class.
        /// </summary>
        public InteropPrinterProfile()
        {
            // Construction never throws: a failure of the native engine is logged and leaves the
            // instance with no engine.
            try
            {
                _printerProfileAccess = new PrinterProfileMixed();
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Inits the specified profile file.
        /// </summary>
        /// <param name="profileFile">The profile file.</param>
        public void Init(string profileFile)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.Init(profileFile);
                    _profileData = _printerProfileAccess.GetParams(profileFile);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, so callers cannot tell whether Init
                // succeeded.
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Sets the current values.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="results">The results.</param>
        public void SetCurrentValues(int count, t_labResult[] results)
        {
            // Unlike the other wrappers this one has no null check; without an engine, the
            // resulting NullReferenceException is caught and logged. The count argument is not
            // used, since the length of results decides the size.
            try
            {
                double[,] labs = MeasurementDataConversion.SetLabs(results);
                _printerProfileAccess.SetCurrentValues(labs);
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Calculates the target values.
        /// </summary>
        public void CalcTargetValues()
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.CalcTargetValues();
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
            
        }

        /// <summary>
        /// Gets the delta E.
        /// </summary>
        /// <param name="avColor">The av color.</param>
        /// <param name="maxColor">The max color.</param>
        /// <param name="avBlack">The av black.</param>
        /// <param name="maxBlack">The max black.</param>
        public void GetDeltaE(ref double avColor, ref double maxColor, ref double avBlack, ref double maxBlack)
        {
            try
            {

                if (null != _printerProfileAccess)
                {
                    // The engine returns at least four values: average and maximum deltaE for the
                    // colours, then average and maximum for black. On failure the ref values keep
                    // whatever the caller passed in.
                    double[] values = _printerProfileAccess.GetDeltaE();

                    avColor = values[0];
                    maxColor = values[1];
                    avBlack = values[2];
                    maxBlack = values[3];
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }
        
        /// <summary>
        /// Writes to file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        public void WriteToFile(string fileName)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.WriteToFile(fileName);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Checks the cali file.
        /// </summary>
        public void CheckCaliFile()
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.CheckCaliFile();
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Gets the statistic.
        /// </summary>
        /// <returns></returns>
        public t_Statistic[] GetStatistic()
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    return MeasurementDataConversion.GetStats(_printerProfileAccess.GetStatistic());
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            // A null return means the engine is missing or the call failed; callers must check for
            // null before use.
            return null;
        }

        /// <summary>
        /// Gets the lin statistic.
        /// </summary>
        /// <returns></returns>
        public t_Statistic[] GetLinStatistic(PreLinType inktype)
        {
            try
            {
                // Only the combined CMYK type yields statistics; requests for a single ink always
                // return null.
                switch (inktype)
                {
                    case PreLinType.K:
                        return null;
                    case PreLinType.C:
                        return null;
                    case PreLinType.M:
                        return null;
                    case PreLinType.Y:
                        return null;
                    case PreLinType.CMYK:
                        {
                            if (null != _printerProfileAccess)
                            {
                                // The engine selects combined linearization statistics with the
                                // value 9.
                                return MeasurementDataConversion.GetStats(_printerProfileAccess.GetLinStatistic(9));
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            return null;
        }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <returns></returns>
        public DeviceType GetDeviceType()
        {
            // Unlike the other wrappers this one has no try/catch and no null check, so errors
            // from the engine and from XML parsing propagate to the caller.
            string xml = _printerProfileAccess.GetProfileParams();
            PrinterProfileParams profParam = new PrinterProfileParams();
            profParam.SetXml(xml);

            return profParam.DeviceType;
        }

        /// <summary>
        /// Gets the gammut file.
        /// </summary>
        /// <returns></returns>
        public string GetGammutFile()
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    return _printerProfileAccess.GetGammutFile();
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }

            // An empty string stands for no engine or a failed call.
            return string.Empty;
        }

        /// <summary>
        /// Sets the gammut file.
        /// </summary>
        /// <param name="gammutFilePath">The gammut file path.</param>
        public void SetGammutFile(string gammutFilePath)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.SetGammutFile(gammutFilePath);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Gets the chart group.
        /// </summary>
        /// <returns></returns>
        public string GetChartGroup()
        {
            if (null != _profileData)
            {
                return _profileData.ChartGroup;
            }

            return string.Empty;
        }

        /// <summary>
        /// used for extracted step
        /// </summary>
        /// <param name="inkType"></param>
        /// <param name="nCount"></param>
        /// <param name="pResults"></param>
        public void CalcLinForInk(int inkType, int nCount, t_labResult[] pResults)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    double[,] labs = MeasurementDataConversion.SetLabs(pResults);
                    _printerProfileAccess.CalcLinForInk(inkType, labs);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Sets the base lin.
        /// </summary>
        /// <param name="fName">Name of the f.</param>
        public void SetBaseLin(string fName)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.SetBaseLin(fName);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Sets the RGB linear.
        /// </summary>
        public void SetRGBLinear()
        {
        }

        /// <summary>
        /// Sets the white linear.
        /// </summary>
        public void SetWhiteLinear()
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    _printerProfileAccess.SetWhiteLinear();
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// This overload does nothing: the ref values come back unchanged.
        /// </summary>
        public void GetDeltaE(int nCount, t_labResult[] pResults, ref double avgdE, ref double maxdE)
        {
        }

        /// <summary>
        /// Gets the delta L.
        /// </summary>
        /// <param name="inkType">Type of the ink.</param>
        /// <param name="nCount">The n count.</param>
        /// <param name="pResults">The p results.</param>
        /// <param name="avgdL">The avgd L.</param>
        /// <param name="maxdL">The maxd L.</param>
        public void GetDeltaL(int inkType, int nCount, t_labResult[] pResults, ref double avgdL, ref double maxdL)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    // Index 0 of the engine result is the average deltaL and index 1 is the
                    // maximum; on failure the ref values stay unchanged.
                    double[,] labs = MeasurementDataConversion.SetLabs(pResults);
                    double[] deltaL = _printerProfileAccess.GetDeltaL(inkType, labs);
                    avgdL = deltaL[0];
                    maxdL = deltaL[1];
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Sets the lin values.
        /// </summary>
        /// <param name="inkType">Type of the ink.</param>
        /// <param name="nCount">The n count.</param>
        /// <param name="pResults">The p results.</param>
        public void SetLinValues(int inkType, int nCount, t_labResult[] pResults)
        {
            try
            {
                if (null != _printerProfileAccess)
                {
                    // As in the other ink methods, nCount is ignored and the array length decides
                    // how many results are passed.
                    double[,] values = MeasurementDataConversion.SetLabs(pResults);
                    _printerProfileAccess.SetLinValues(inkType, values);
                }
            }
            catch (Exception ex)
            {
                Logging.Log(ex);
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // The engine is not set to null after disposal, so calling any other method afterwards
            // still reaches the disposed object.
            if (null != _printerProfileAccess)
            {
                _printerProfileAccess.Dispose();
            }
        }

    }
}
