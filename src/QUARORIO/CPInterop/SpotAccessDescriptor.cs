using System;

namespace QUARORIO.CPInterop
{
    /// <summary>
    /// Instances are made only through the four factories. The private constructor rejects a null
    /// or empty path with an ArgumentException.
    /// </summary>
    public class SpotAccessDescriptor
    {
        // Enum for access designation
        private enum Designation
        {
            Regular,
            Measurement,
            Transfer,
            Gradation
        }

        // Database access cases
        public static SpotAccessDescriptor CreateRegular(string dbPath)      // Normal read-only database access for spot information
        {
            return new SpotAccessDescriptor(dbPath, Designation.Regular);
        }

        public static SpotAccessDescriptor CreateForMeasurement(string dbPath)   // Access exclusively used for measurements
        {
            return new SpotAccessDescriptor(dbPath, Designation.Measurement);
        }
        public static SpotAccessDescriptor CreateForTransfer(string dbPath)      // Access exclusively used for transfer
        {
            return new SpotAccessDescriptor(dbPath, Designation.Transfer);
        }

        public static SpotAccessDescriptor CreateForGradation(string dbPath)     // Access exclusively used for gradation
        {
            return new SpotAccessDescriptor(dbPath, Designation.Gradation);
        }

        // DB full-qualified path
        public readonly string DbPath;

        // Access designation (mode)
        private readonly Designation _designation;

        // Generic constructor
        private SpotAccessDescriptor(string dbPath, Designation designation)
        {
            // Because of this check, every instance holds a non-empty DbPath for its whole life.
            if(string.IsNullOrEmpty(dbPath))
                throw new ArgumentException("Can't create SpotAccessDescriptor for undefined database");
            DbPath = dbPath;
            _designation = designation;
        }

        /// <summary>
        /// Every mode except Regular needs write access, so a newly added Designation is writable
        /// by default.
        /// </summary>
        public bool IsWriteNeeded => Designation.Regular != _designation;        // Exclusive access need write operation
        /// <summary>
        /// Only Transfer skips initialization, so a newly added Designation is initialized by
        /// default.
        /// </summary>
        public bool IsInitNeeded => Designation.Transfer != _designation;        // Transfer case (device ID correction) need no initialization

        public void AssertDefinedDb()
        {
            if (string.IsNullOrEmpty(DbPath))
                throw new InvalidOperationException("Operation denied: undefined DbPath");
        }
    }
}
