/*
 * Holds one calibration entry for a data-grid row: an ID, an initial calibration path, a gamut
 * file path, a measurement device type name, a software filter and an untyped Tag. Most setters
 * compare against the stored value and raise ItemChanged with -1 only on a real change. The
 * constructor, Tag, MeasurementDeviceTypeName and SoftwareFilter write their fields without
 * notifying anyone. The *Name properties share the path fields with their full-path twins and
 * shorten the path for display. AreSame tests two entries for equal content, and the two nested
 * comparers sort entries by ID or by device type name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using QUARORIO.Controls;
using BasicTools.Files;

namespace QUARORIO.CP.Dialogs.CaliContainers
{
    public class CaliDetailsHelper : IDataGridItemChanged
    {
        #region "fields ..."
        private string _gamutFile = string.Empty;

        /// <summary>
        /// Shared by InitialCalibration and InitialCalibrationName, so a write through either one
        /// changes what both return.
        /// </summary>
        private string _initialCalibration = string.Empty;
        /// <summary>
        /// AreSame unboxes this as a Guid, so it must hold a boxed Guid before two entries are
        /// compared.
        /// </summary>
        private object _tag;
        private int _id;
        private string _measurementDeviceTypeName;
        private string _softwareFilter;
        #endregion
        #region "properties ..."
        public int ID
        {
            get { return _id; }
            set
            {
                if (_id == value)
                    return;
                _id = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }
        public string InitialCalibration
        {
            get { return _initialCalibration; }
            set
            {
                if (_initialCalibration == value)
                    return;
                _initialCalibration = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }
        /// <summary>
        /// The getter returns only the last path segment when the stored string is non-empty and
        /// FilePathsHelper.IsHidden reports true for it, e.g. C:\Cal\Base\Run1 gives Run1.
        /// Otherwise it returns the full stored string unchanged. The setter stores the given text
        /// as the whole path.
        /// </summary>
        public string InitialCalibrationName
        {
            get
            {
                if (!string.IsNullOrEmpty(_initialCalibration))
                {
                    System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(_initialCalibration);
                    if (global::BasicTools.FilePaths.FilePathsHelper.IsHidden(info))
                        return info.Name;
                }
                return _initialCalibration;
            }
            set
            {
                if (_initialCalibration == value)
                    return;
                _initialCalibration = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }
        /// <summary>
        /// Same display rule as InitialCalibrationName, applied to the gamut file path; its setter
        /// also overwrites the full path.
        /// </summary>
        public string GamutFileName
        {
            get
            {
                if (!string.IsNullOrEmpty(_gamutFile))
                {
                    System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(_gamutFile);
                    if (global::BasicTools.FilePaths.FilePathsHelper.IsHidden(info))
                        return info.Name;
                }
                return _gamutFile;
            }
            set
            {
                if (_gamutFile == value)
                    return;
                _gamutFile = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }
        public string GamutFile
        {
            get { return _gamutFile; }
            set
            {
                if (_gamutFile == value)
                    return;
                _gamutFile = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }

        public object Tag { get { return _tag; } set { _tag = value; } }

        public string MeasurementDeviceTypeName { get { return _measurementDeviceTypeName; } set { _measurementDeviceTypeName = value; } }

        public string SoftwareFilterName
        {
            get { return _softwareFilter; }
            set
            {
                if (_softwareFilter == value)
                    return;
                _softwareFilter = value;
                if (ItemChanged != null)
                    ItemChanged(this, -1);
            }
        }

        /// <summary>
        /// Writes the same field as SoftwareFilterName but skips the equality check and the
        /// ItemChanged notification.
        /// </summary>
        public string SoftwareFilter { get { return _softwareFilter; } set { _softwareFilter = value; } }

        #endregion
        #region constructors

        /// <summary>
        /// Assigns the fields directly, so building an entry raises no ItemChanged.
        /// </summary>
        public CaliDetailsHelper(int id,string sInitialCalibration, string gamutFile, string measurementDeviceTypeName, string softwareFilter)
        {
            _id = id;
            _initialCalibration = sInitialCalibration;
            _gamutFile = gamutFile;
            _measurementDeviceTypeName = measurementDeviceTypeName;
            _softwareFilter = softwareFilter;
        }



        #endregion
        #region IDataGridItemChanged Members

        public event DataGridViewListChangedDelegate ItemChanged;

        #endregion

        /// <summary>
        /// Returns true only when all five fields match: device type names by string equality, both
        /// paths through ImportFilesComparer.AreEqual, tags as Guids, and software filters by
        /// Equals on a's value. ID is not compared. Neither argument may be null, a's software
        /// filter must be non-null, and both tags must hold Guids, otherwise the casts or calls
        /// throw.
        /// </summary>
        public static bool AreSame(CaliDetailsHelper a, CaliDetailsHelper b)
        {
            bool retval = false;
           
            if (a._measurementDeviceTypeName == b._measurementDeviceTypeName
                && ImportFilesComparer.AreEqual(a._initialCalibration, b._initialCalibration)
                && (Guid)a._tag == (Guid)b._tag
                && ImportFilesComparer.AreEqual(a._gamutFile, b._gamutFile)
                 && a._softwareFilter.Equals(b._softwareFilter)
               )
                retval = true;
            return retval;

        }

  

          public class CompareCalies : IComparer<CaliDetailsHelper>
        {



            #region Comparer Members

            public int Compare(CaliDetailsHelper x, CaliDetailsHelper y)
            {
                if (x == null && y == null)
                    return 0;
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;
                // Sorts ascending by ID with nulls first, e.g. IDs 3 and 7 give -4, which places x
                // before y.
                return x.ID - y.ID;
            }

            #endregion

  
          }



          public class CompareCaliesByNames : IComparer<CaliDetailsHelper>
          {
              #region Comparer Members

              public int Compare(CaliDetailsHelper x, CaliDetailsHelper y)
              {
                  if (x == null && y == null)
                      return 0;
                  if (x == null)
                      return -1;
                  if (y == null)
                      return 1;

                  // Uses a culture-sensitive string comparison, and x's device type name must be
                  // non-null.
                  return x.MeasurementDeviceTypeName.CompareTo(y.MeasurementDeviceTypeName);
              }
              #endregion
          }
        
    }
}
