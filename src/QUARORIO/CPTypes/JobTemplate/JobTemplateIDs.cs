/*
 * Gives fixed job template identifiers as static read-only properties. Each getter parses its
 * string literal on every access and returns a new Guid value. Guid is a value type, so two reads
 * of the same property still compare equal and can serve as stable keys.
 */
using System;
using System.Runtime.InteropServices;

namespace QUARORIO.CPTypes.JobTemplate
{
    
    public static class JobTemplateIDs
    {
        /// <summary>
        /// The Guid string constructor accepts the braced form used here. It also ignores the mixed
        /// letter case seen across these literals.
        /// </summary>
        public static Guid SpotColorIterationJobTID { get { return new Guid("{DC73B217-68B1-426B-990B-DC871C6F592B}"); } }

        public static Guid DefaultJobTID { get { return new Guid("{851F111B-B772-479a-8836-5BEC66779BB0}"); } }
        public static Guid DefaultCaliCheckJobTID { get { return new Guid("{794A5641-470D-4214-AFB8-9C4F1826AD3C}"); } }
        public static Guid DefaultPaperFeedAdjustmenJobTID { get { return new Guid("{A4D84275-2E78-46B6-A722-0E815EB081F9}"); } }
        public static Guid DefaultCalibrationJobTID { get { return new Guid("{170A0A03-F0BC-4d47-ACB4-97255DC020A9}"); } }
        public static Guid DefaultAutoCalibrationJobTID { get { return new Guid("{0CBD2917-A814-4fba-876A-12ABB15A8D55}"); } }
        public static Guid LaserCalibrationJobTID { get { return new Guid("{6774A323-C214-42d2-8BF5-0E5DA3F076C0}"); } }

        /// <summary>
        /// The calibration template ids below follow the same pattern. Each one is a distinct
        /// constant, and nothing in this class links one id to another.
        /// </summary>
        public static Guid Ex900CalibrationJobTID { get { return new Guid("{0FB755C1-5A9C-44bb-8530-6D47C9A0AA58}"); } }
        public static Guid Ex500CalibrationJobTID { get { return new Guid("{F72AC0C5-B8E3-475C-9326-465AE4CFD7B0}"); } }
        public static Guid RolandCOCalibrationJobTID { get { return new Guid("{277776DF-28ED-4D63-A71E-E4031CAEEB1A}"); } }
        public static Guid RolandMOCalibrationJobTID { get { return new Guid("{5C54EEA6-CEEF-4C53-9486-19C973429095}"); } }
        
    }
}
