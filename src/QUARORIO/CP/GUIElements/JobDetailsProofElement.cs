/*
 * Holds one job's strip, frame, standard and device identifiers and names, fixed at construction,
 * plus result and settings XML that callers attach later through setters. Nothing is validated, so
 * null names or empty Guids are stored and returned as given.
 */
using System;
using System.Collections.Generic;

namespace QUARORIO.CP.GUIElements
{
    public class JobDetailsProofElement
    {
        private readonly bool _visibleElement;

        private readonly Guid _stripId;
        private readonly string _stripName;

        private readonly Guid _frameId;
        private readonly string _frameSerialId;
        private readonly string _frameName;

        private readonly Guid _standardId;
        private readonly string _standardName;

        private readonly string _jobSerialId;

        /// <summary>
        /// The constructor does not set this, so it stays null until ResultsXmlList is assigned;
        /// the getter returns this same list instance, so callers who add to it change this
        /// object's contents.
        /// </summary>
        private List<string> _resultsXmlList;

        /// <summary>
        /// Also null until SettingsXml is assigned after construction.
        /// </summary>
        private string _settingsXml;

        /// <summary>
        /// Not readonly, yet only the constructor writes it, so it keeps the value passed in.
        /// </summary>
        private string _deviceName;

        public JobDetailsProofElement(bool visibleElement, Guid stripId, string stripName, Guid frameId, string frameSerialId, 
                                      string frameName, Guid standardId, string standardName, string jobSerialId, string deviceName)
        {


            _visibleElement = visibleElement;

            _stripId = stripId;
            _frameId = frameId;
            _frameSerialId = frameSerialId;
            _frameName = frameName;
            _stripName = stripName;

            _standardId = standardId;
            _standardName = standardName;
            _jobSerialId = jobSerialId;
            _deviceName = deviceName;
        }

        public bool VisibleElement { get { return _visibleElement; } }

        public Guid StripId { get { return _stripId; } }
        public string StripName { get { return _stripName; } }

        public Guid FrameId { get { return _frameId; } }
        public string FrameSerialId { get { return _frameSerialId; } }
        public string FrameName { get { return _frameName; } }

        public Guid StandardId { get { return _standardId; } }
        public string StandardName { get { return _standardName; } }

        public string JobSerialId { get { return _jobSerialId; } }

        public List<string> ResultsXmlList { get { return _resultsXmlList; } set { _resultsXmlList = value; } }

        public string SettingsXml { get { return _settingsXml; } set { _settingsXml = value; } }

        public string DeviceName { get { return _deviceName; } }
    }
}
