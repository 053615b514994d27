/*
 * Wraps an interop printer profile object behind several profile interfaces used by a calibration
 * wizard. The static Create builds the concrete subclass, copies the input profile to a temporary
 * file and checks or rewrites its gamut-file reference; later calls work on that copy through an
 * interop instance that Open creates. Measured values arrive as charts, wrapped arrays or raw
 * bytes. They are pushed into the interop profile as current values or as linearization values,
 * depending on the stored prelinearization type. Delta-E and lightness statistics read back from
 * the profile go into the shared measure state and into a result table that the table properties
 * expose. Several methods throw unless Open has created the instance, while many IProfileAccess
 * and prelinearization methods create an unloaded interop instance on demand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using QUARORIO.BasicTypes.Definitions;
using QUARORIO.ColorManagement;
using QUARORIO.CPTypes.QuarorioResult;
using QUARORIO.Dialogs.CaliWizard.Resources;
using QUARORIO.Shared.Measurement;
using ValleTro.Controls.Table.Elements;
using BasicTools.Logging;
using QUARORIO.BasicTypes.States;
using QUARORIO.ColorDomain;
using QUARORIO.Measurement;
using Keys = QUARORIO.Shared.Measurement.MeasurementConstants;

namespace QUARORIO.MeasureStep
{
    /// <summary>
    /// Abstract base class for MX3 profile measure steps
    /// </summary>
    [Log("CaliWizard")]
    public abstract class MXBase<MXType> : global::BasicTools.TraceBase<MXBase<MXType>>, IProfile, IProfileData, IProfileCalculations, IProfileAccess, IProfilePrelinAccess, IProfileLinearizationAccess
        where MXType : MXBase<MXType>, new()
    {
        /// <summary>
        /// Message text for the internal error raised when SetMeasuredValues(IChart) meets a page
        /// whose Measured flag is false.
        /// </summary>
        private static readonly string _chartPageNotMeasured = "Chart Page Not measured";
        /// <summary>
        /// Message text for the internal error raised by CalculateTargetValues when no interop
        /// instance has been opened yet.
        /// </summary>
        private static readonly string _noProfileInstance = "No profile instance to be processed";
        /// <summary>
        /// Placed after the system temp file name and before the extension in GetTempFile, so every
        /// temp copy ends in "mx" plus the original extension.
        /// </summary>
        private const string _tempFilePrefix = "mx";

        #region Member variables

        /// <summary>MXProfile-DLL instance</summary>
        InteropPrinterProfile _printerProfile;
            
        /// <summary>If set to <c>true</c> the cali file hasn't been modified since the last save</summary>
        bool m_bIsSaved;
            
        /// <summary>
        /// Table returned at profile analysis or empty table
        /// </summary>
        MX3MeasurementResults m_resultTable;

        /// <summary>
        /// Saved  thresholds
        /// </summary>
        IMeasureCondition m_thresholds;

        /// <summary>saves the current prelinearization type</summary>
        PreLinType _currentPrelinType;

        /// <summary>Full pathname of the profile file</summary>
        string m_FileName;

        /// <summary>If set to <c>true</c> the profile file is a temporary copy</summary>
        bool m_isTemporary;

        /// <summary>Measure state of the profile</summary>
        IMeasureState m_MeasureState;
        #endregion Member Variables

        /// <summary>
        /// MX profile type. May be overriden by subclass.
        /// </summary>
        protected ProfileType _ProfileType;

        #region Constructor, static factory methods
        /// <summary>
        /// Default constructor.
        /// </summary>
        protected MXBase()
        {

        }

        /// <summary>
        /// Static factory method.
        /// </summary>
        /// <param name="inputProfile">Full pathname of the profile.</param>
        /// <param name="orgGammutPath">Full pathname of the  original gamutfile.</param>
        /// <param name="thresholds">Thresholds used for measurement</param>
        /// <param name="profile">Out parameter, set to new instance of <see cref="IProfile"/> if succeeded, otherwise <c>null</c></param>
        /// <returns>Status info excluding action</returns>
        public static IQuarorioResult Create(
            string inputProfile, string orgGammutPath,
            IMeasureCondition thresholds, out IProfile profile)
        {
            // The out value stays null unless Init succeeds, so callers must check the returned
            // result before they touch profile.
            profile = null;
            // The new() constraint lets the base class build the concrete subclass; _ProfileType
            // keeps its default value unless that subclass assigns it.
            var mxp = new MXType();
            // On failure the instance is dropped, but its temp copy stays on disk if the copy step
            // in Init already ran.
            var result = mxp.Init(inputProfile, orgGammutPath, thresholds);
            if (result.Succeeded)
            {
                profile = mxp;
            }
            return result;
        }

        /// <summary>
        /// Prepare and initialize the profile attributes from the cali file
        /// </summary>
        /// <param name="inputProfile">full path of the profile</param>
        /// <param name="orgGammutPath">The path of the home directory with the Gamut files.</param>
        /// <param name="thresholds">parameter to be stored with profile for detailed view</param>
        /// <returns></returns>
        protected virtual IQuarorioResult Init(string inputProfile, string orgGammutPath, IMeasureCondition thresholds)
        {
            // Steps run in a fixed order: existence check, temp copy, gamut directory choice,
            // field setup, loading the copy, reading the chart group, then the gamut check; the
            // first failing step decides the result.
            Trace(TraceLevels.Verbose, "Init: " + inputProfile);
            // A missing source file fails early with a user message, and nothing is copied in that
            // case.
            if (!File.Exists(inputProfile))
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_InputCaliFileNotFound, inputProfile));
            // =============================
            // copy input file to temp directory because 
            // DeviceLink Tool crashes with Tiger version 
            // due to security measures !!!
            string tempProfileCopy = GetTempFile(Path.GetExtension(inputProfile));
            // The copy overwrites any file of that name, and resetting the attributes to Normal
            // clears flags such as read-only, so later WriteToFile calls on the copy are not
            // blocked by them.
            try
            {
                Trace(TraceLevels.Verbose, "Copy " + inputProfile + " -> " + tempProfileCopy);
                File.Copy(inputProfile, tempProfileCopy, true);
                File.SetAttributes(tempProfileCopy, FileAttributes.Normal);
            }
            catch (Exception ex)
            {
                // Copy or attribute errors become a failed result instead of an exception.
                return QuarorioResultFactory.GetErrorFromException(ex);
            }
            // =============================
            // determine/set default GammutPath 
            // in case the user HAS CHANGED THIS
            // outside the Measurement Wizard......
            // normaly this path (for cxf) should be the same
            // as the path/name in the profile on first step
            if (string.IsNullOrEmpty(orgGammutPath))
            {
                // With no gamut directory given, the directory of the input profile is used; for
                // example an input of "C:\Profiles\p.cxf" gives "C:\Profiles".
                m_orgGammutPath = GetGammutPathFromProfile(inputProfile);
            }
            else
            {
                m_orgGammutPath = orgGammutPath;
            }

            // From here on the instance works on the temp copy, not on the input file, and
            // IsTemporary reports that to callers. These fields are set before the profile is
            // loaded, so a later failure still leaves them assigned on the discarded instance.
            m_FileName = tempProfileCopy;
            m_isTemporary = true;
            // The measure state is keyed by the threshold IDs, which CalculateErrorValues checks
            // through ErrorIDs before it stores the luminance values; thresholds is dereferenced
            // here and must not be null.
            m_MeasureState = new MeasureState(thresholds.CurrentThresholds.Keys);
            this.m_thresholds = thresholds;

            // This interop instance is local to Init and only serves to read the chart group and
            // check the gamut path; _printerProfile stays null until Open or an on-demand
            // creation.
            InteropPrinterProfile printerProfile = null;
            try
            {

                printerProfile = new InteropPrinterProfile();
                if (null == printerProfile)
                {
                    return QuarorioResultFactory.GetCustomError("Internal Error: Failed to instantiate profile instance.");
                }

                // Loading errors are reported with the localized message and the exception message
                // appended directly after it.
                printerProfile.Init(tempProfileCopy);
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_CaliFileNotLoaded, tempProfileCopy) + ex.Message);
            }

            // Cached for GetChartGroup, because no interop instance is kept once Init returns.
            m_chartGroup = printerProfile.GetChartGroup();

            // =============================
            // check gamutpath and set it if possible...
            IQuarorioResult result = CheckGamutFilePath(printerProfile, tempProfileCopy, m_orgGammutPath, inputProfile);
            // =============================


            bool bSuccess = result.Succeeded;

            // The gamut check result is returned as the Init result, so a missing gamut file makes
            // Create fail even though the profile itself loaded.
            return result;
        }

        /// <summary>
        /// Compose a random tempfile name with the extension taken from the inputfilename
        /// </summary>
        /// <param name="extension">extension to be used for the tempfile name</param>
        /// <returns></returns>
        public static string GetTempFile(string extension)
        {
            // Path.GetTempFileName creates an empty file with a unique name; that file is deleted
            // and the name extended, so the returned path does not exist yet and File.Copy in Init
            // creates it. For example "tmp1A.tmp" with ".cxf" gives "tmp1A.tmpmx.cxf".
            var tempName = Path.GetTempFileName();
            File.Delete(tempName);
            return $"{tempName}{_tempFilePrefix}{extension}";
        }
        #endregion Constructor, static factory methods

        #region IProfile Members

        /// <summary>
        /// Holds the temp copy path after Init; setting it changes which file Open, Save and
        /// CreateNew use.
        /// </summary>
        string IProfile.FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        bool IProfile.IsTemporary
        {
            get { return m_isTemporary; }
            set { m_isTemporary = value; }
        }

        bool IProfile.HasDetails
        {
            // Always true for this profile family.
            get { return true; }
        }

        ProfileType IProfileData.Type
        {
            // Read from the protected field, so it is the default value unless the subclass
            // assigns it.
            get { return _ProfileType; }
        }

        IMeasureState IProfileData.MeasureState
        {
            get { return m_MeasureState; }
            set { m_MeasureState = value; }
        }

        /// <inheritdoc cref="IProfile.MeasurementDeviceType" />
        DeviceType IProfile.MeasurementDeviceType
        {
            // Reports UNKNOWN until an interop instance exists; both Lab conversion paths pass
            // this device type, so converting before Open uses UNKNOWN.
            get { return _printerProfile != null ? _printerProfile.GetDeviceType() : DeviceType.UNKNOWN; }
        }

        void IProfile.Open()
        {
            // Open may run once per instance: it throws when an interop instance already exists or
            // when no file name is set.
            Trace(TraceLevels.Verbose, "Open:" + m_FileName);
            if (null != this._printerProfile)
            {
                this.Trace(TraceLevels.Error, "There already is an opened profile!");
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "There already is an opened profile!");
            }
            if (string.IsNullOrEmpty(m_FileName))
            {
                this.Trace(TraceLevels.Error, "profile file name not set!");
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "Profile file name not set!");
            }
            try
            {

                // Always true at this point because of the check above.
                if (null == this._printerProfile)
                {
                    this._printerProfile = new InteropPrinterProfile();
                }
                this.TraceIf(null == this._printerProfile, TraceLevels.Error, "Failed to instantiate profile instance.");

                // Init loads the file and CheckCaliFile validates it. Failures from either, COM
                // errors included, are logged with the HRESULT in hexadecimal and not rethrown,
                // and _printerProfile keeps the new instance in that case.
                this._printerProfile.Init(this.m_FileName);
                this._printerProfile.CheckCaliFile();
            }
            catch (Exception ex)
            {
                int HR = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                this.Trace(ex, "HR: 0x" + System.Convert.ToString(HR, 16));
            }
        }

        /// <summary>
        /// Writes the open profile to another path without changing FileName or the saved flag,
        /// then reads the written file back as a check.
        /// </summary>
        IQuarorioResult IProfile.SaveAs(string filename)
        {
            Trace(TraceLevels.Verbose, "SaveAs:" + filename);
            if (null == this._printerProfile)
            {
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "There is no open profile to save!");
            }
            if (string.IsNullOrEmpty(filename))
            {
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "Profile file name not set!");
            }

            // Write errors propagate to the caller as exceptions.
            try
            {
                this._printerProfile.WriteToFile(filename);
            }
            catch (Exception ex)
            {
                int HR = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                throw ex;
            }

            // The written file is loaded into a separate interop instance and validated with
            // CheckCaliFile, so a file that cannot be read back fails the call with an exception
            // rather than a failed result.
            try
            {

                var copyPrinterProfile = new InteropPrinterProfile();
                this.TraceIf(null == copyPrinterProfile, TraceLevels.Error, "Failed to instantiate profile instance for corrupted file.");
                copyPrinterProfile.Init(filename);
                copyPrinterProfile.CheckCaliFile();

            }
            catch (Exception ex)
            {
                int HR = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                throw ex;
            }

            // Success is returned only after both the write and the reload check have passed.
            return QuarorioResultFactory.GetSuccess();
        }

        void IProfile.Save()
        {
            // Save writes back to FileName, which after Init is the temp copy and not the original
            // input file.
            Trace(TraceLevels.Verbose, "Save:" + m_FileName);
            if (null == this._printerProfile)
            {
                this.Trace(TraceLevels.Error, "There is no open profile to save!");
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "There is no open profile to save!");
            }
            if (string.IsNullOrEmpty(m_FileName))
            {
                this.Trace(TraceLevels.Error, "profile file name not set!");
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "Profile file name not set!");
            }

            // m_bIsSaved becomes true only after a successful write; on failure the error is
            // logged with its HRESULT and rethrown.
            try
            {
                this._printerProfile.WriteToFile(this.m_FileName);
                this.m_bIsSaved = true;
            }
            catch (Exception ex)
            {
                int HR = System.Runtime.InteropServices.Marshal.GetHRForException(ex);
                this.Trace(ex, " HR: 0x" + System.Convert.ToString(HR, 16));
                throw ex;
            }
        }

        /// <summary>
        /// Builds a second profile from the current file: Create copies FileName into a fresh temp
        /// file and reuses this instance's gamut directory and thresholds.
        /// </summary>
        IProfile IProfile.CreateNew()
        {
            if (string.IsNullOrEmpty(this.m_FileName))
            {
                this.Trace(TraceLevels.Error, "profile file name not set!");
                throw new QUARORIOMeasureStepException(Strings.ERROR_InternalErrorPrefix + "Profile file name not set!");
            }

            IProfile clone;
            // Create reads the file on disk, so changes held only in this instance's interop
            // object and not yet saved are not part of the clone.
            var result = Create(this.m_FileName, this.m_orgGammutPath, this.m_thresholds, out clone);
            this.TraceIf(null == clone, TraceLevels.Error, "profile instance is null"); 
            
            // A failed Create becomes an exception that carries the result's user message.
            if (result.Succeeded == false)
            {
                Trace(result);
                throw new QUARORIOMeasureStepException(result.UserMessage);
            }
            // The clone is opened, its target values recalculated and then saved to its own temp
            // copy; null is returned when the calculation reports false.
            clone.Open();
            // clone is opened, 
            var res = ((IProfileCalculations)clone).CalculateTargetValues();
            if (res == false)
            {
                Trace(TraceLevels.Error, "CreateNew: failed to calculate new target values!");
                return null;
            }
            clone.Save();

            return clone;
        }

        #endregion IProfile Members

        #region IProfileData Members

        /// <summary>
        /// Header information of data in <see cref="TableSource"/>
        /// <remarks>
        /// The values in this array are represented by the ITableHeaderCollection
        /// </remarks>
        /// </summary>
        /// <value>Header table groups (Row header, column header)</value>
        GroupCollection IProfileData.TableColumns
        {
            // The getter reads the result table directly, so a table must already exist from
            // CalculateErrorValues, SetMeasurementResult or one of the setters.
            get { return m_resultTable.TableColumns; }
            set 
            {
                // The setters create an empty table on first use, so TableColumns and TableSource
                // can be assigned in either order.
                if (m_resultTable == null)
                {
                    m_resultTable = new MX3MeasurementResults();
                }
                m_resultTable.TableColumns = value; 
            }
        }

        /// <summary>
        /// Result values of linearization in a multidimensional array
        /// </summary>
        /// <value>Multidimensional array of values</value>
        ITableSource IProfileData.TableSource
        {
            // Like TableColumns, the getter needs an existing result table.
            get { return m_resultTable.TableSource; }
            set
            {
                if (m_resultTable == null)
                {
                    m_resultTable = new MX3MeasurementResults();
                }
                m_resultTable.TableSource = value; 
            }
        }

        #endregion IProfileData Members

        #region IProfileCalculations Members

        bool IProfileCalculations.SetMeasuredValues(IChart chart)
        {
            // The profile is opened on first use, so callers need not call Open before passing
            // measurements.
            Trace(TraceLevels.Verbose, "SetMeasurementResult for:" + m_FileName);
            if (null == this._printerProfile)
            {
                ((IProfile)this).Open();
            }
            // Send patch values (CIELab) in one flattend array.
            // That means, we have to erase the grouping by pages.
            int patchesCount = 0;
            // Every page must be measured; the first unmeasured page aborts with an exception
            // before anything is written. Patch counts of all pages are summed because the Lab
            // values are sent as one flat array, so pages of 24 and 16 patches give a count of 40.
            foreach (IChartPage page in chart.Pages)
            {
                if (page.Measured == false)
                    throw new InvalidOperationException(string.Format(Strings.ERROR_InternalError, _chartPageNotMeasured));
                patchesCount += page.Patches.Count;
            }

            // Converts all pages into one array in page order, using the device type of the opened
            // profile.
            t_labResult[] pResults = MeasurementDataConversion.GetLabs(chart.Pages, ((IProfile)this).MeasurementDeviceType);

            // set color values to profile instance
            try
            {
                // The stored prelinearization type picks the target: Module_Measure writes
                // linearization values with the same fixed first argument 9 used by the other
                // prelinearization calls, and any other type writes current values.
                if (this._currentPrelinType == PreLinType.Module_Measure)
                {
                    this._printerProfile.SetLinValues(9, patchesCount, pResults);
                }
                else
                {
                   this._printerProfile.SetCurrentValues(patchesCount, pResults);
                }

            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                // COM failures are wrapped in a step exception with the localized message; other
                // exceptions propagate unchanged.
                throw new QUARORIOMeasureStepException(string.Format(Strings.ERROR_MeasResultWriteToProfileFailed, ex.Message), ex);
            }
            catch (System.Exception ex)
            {
                throw;
            }

            // This overload returns true or throws; it never returns false.
            return true;
        }

        IQuarorioResult IProfileCalculations.SetMeasuredValues(MeasurementDataWrapper data)
        {

            Trace(TraceLevels.Verbose, "SetMeasurementResult for:" + m_FileName);
            if (null == this._printerProfile)
            {
                ((IProfile)this).Open();
            }

            // Each row of the result array is one patch, and columns 0 to 6 are read as L, a, b,
            // c, m, y, k, so the array needs at least size rows and seven columns. Unlike the
            // chart overload, this one always writes current values whatever the prelinearization
            // type is, and lets interop exceptions propagate.
            int size = data.GetSize();
            double[,] results = data.GetResult((int)((IProfile)this).MeasurementDeviceType);

            // set color values to profile instance
            t_labResult[] measurementResult = new t_labResult[size];
            for (int i = 0; i < size; i++)
            {
                measurementResult[i].L = results[i, 0];
                measurementResult[i].a = results[i, 1];
                measurementResult[i].b = results[i, 2];
                measurementResult[i].c = results[i, 3];
                measurementResult[i].m = results[i, 4];
                measurementResult[i].y = results[i, 5];
                measurementResult[i].k = results[i, 6];
            }
            this._printerProfile.SetCurrentValues(size, measurementResult);
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileCalculations.SetMeasuredValues(byte[] binData)
        {

            Trace(TraceLevels.Verbose, "SetMeasurementResult for:" + m_FileName);
            IQuarorioResult retVal = QuarorioResultFactory.GetSuccess();
            if (null == this._printerProfile)
            {
                ((IProfile)this).Open();
            }

            // Each record in binData has the marshaled size of t_labResult; a length that is not a
            // whole multiple of it returns an error result before anything is parsed or opened
            // further.
            int sizeofLABStructure = Marshal.SizeOf(typeof(t_labResult));

            if (binData.Length % sizeofLABStructure != 0)
            {
                retVal = QuarorioResultFactory.GetCustomError("Internal error: Wrong sizeof of binary measurement value array!");
                return retVal;
            }

            // If t_labResult marshals to 56 bytes, a 112-byte array gives 2 records and an empty
            // array gives 0, which still reaches SetCurrentValues with a count of zero.
            int size = binData.Length / sizeofLABStructure;

            // set color values to profile instance
            t_labResult[] measurementResult = new t_labResult[size];

            // Within each record the doubles are read in the order c, m, y, k, L, a, b, each one
            // double-size apart, and position runs on across records; this field order differs
            // from the wrapper overload.
            int szDouble = Marshal.SizeOf(typeof(double));
            int position = 0;
            for (int i = 0; i < size; i++)
            {
                measurementResult[i].c = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].m = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].y = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].k = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].L = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].a = GetDoubleFromByteArray(binData, position);
                position += szDouble;
                measurementResult[i].b = GetDoubleFromByteArray(binData, position);
                position += szDouble;
            }
            // In this overload interop failures become a failed result instead of an exception.
            try
            {
                this._printerProfile.SetCurrentValues(size, measurementResult);
            }
            catch (Exception ex)
            {
                retVal = QuarorioResultFactory.GetErrorFromException(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Pins the array and reads one double at the given byte offset in the machine's native
        /// byte order; the offset must lie inside the array or the element access throws.
        /// </summary>
        private unsafe double GetDoubleFromByteArray(byte[] binData, int position)
        {
            fixed (byte* pd = &binData[position])
            {
                return (double)Marshal.PtrToStructure(new IntPtr(pd), typeof(double));
            }
        }
        /// <summary>
        /// Needs an opened profile; GetDeltaE fills the average and maximum delta-E of colored and
        /// black patches through its ref arguments.
        /// </summary>
        bool IProfileCalculations.CalculateErrorValues()
        {
            if (null == this._printerProfile)
            {
                throw new InvalidOperationException(Strings.ERROR_InternalErrorPrefix + "No profile instance to be processed!");
            }
            double averageColoredDeltaErr = 0;
            double maximumColoredDeltaErr = 0;
            double averageBlackDeltaErr = 0;
            double maximumBlackDeltaErr = 0;
            t_Statistic[] statistic;
            try
            {
                this._printerProfile.GetDeltaE(ref averageColoredDeltaErr, ref maximumColoredDeltaErr, ref averageBlackDeltaErr, ref maximumBlackDeltaErr);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw new QUARORIOMeasureStepException(string.Format(Strings.ERROR_MeasResultCalcDeltasFailed, ex.Message), ex);
            }
            catch (System.Exception ex)
            {
                throw;
            }

            // The colored average and maximum are always stored, and the luminance ones only when
            // the measure state, built from the threshold keys in Init, lists those IDs.
            // Afterwards the result table is replaced by one built from the profile statistic and
            // the thresholds, which the table properties then expose.
            m_MeasureState.ErrorValues[Keys.CaliWizardAverageDeltaErrorKey] = averageColoredDeltaErr;
            m_MeasureState.ErrorValues[Keys.CaliWizardMaxDeltaErrorKey] = maximumColoredDeltaErr;
            if(m_MeasureState.ErrorIDs.Contains(Keys.CaliWizardAverageLuminanceDeltaErrorKey))
                m_MeasureState.ErrorValues[Keys.CaliWizardAverageLuminanceDeltaErrorKey] = averageBlackDeltaErr;
            if (m_MeasureState.ErrorIDs.Contains(Keys.CaliWizardMaxLuminanceDeltaErrorKey))
                m_MeasureState.ErrorValues[Keys.CaliWizardMaxLuminanceDeltaErrorKey] = maximumBlackDeltaErr;
            // get stat results to return profile analyze table
            statistic = this._printerProfile.GetStatistic();
            // create an analysis table for less than 20 runs only 
            m_resultTable = new MX3MeasurementResults(statistic, m_thresholds);
            return true;
        }

        /// <summary>
        /// Not used for MX profiles
        /// </summary>
        /// <returns></returns>
        bool IProfileCalculations.CalculatePrelinPartErrorValues(PreLinType desiredPrelinPart, int nCount, t_labResult[] pResults)
        {
            return true;
        }

        /// <summary>
        /// Recalculate target values
        /// </summary>
        /// <returns></returns>
        bool IProfileCalculations.CalculateTargetValues()
        {
            // Throws when the profile has not been opened; CreateNew calls this right after
            // opening its clone.
            if (null == this._printerProfile)
            {
                Trace(TraceLevels.Error, "no profile instance to be processed!");
                throw new InvalidOperationException(string.Format(Strings.ERROR_InternalError, _noProfileInstance)); 
            }

            // Interop errors are logged with the method name and rethrown unchanged, so this
            // returns true or throws.
            try
            {
                //calls MXProfile to recalculates the 2nd result table.
                this._printerProfile.CalcTargetValues();
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                this.Trace(ex, "IProfileCalculations.CalculateTargetValues");
                throw;
            }
            catch (System.Exception ex)
            {
                this.Trace(ex, "IProfileCalculations.CalculateTargetValues");
                throw;
            }

            return true;
        }

        #endregion IProfileCalculations Members

        #region IProfileAccess Members

        /// <summary>
        /// The thresholds passed to Create, shared with every result table this instance builds.
        /// </summary>
        IMeasureCondition IProfileAccess.Thresholds { get { return m_thresholds; } }

        IQuarorioResult IProfileAccess.GetLabResultsFromChart(IChart chart, out t_labResult[] pResults)
        {
            // Needs no opened profile, but with none the conversion runs with device type UNKNOWN.
            Trace(TraceLevels.Verbose, "GetLabResultsFromChart");
            // Send patch values (CIELab) in one flattend array.
            // That means, we have to erase the grouping by pages.

            pResults = MeasurementDataConversion.GetLabs(chart.Pages, ((IProfile)this).MeasurementDeviceType);

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.CalcFromCurrentValues()
        {
            return QuarorioResultFactory.GetCustomError("Internal Error: not implemented.");
        }

        IQuarorioResult IProfileAccess.CalcNewLin(int nCount, t_labResult[] pResults)
        {
            Trace(TraceLevels.Verbose, "CalcNewLin not implemented:" + m_FileName);

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.GetDeltaE(ref double aveColor, ref double maxColor, ref double aveBlack, ref double maxBlack)
        {
            // Like several access methods below, this creates an interop instance on demand
            // without loading any file, unlike Open, then calls straight through and returns
            // success; interop exceptions propagate.
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            this._printerProfile.GetDeltaE(ref aveColor, ref maxColor, ref aveBlack, ref maxBlack);
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.GetDeltaEForValues(int nCount, t_labResult[] pResults, ref double avgdE, ref double maxdE)
        {
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            this._printerProfile.GetDeltaE(nCount, pResults, ref avgdE, ref maxdE);
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.GetLinStatistic(int nCount, t_labResult[] pResults, ref Fulcrum[] statistic)
        {
            if (null == this._printerProfile)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: profile instance not initialized.");
            }

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.Open(string fileName)
        {
            // Loads the given file into the existing or a new interop instance; FileName is not
            // changed, and unlike IProfile.Open this does not throw when an instance is already
            // open.
            Trace(TraceLevels.Verbose, "Open:" + fileName);
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }

            this._printerProfile.Init(fileName);
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.SaveAs(string filename)
        {
            // Writes without the reload check that IProfile.SaveAs performs.
            Trace(TraceLevels.Verbose, "SaveAs:" + filename);
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            this._printerProfile.WriteToFile(filename);

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.setBaseLin(string filename)
        {
            // Opens the profile from FileName if needed, then sets the base linearization from the
            // other file; SetLinearizationFrom saves that file first.
            Trace(TraceLevels.Verbose, "setBaseLin:" + m_FileName + " -> " + filename);
            if (null == this._printerProfile || null == this._printerProfile)
            {
                ((IProfile)this).Open();
            }
            this._printerProfile.SetBaseLin(filename);

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.SetCurrentValues(int nCount, t_labResult[] pResults)
        {
            // Writes the given Lab values as current values, whatever the stored prelinearization
            // type is.
            Trace(TraceLevels.Verbose, "SetCurrentValues for:" + m_FileName);
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }

            this._printerProfile.SetCurrentValues(nCount, pResults);

            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfileAccess.setRGBLinear()
        {
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            this._printerProfile.SetRGBLinear();

            return QuarorioResultFactory.GetSuccess();
        }

        List<string> IProfileAccess.GetPreLinInks()
        {
            return null;
        }

        public string GetChartGroup()
        {
            // Returns the chart group read from the profile in Init, or an empty string if Init
            // stopped before that point.
            return m_chartGroup;
        }

        #endregion IProfileAccess Members

        #region IProfilePrelinAccess Members

        PreLinType IProfilePrelinAccess.CurrentPrelinType
        {
            // Set through CalcLinAndSetMeasurementResult or by callers, and read by
            // SetMeasuredValues(IChart) to choose between linearization and current values.
            get { return _currentPrelinType; }
            set { _currentPrelinType = value; }
        }

        IQuarorioResult IProfilePrelinAccess.CalcPrelinFromCurrentValues(int nCount, t_labResult[] pResults)
        {
            Trace(TraceLevels.Verbose, "CalcPrelinFromCurrentValues (CalcLinForInk) for:" + m_FileName);

            IQuarorioResult result = QuarorioResultFactory.GetSuccess();
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }

            // Only ArgumentException becomes a failed result and is logged; other interop errors
            // propagate to the caller.
            try
            {
                this._printerProfile.CalcLinForInk(9, nCount, pResults);
            }
            catch (ArgumentException aEx)
            {
                result = QuarorioResultFactory.GetErrorFromException(aEx);
                Logging.LogException(aEx);
            }
            return result;
        }

        IQuarorioResult IProfilePrelinAccess.SetPrelinPartLinear()
        {
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            // Called on an instance that may have been created here without loading a file.
            this._printerProfile.SetWhiteLinear();
            return QuarorioResultFactory.GetSuccess();
        }

        IQuarorioResult IProfilePrelinAccess.GetPrelinPartLabStat(int nCount, t_labResult[] pResults, ref double aveLw, ref double maxLw)
        {
            if (null == this._printerProfile)
            {
                this._printerProfile = new InteropPrinterProfile();
            }
            // Fills the average and maximum lightness deltas through ref, with the same fixed
            // first argument 9.
            this._printerProfile.GetDeltaL(9, nCount, pResults, ref aveLw, ref maxLw);
            return QuarorioResultFactory.GetSuccess();
        }

        #endregion IProfilePrelinAccess Members

        #region Private and protected methods
        private string GetGammutPathFromProfile(string inputProfile)
        {
            // For an input of "C:\Profiles\p.cxf" this gives "C:\Profiles", without a trailing
            // separator.
            return Path.GetDirectoryName(inputProfile);
        }

        private IQuarorioResult CheckGamutFilePath(InteropPrinterProfile profile, string sFileName, string sDefGamutPath, string origFileName)
        {
            // Checks the gamut file named in the loaded profile: it is kept when it already lies
            // in the default directory and exists, otherwise the same file name is looked up in
            // the default directory and, if found, written into the temp copy.
            if (null == profile)
            {
                return QuarorioResultFactory.GetCustomError("Internal Error: Failed to instantiate profile instance.");
            }
            string orgGammutFile = string.Empty;
            try
            {
                orgGammutFile = profile.GetGammutFile();
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_GamutFileFromProfile, origFileName) + ex.Message);
            }

            // A profile that names no gamut file fails the check.
            if (string.IsNullOrEmpty(orgGammutFile))
            {
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_GamutFileFromProfileEmpty, origFileName));
            }

            // GetDirectoryName drops the trailing separator and the comparison ignores case, so a
            // default path ending in a backslash does not match here and goes through the rebuild
            // below, which points at the same file.
            if (Path.GetDirectoryName(orgGammutFile).Equals(sDefGamutPath, StringComparison.CurrentCultureIgnoreCase))
            {

                if (!File.Exists(orgGammutFile))
                {
                    return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_GamutFileNotFound, orgGammutFile));
                }
                else
                {
                    // we found the requested file,...
                    // no need to change it...
                    return QuarorioResultFactory.GetSuccess();
                }
            }

            // Adds a backslash only when missing: a stored "D:\Old\g1.gam" with default path
            // "C:\Gamuts" gives "C:\Gamuts\g1.gam".
            if ((!string.IsNullOrEmpty(sDefGamutPath)) && (sDefGamutPath[sDefGamutPath.Length - 1] != '\\'))
            {
                sDefGamutPath += "\\";
            }
            string sNewGammutFilePath = sDefGamutPath + Path.GetFileName(orgGammutFile);

            if (!File.Exists(sNewGammutFilePath))
            {
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_GamutFileNotFound, sNewGammutFilePath));
            }

            try
            {
                // The new gamut path is saved into the temp copy sFileName, never into the
                // original input file.
                profile.SetGammutFile(sNewGammutFilePath);
                profile.WriteToFile(sFileName);
            }
            catch (Exception ex)
            {
                return QuarorioResultFactory.GetCustomError(string.Format(Strings.ERROR_SetNewGamutFile, origFileName) + ex.Message);
            }

            return QuarorioResultFactory.GetSuccess();
        }

        #endregion Private and protected methods

        public IQuarorioResult CalcLinAndSetMeasurementResult(PreLinType linType, int count, t_labResult[] results)
        {
            // Only Module_Measure is supported; it stores that type, so later chart measurements
            // go to linearization values, and computes the prelinearization. Any other type
            // returns NotSupported.
            Trace(TraceLevels.Verbose, "CalcLinAndSetMeasurementResult for: " + m_FileName + " " + linType.ToString());

            IQuarorioResult retVal = QuarorioResultFactory.GetError(QuarorioResultType.NotSupported);
            // PrelinRegionLightness 
            if (linType == PreLinType.Module_Measure)
            {
                // Step2, Setted by the selected wizard for CALCLIN first phase or MEASURE second phase
                ((IProfilePrelinAccess)this).CurrentPrelinType = linType;
                retVal = ((IProfilePrelinAccess)this).CalcPrelinFromCurrentValues(count, results);

            }
            return retVal;
        }

        public IQuarorioResult SetLinearizationFrom(IProfile sourceProfile)
        {
            // The source is saved first so that its file on disk holds its current state before it
            // is used as the base linearization.
            sourceProfile.Save();
            return ((IProfileAccess)this).setBaseLin(sourceProfile.FileName);
        }

        public IQuarorioResult SetMeasurementResult(
            PreLinType linType, int count, t_labResult[] results)
        {
            // Only Module_Measure is handled; any other type returns NotSupported and changes
            // nothing.
            IQuarorioResult retVal = QuarorioResultFactory.GetError(QuarorioResultType.NotSupported);

            // PrelinRegionLightness 
            if (linType == PreLinType.Module_Measure)
            {
                // Needs an interop instance; unlike the other setters this one does not open or
                // create one.
                _printerProfile.SetLinValues(9, count, results);

                // Both values start at double.MaxValue, so a value left unchanged would exceed any
                // finite threshold in IsResultOk.
                double lPValue = double.MaxValue;
                double maxPValue = double.MaxValue;
                retVal = ((IProfilePrelinAccess)this).GetPrelinPartLabStat(
                    count, results, ref lPValue, ref maxPValue);

                ((IProfileData)this).MeasureState.ErrorValues[Keys.CaliWizardAverageLightnessWhiteDeltaErrorKey] = lPValue;
                ((IProfileData)this).MeasureState.ErrorValues[Keys.CaliWizardMaxLightnessWhiteDeltaErrorKey] = maxPValue;
                // get stat results to return profile analyze table
                t_Statistic[] stat = _printerProfile.GetLinStatistic(PreLinType.Module_Measure);
                // create special analysis table for white preview
                m_resultTable = new MX3WhiteMeasurementResults(stat, m_thresholds);

                // Success replaces the result of the statistics call; that call returns success or
                // throws.
                retVal = QuarorioResultFactory.GetSuccess();
            }

            return retVal;
        }

        public t_Statistic[] GetStatistic(PreLinType linType)
        {
            // Needs an existing interop instance, since it is called without a null check.
            return _printerProfile.GetLinStatistic(linType);
        }

        public bool IsResultOk(PreLinType linType, IMeasureCondition thresholds)
        {
            bool retVal;

            // PrelinRegionLightness 
            if (linType == PreLinType.Module_Measure)
            {
                // True only when both the maximum and the average white lightness delta are at or
                // below their thresholds; for example a maximum of 1.2 against 1.5 passes, but an
                // average of 0.8 against 0.5 makes the result false.
                retVal = !(
                    (((IProfileData)this).MeasureState.ErrorValues[Keys.CaliWizardMaxLightnessWhiteDeltaErrorKey] > thresholds.CurrentThresholds[Keys.CaliWizardMaxLightnessWhiteDeltaErrorKey]) ||
                    (((IProfileData)this).MeasureState.ErrorValues[Keys.CaliWizardAverageLightnessWhiteDeltaErrorKey] > thresholds.CurrentThresholds[Keys.CaliWizardAverageLightnessWhiteDeltaErrorKey]));
            }
            else
            {
                // Every type other than Module_Measure is reported as not ok.
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Gamut directory chosen in Init and passed on by CreateNew, so clones check against the
        /// same directory.
        /// </summary>
        private string m_orgGammutPath = string.Empty;
        /// <summary>
        /// Chart group read in Init from the loaded temp copy and returned by GetChartGroup.
        /// </summary>
        private string m_chartGroup = string.Empty;

    }
}
