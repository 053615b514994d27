/*
 * A plain data holder that links one paper type to one paper size, keeping their GUIDs and the
 * referenced objects next to its own ID. Every property is a bare get/set over its field, so
 * nothing checks that SizeGuid matches PaperSize or that TypeGuid matches PaperType; whoever fills
 * the object has to keep those pairs in step.
 */
using System;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
    [Unchangeable]
    public class DBPaperSizeType : IDBPaperSizeType, IGetID
    {
        private Guid _iD;
        private Guid _sizeGuid;
        private Guid _typeGuid;
        private IDBPaperType _paperType;
        private IDBPaperSize _paperSize;

        public Guid ID
        {
            get
            {
                return _iD;
            }
            set
            {
                _iD = value;
            }
        }
        public Guid SizeGuid
        {
            get
            {
                return _sizeGuid;
            }
            set
            {
                _sizeGuid = value;
            }
        }
        public Guid TypeGuid
        {
            get
            {
                return _typeGuid;
            }
            set
            {
                _typeGuid = value;
            }
        }
        public IDBPaperType PaperType
        {
            get
            {
                return _paperType;
            }
            set
            {
                _paperType = value;
            }
        }
        public IDBPaperSize PaperSize
        {
            get
            {
                return _paperSize;
            }
            set
            {
                _paperSize = value;
            }
        }
    }
}
