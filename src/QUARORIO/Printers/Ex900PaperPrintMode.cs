/*
 * Groups the print modes offered for one paper under that paper's ID and name, which are fixed at
 * construction; Ex900Printmode entries are appended one at a time or the whole list is swapped
 * through PrintModeList.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CP.Printer;
using CaliType = QUARORIO.CP.Printer.CaliType;

namespace QUARORIO.Printers
{
	public sealed class Ex900PaperPrintMode
	{
        private Guid _paperID;
		private string _paperName               = string.Empty;
		private List<Ex900Printmode> _printModeList;

        public Ex900PaperPrintMode(Guid paperID, string paperName)
        {
            _paperID = paperID;
            _paperName = paperName;
            _printModeList = new List<Ex900Printmode>();
        }

        /// <summary>
        /// Appends to whichever list PrintModeList currently holds; the same mode can be added
        /// twice.
        /// </summary>
        public void AddPrintMode(Ex900Printmode mode)
        {
            _printModeList.Add(mode);
        }

        public Guid PaperID
		{
			get{return _paperID;}
		}
		
		public string PaperName
		{
			get{return _paperName;}
		}

        public List<Ex900Printmode> PrintModeList
        {
            get { return _printModeList; }
            set { _printModeList = value; }
        }
    }
}
