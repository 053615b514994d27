/*
 * Native memory for a CPCA wrapper is reserved and constructed in place when the object is
 * created, and Dispose releases that memory. Until then, GetUnmanaged hands the raw pointer to
 * callers. The settings properties are independent fields that only store and return values, with
 * no checks and no link between them. So callers can set them in any order, before or after taking
 * the pointer.
 */
namespace QUARORIO.PrnService.Driver.CanoniPF
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices.ComTypes;
    using QUARORIO.PrnService.Driver.Common;

    /// <summary>
    /// Holds the job and media settings for a native CPCA wrapper, which is created and owned by
    /// this object.
    /// </summary>
    public class CanonCpcaManaged : ICanonCpca
    {
        /// <summary>
        /// Stays null if Module1.New returned null or after disposal. Since it is public, code
        /// outside this class can read or overwrite it directly.
        /// </summary>
        public unsafe ICanonCpcaUnmanaged* _cpca;
        private Guid _guid;
        
        private short _setPathMode;
        
        private short _quality;
        
        private short _headOneWayPrint;
        
        private short _qualityOptimizedLevel;
        
        private Guid _mediaGuid;
        
        private ushort _medium;
        
        private ushort _mediumTypeEx;
        
        private bool _borderlessPrint;
        
        private bool _isRoll;
        
        private double _rollWidth;
        
        private bool _useNoCut;
        
        private string _jobName;
        
        private int _jobCopies;
        
        private short _jobGroupId;
        
        private bool _hasLabelJob;
        
        private uint _width;
        
        private uint _height;
        private static int QuarorioCanonJobCreatorId = 1116201454;

        public unsafe CanonCpcaManaged()
        {
            // 512 bytes must match the size of CanonCpcaWrapper. The memory is freed only if
            // construction throws.
            CanonCpcaWrapper* disposable = (CanonCpcaWrapper*)Module1.New(512ul);
            // Set to true on both branches once the try body has finished. So the finally below
            // frees the block only when ConstructCanonCpcaWrapper throws.
            bool disposingOnException = false;
            CanonCpcaWrapper* result;
            try
            {
                // A failed allocation takes the else branch: result becomes null, nothing is
                // constructed or freed, and _cpca ends up null without an exception.
                if (disposable != null)
                {
                    result = Module1.ConstructCanonCpcaWrapper(disposable);
                    disposingOnException = true;
                }
                else
                {
                    result = (CanonCpcaWrapper*) null;
                    disposingOnException = true;
                }
            }
            finally
            {
                if (!disposingOnException)
                {
                    Module1.delete(disposable, 512ul);
                }
            }
            // The cast assumes the constructed wrapper can be used through the ICanonCpcaUnmanaged
            // pointer type.
            _cpca = (ICanonCpcaUnmanaged*)result;
            // Keeps this object reachable until the pointer has been stored in _cpca.
            GC.KeepAlive(this);
        }

        private unsafe void DisposeNative()
        {
            // The delete size is the 512 bytes allocated in the constructor. _cpca is then nulled so
            // GetUnmanaged returns null after disposal.
            Module1.delete(_cpca, 512ul);
            _cpca = (ICanonCpcaUnmanaged*) null;
        }
        
        private void ReleaseNative()
        {
            DisposeNative();
        }
        
        /// <summary>
        /// The caller receives the pointer without taking ownership. This object still frees the
        /// memory in Dispose, so a pointer kept past disposal refers to freed memory.
        /// </summary>
        public virtual unsafe ICanonCpcaUnmanaged* GetUnmanaged()
        {
            return _cpca;
        }

        /// <summary>
        /// No value is generated here; the field keeps the default Guid until a caller sets it.
        /// </summary>
        public Guid Id
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }
        
        /// <summary>
        /// The property name differs from its backing field _setPathMode; both refer to the same
        /// stored value.
        /// </summary>
        public short PathMode
        {
            get
            {
                return _setPathMode;
            }
            set
            {
                _setPathMode = value;
            }
        }
        
        public short Quality
        {
            get
            {
                return _quality;
            }
            set
            {
                _quality = value;
            }
        }
        
        /// <summary>
        /// Backed by _headOneWayPrint. Any short is stored as given, without a range check.
        /// </summary>
        public short Unidir
        {
            get
            {
                return _headOneWayPrint;
            }
            set
            {
                _headOneWayPrint = value;
            }
        }
        
        public short OptimizedLevel
        {
            get
            {
                return _qualityOptimizedLevel;
            }
            set
            {
                _qualityOptimizedLevel = value;
            }
        }
        
        public ushort MediumType
        {
            get
            {
                return _medium;
            }
            set
            {
                _medium = value;
            }
        }
        
        public ushort MediumTypeEx
        {
            get
            {
                return _mediumTypeEx;
            }
            set
            {
                _mediumTypeEx = value;
            }
        }
        
        public Guid MediaGuid
        {
            get
            {
                return _mediaGuid;
            }
            set
            {
                _mediaGuid = value;
            }
        }
        
        /// <summary>
        /// U1 marshalling represents the bool as a single byte for native callers. The same applies
        /// to Roll, NoAutoCut and HasLabelJob.
        /// </summary>
        public bool Borderless
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _borderlessPrint;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _borderlessPrint = value;
            }
        }
        
        public bool Roll
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _isRoll;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _isRoll = value;
            }
        }
        
        /// <summary>
        /// Stored without a unit or range check; it is kept even when Roll is false.
        /// </summary>
        public double RollWidth
        {
            get
            {
                return _rollWidth;
            }
            set
            {
                _rollWidth = value;
            }
        }
        
        public bool NoAutoCut
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _useNoCut;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _useNoCut = value;
            }
        }
        
        /// <summary>
        /// Null and empty names are stored unchanged.
        /// </summary>
        public string JobName
        {
            get
            {
                return _jobName;
            }
            set
            {
                _jobName = value;
            }
        }
        
        /// <summary>
        /// Zero or negative counts are accepted as they are.
        /// </summary>
        public int Copies
        {
            get
            {
                return _jobCopies;
            }
            set
            {
                _jobCopies = value;
            }
        }
        
        public short JobGroupId
        {
            get
            {
                return _jobGroupId;
            }
            set
            {
                _jobGroupId = value;
            }
        }

        public bool HasLabelJob
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _hasLabelJob;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _hasLabelJob = value;
            }
        }
        
        /// <summary>
        /// Width and Height are unsigned, so negative sizes cannot be stored. They are not checked
        /// against the image methods below.
        /// </summary>
        public uint Width
        {
            get
            {
                return _width;
            }
            set
            {
                _width = value;
            }
        }
        
        public uint Height
        {
            get
            {
                return _height;
            }
            set
            {
                _height = value;
            }
        }

        /// <summary>
        /// Only native cleanup happens here, whatever the value of disposing.
        /// </summary>
        #region Image data

        // The Canon CPCA library that wraps the job settings and the raster data into the
        // printer's job format is not present: an image cannot be started or ended, and no data
        // is produced for the printer (outData is left as passed in).

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool StartImage(ref byte[] outData)
        {
            return false;
        }

        /// <summary>
        /// Does nothing: inData is not read, and outData keeps the array reference it came in with.
        /// </summary>
        public virtual void WriteData(byte[] inData, ref byte[] outData)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool EndImage(ref byte[] outData)
        {
            return false;
        }

        #endregion

        /// <summary>
        /// The attribute lets a corrupted-state exception raised during native teardown reach this
        /// method, rather than bypassing it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Frees the wrapper and nulls _cpca, so GetUnmanaged returns null afterwards.
            DisposeNative();
        }

        public void Dispose()
        {
            // Runs the native cleanup with disposing set to true; the flag does not change what
            // Dispose(bool) does.
            Dispose(true);
            // Tells the runtime that no finalization pass is needed for this object.
            GC.SuppressFinalize(this);
            // Keeps the object reachable until Dispose has returned.
            GC.KeepAlive(this);
        }
    }
}
