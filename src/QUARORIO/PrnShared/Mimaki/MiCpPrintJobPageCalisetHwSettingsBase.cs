/*
 * Holds Mimaki hardware settings for one page of a calibration-set print job: an Id, resolution,
 * pass count, high-speed flag, overprint value and a color mode object. Mirroring and channel
 * count are not stored here. They are read through the color mode, so ColorMode must be assigned
 * before those overrides are read. ColorMode is left out of XML serialization, so after
 * deserializing it stays null until code assigns it. UpdateFrom passes straight to the base class.
 */
using System;
using System.Xml.Serialization;
using QUARORIO.PrnShared.Api.Capabilities;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Common.CpAction;
using QUARORIO.PrnShared.Mimaki.Api;

namespace QUARORIO.PrnShared.Mimaki
{
    public abstract class MiCpPrintJobPageCalisetHwSettingsBase : CpPrintJobPageCalisetHwSettings, IMiCpPrintJobPageCaliHwSettings
    {
        /// <summary>
        /// Starts as Guid.Empty until a caller assigns an Id.
        /// </summary>
        private Guid _id = Guid.Empty;
        private int _resolution;

        private byte _passes;
        private bool _highSpeed;
        private sbyte _overprint;
        private ICapColorMode _colorMode;

        #region Properties -----------------------------------------------------
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ColorModeName
        {
            // This is the only color-mode accessor that checks for null: it returns null when no
            // color mode is set.
            get { return ColorMode == null ? null : ColorMode.Name; }
        }
        public int Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
        public byte Passes
        {
            get { return _passes; }
            set { _passes = value; }
        }
        public bool HighSpeed
        {
            get { return _highSpeed; }
            set { _highSpeed = value; }
        }
        public sbyte Overprint
        {
            get { return _overprint; }
            set { _overprint = value; }
        }

        /// <summary>
        /// Reads through ColorMode without a null check, so ColorMode must be set before any caller
        /// asks for mirroring.
        /// </summary>
        public override bool VerticalMirror
        {
            get { return ColorMode.VerticalMirror; }
        }

        public override bool HorizontalMirror
        {
            get { return ColorMode.HorizontalMirror; }
        }

        /// <summary>
        /// XmlSerializer skips this property, so a deserialized instance has a null color mode
        /// until one is assigned.
        /// </summary>
        [XmlIgnore]
        public ICapColorMode ColorMode
        {
            get { return _colorMode; }
            set { _colorMode = value; }
        }

        /// <summary>
        /// Like the mirror flags, this requires ColorMode to be set first.
        /// </summary>
        public override ICapChannelCount ChannelCount
        {
            get { return ColorMode.ChannelCount; }
        }

        #endregion -----------------------------------------------------


        protected MiCpPrintJobPageCalisetHwSettingsBase()
        {

        }

        #region Methods---------------------------------------------------------

        /// <summary>
        /// Updates only what the base class handles. Resolution, Passes, HighSpeed and Overprint
        /// are not taken from the spread settings here.
        /// </summary>
        public override void UpdateFrom(ICp05PrintJobXml cp05SpreadSettings)
        {
            base.UpdateFrom(cp05SpreadSettings);
        }
        #endregion

      
    }

}
