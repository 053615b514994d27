/*
 * Loads printer family definitions from an XML string into PrinterFamily objects, each holding
 * PrinterType entries, and finds the family that contains a given printer type id.
 * InitializePrinterFamiliesStructure must succeed before the search is used, because the list
 * stays null until a load succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace QUARORIO.CP.Printer
{
    public class PrinterFamilies
    {
        private List<PrinterFamily> _listOfPrinterFamilies;

        public PrinterFamilies()
        {
        }

        /// <summary>
        /// Any exception during deserialization is swallowed and reported as false. A failed load
        /// does not assign the list, so the result of an earlier successful load is kept.
        /// </summary>
        public bool InitializePrinterFamiliesStructure(string xmlPrinterFamilies)
        {
            bool loadingSuccessful = true;

            try
            {
                XmlSerializer serializer      = new XmlSerializer(typeof(List<PrinterFamily>));

                using(StringReader reader = new StringReader(xmlPrinterFamilies))
                {    
                    using(XmlTextReader textReader = new XmlTextReader(reader))
                    {
                        // A null XmlResolver stops the reader from fetching external DTDs or
                        // entities referenced by the XML.
                        textReader.XmlResolver     = null;
                        _listOfPrinterFamilies     = (List<PrinterFamily>)serializer.Deserialize(textReader);
                    }
                }
            }
            catch
            {
                loadingSuccessful   = false;
            }
            
            return loadingSuccessful;
        }

        /// <summary>
        /// Returns the first family, in list order, that holds a type with this id, or null when
        /// none matches. Calling it before a successful load throws NullReferenceException, because
        /// the list is null.
        /// </summary>
        public PrinterFamily SearchForPrinterFamilyByPrinterTypeId(Guid printerTypeId)
        {
            PrinterFamily printerFamily   = null;    

            //Search for printerType
            foreach (PrinterFamily pFamily in _listOfPrinterFamilies)
            {
                foreach (PrinterType pType in pFamily.PrinterTypes)
                {
                    if (pType.PrinterTypeId == printerTypeId)
                    {
                        printerFamily   = pFamily;
                        // This break leaves only the inner loop; the check below then stops the
                        // outer loop.
                        break;
                    }
                }

                if(printerFamily != null)
                {
                    break;
                }
            }
            return printerFamily;
        }       
    }

    public class PrinterFamily
    {        
        private string             _printerFamillyName;
        private List<PrinterType>  _printerTypes;

        [XmlAttribute("name")]
        public string PrinterFamillyName
        {
            get { return _printerFamillyName;}
            set { _printerFamillyName = value;}
        }

        /// <summary>
        /// Without an attribute, XmlSerializer reads this list from an element named after the
        /// property.
        /// </summary>
        public List<PrinterType> PrinterTypes
        {
            get { return _printerTypes;}
            set { _printerTypes = value;}
        }
    }

    [Serializable]
    public class PrinterType
    {
        private Guid            _printerTypeId;
        private string          _printerTypeName;

        /// <summary>
        /// The id attribute must hold Guid text, or deserialization fails and the load returns
        /// false.
        /// </summary>
        [XmlAttribute("id")]
        public Guid PrinterTypeId
        {
            get { return _printerTypeId;}
            set { _printerTypeId = value;}
        }

        [XmlElement("name")]
        public string PrinterTypeName
        {
            get { return _printerTypeName; }
            set { _printerTypeName = value; }
        }
    }
}
