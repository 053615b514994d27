/*
 * Base for Mimaki printing capabilities, passing the config Guid to Printing and reporting
 * MiManufacturer as the manufacturer type.
 */
using System;

namespace QUARORIO.PrnShared.Mimaki
{
    public abstract class MiPrinting : Printer.Printing
    {
        public MiPrinting(Guid guid)
            : base(guid)
        {
        }

        protected override Type ManufacturerType
        {
            get { return typeof(MiManufacturer); }
        }
    }
}
