/*
 * Serves as a prerequisite for a printer class. On Init it reads the printer type ID from the
 * class's QUARORIOId attribute, then loads the XML of all media and print modes for that type and
 * keeps both the XML and the returned code. The stored type ID is used later to update the media
 * database file from a live printer.
 */
using System;
using QUARORIO.Tools.Interfaces;
using QUARORIO.CP.Printer;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.Printers
{
    partial class HPZSeriesBase
    {
        protected class PrinterCapabilitiesPrerequisite : IPrerequisite
        {
            #region member variables
            Guid _printerTypeID;
            String _mediaAndPM;
            int _result;
            #endregion
            #region public properties
            public int Result
            {
                get
                {
                    return _result;
                }
            }
            public String MediaPM
            {
                get
                {
                    return _mediaAndPM;
                }
            }
            #endregion
            #region implementation of IPrerequisite interface
            public void Init(QUARORIO.Tools.Attributes.PrerequisiteAttribute declaration, Type target)
            {
                // Result later exposes the code returned by allMediaAndPrintModesXML, and MediaPM
                // exposes the XML it filled.
                _printerTypeID = GetPrinterTypeId(target);

                QUARORIO.PrinterCapabilities caps = new QUARORIO.PrinterCapabilities();
                _mediaAndPM = String.Empty;
                _result = caps.allMediaAndPrintModesXML(ref _mediaAndPM, _printerTypeID);
            }

            /// <summary>
            /// Throws InvalidOperationException when the type has no QUARORIOId attribute.
            /// </summary>
            private static Guid GetPrinterTypeId(Type t)
            {
                var printerTypeIdAttr = QUARORIO.Tools.Attributes.QUARORIOAttribute.GetQUARORIOAttributeForType(t, typeof(QUARORIO.Tools.Attributes.QUARORIOIdAttribute));
                // A printer class without a QUARORIOId attribute cannot be used.
                if (printerTypeIdAttr == null || !(printerTypeIdAttr is QUARORIO.Tools.Attributes.QUARORIOIdAttribute))
                {
                    throw new InvalidOperationException();
                }
                return ((QUARORIO.Tools.Attributes.QUARORIOIdAttribute)printerTypeIdAttr).Id;
            }

            /// <summary>
            /// Init must run first, because the stored printer type ID is passed along; the address
            /// and model are handed over by reference.
            /// </summary>
            public int UpdateHpDBfileWithNewMediaFromPrinter(String ipAddres, String printerModel)
            {
                QUARORIO.PrinterCapabilities caps = new QUARORIO.PrinterCapabilities();
               return caps.updateHpDBfileWithNewMediaFromPrinter(ref ipAddres, ref printerModel, _printerTypeID);
            }

            #endregion

        }
    }
}
