/*
 * Links one printer type to one paper type and holds each side both as a Guid and as an interface
 * reference. The setters are independent, so assigning PrinterType or PaperType does not update
 * PrinterTypeGuid or PaperTypeGuid, and the caller keeps each pair consistent.
 */
using System;
using DBBraraNex5_0_0.GeneratorAttributes;

namespace DBBraraNex5_0_0
{
    [Unchangeable]
    public class DBPrinterTypePaper : IDBPrinterTypePaper, IGetID
    {
        private Guid _iD;
        public Guid ID { get => _iD; set => _iD = value; }

        private Guid _printerTypeGuid;
        public Guid PrinterTypeGuid { get => _printerTypeGuid; set => _printerTypeGuid = value; }

        private Guid _paperTypeGuid;
        public Guid PaperTypeGuid { get => _paperTypeGuid; set => _paperTypeGuid = value; }

        /// <summary>
        /// Advanced is tagged to be ignored under DuplicateCompare, unlike the two Guids that
        /// define the link.
        /// </summary>
        private string _advanced;
        [IgnoreColumn4UseCase("DuplicateCompare")]
        public string Advanced { get { return _advanced; } set { _advanced = value; } }

        private IDBPrinterType _printerType;
        public IDBPrinterType PrinterType { get { return _printerType; } set { _printerType = value; } }
        private IDBPaperType _iDBPaperType;
        public IDBPaperType PaperType { get { return _iDBPaperType; } set { _iDBPaperType = value; } }

        /// <summary>
        /// Prints the type name and the three Guids in their default hyphenated form; a Guid that
        /// was never set prints as Guid.Empty.
        /// </summary>
        public override string ToString()
        {
            return this.GetType().ToString() + " " + _iD.ToString() + " " + _printerTypeGuid.ToString() + " " + _paperTypeGuid.ToString();
        }

    }
}
