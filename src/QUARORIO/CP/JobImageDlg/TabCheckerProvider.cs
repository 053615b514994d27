/*
 * Decides whether a job dialog tab page may be shown and hands out its control. TabInitHelper
 * gates a page on licences and an optional checker. It initialises the page with the dialog
 * controller the first time the checked accessor returns it. Each checker judges a list of job
 * elements: one by the printer's ink capabilities, and the others by the first image among each
 * element's direct children, looking at its bit depth or file type. The dialog controller must be
 * assigned before a checker-backed GetPageCtrl call, since it supplies the checker's system and
 * root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QUARORIO.CPTypes.ProductInfo;
using static QUARORIO.CP.Printer.PrinterBase;
using QUARORIO.Caching.Interfaces;
using QUARORIO.CPTypes;
using ImageTypes = QUARORIO.CPTypes.ImageTypes;

namespace QUARORIO.CP.JobImageDlg
{
    internal class TabInitHelper<T>
    {        
      #region Factory Method

        /// <summary>
        /// Licences and checker are optional; leaving both null makes the checked GetPageCtrl
        /// return the page whenever it is called.
        /// </summary>
        public static TabInitHelper<T> Create(System.Windows.Forms.Control ctrl, IList<Licenses> lics = null, IAdditionalTabChecking<T> checker = null)
        {
            return new TabInitHelper<T>(ctrl, lics, checker);
        }

      #endregion

        Boundaries.IDialogController<T> _dlgController;
        IAdditionalTabChecking<T> _checker = null;
        IList<Licenses> _lics;
        /// <summary>
        /// Set once the page control has been initialised, so Init on the control runs a single
        /// time.
        /// </summary>
        bool _init = false;
        System.Windows.Forms.Control _ctrl;

        private TabInitHelper(System.Windows.Forms.Control ctrl,
                                IList<Licenses> lics,
                                IAdditionalTabChecking<T> checker) 
        {
            _checker = checker;
            _dlgController = null;
            _init = false;

            _ctrl = ctrl;
            _lics = lics;
        }

        public void CleanUp() 
        {            
            _dlgController = null;
            // Disposes the wrapped control and drops the reference, after which GetPageCtrl()
            // returns null.
            if (_ctrl != null)
            {
                _ctrl.Dispose();
                _ctrl = null;
            }
        }

        public Boundaries.IDialogController<T> DialogController { 
            get 
            {
                return _dlgController;
            }	    
            set
            {
                _dlgController = value;                
            }
        }

        /// <summary>
        /// Hands out the wrapped control without triggering initialisation.
        /// </summary>
        public System.Windows.Forms.Control RemoveRef
        {
            get
            {
                return _ctrl;
            }
        }

        System.Windows.Forms.Control PageCtrl
        {
            get
            {                
                // If the controller is still null, initialisation is postponed and _init stays
                // false, so a later access after the controller is set still runs Init. A control
                // that does not implement IDialogControlInit is marked initialised without any
                // call.
                if (!_init && _ctrl != null && _dlgController != null)
                {
                    Boundaries.IDialogControlInit<T> ctrl = _ctrl as Boundaries.IDialogControlInit<T>;
                    if (ctrl != null)
                    {
                        ctrl.Init(_dlgController);                        
                    }
                    _init = true;
                }
                return _ctrl;
            }            
        }

        public System.Windows.Forms.Control GetPageCtrl(IList<T> checkElements)
        {
            // The licence test runs first, so the checker is not consulted for an unlicensed page.
            if (!CheckLic())
            {
                return null;
            }

            if (_checker != null)
            {
                // The checker receives the current system and data root on each call, so it judges
                // against the controller's present state.
                _checker.SystemConstraints = _dlgController.CPSystem;
                _checker.RootElement = _dlgController.SelectionProvider.DataRoot;

                if (!_checker.IsValid(checkElements))
                {
                    return null;
                }
            }           
            return PageCtrl;
        }

        /// <summary>
        /// Returns the control as it is, without licence or checker tests and without initialising
        /// it.
        /// </summary>
        public System.Windows.Forms.Control GetPageCtrl()
        {
            return _ctrl;
        }

        public void Activate()
        {
            Boundaries.IDialogControlInit<T> ctrl = _ctrl as Boundaries.IDialogControlInit<T>;
            if (ctrl != null)
            {
                ctrl.Activate();
            }
        }

        public void Deactivate()
        {
            Boundaries.IDialogControlInit<T> ctrl = _ctrl as Boundaries.IDialogControlInit<T>;
            if (ctrl != null)
            {
                ctrl.DeActivate();
            }            
        }       

      #region Class Internals

        bool CheckLic()
        {
            // A null or empty licence list means no licence is required.
            if (_lics == null || _lics.Count <= 0)
            {
                return true;
            }
            
            // Licences are alternatives: the first one the product info reports as available
            // unlocks the page. With a non-empty list and a missing controller, system or product
            // info, the result is false.
            foreach( Licenses lic in _lics)
            {
   
                if (_dlgController != null && 
                    _dlgController.CPSystem != null &&
                    _dlgController.CPSystem.ProductInfo != null &&
                    _dlgController.CPSystem.ProductInfo.IsLicenseAvailable(lic))
                {
                    return true;
                }
            }
            
            return false;
        }        

      #endregion
    }

    /// <summary>
    /// Accepts a tab only when the job's printer model offers additional layer inks; the element
    /// list itself is not examined.
    /// </summary>
    internal class PrintLayersChecker: IAdditionalTabChecking<Caching.Interfaces.IJobElement>
    {
        Caching.Interfaces.IJobElement _rootElement;
        CPTypes.System.ICPSystem _systemConstraints;

        public PrintLayersChecker() 
        {
            _rootElement = null;
            _systemConstraints = null;
        }

        public Caching.Interfaces.IJobElement RootElement
        {
	        set
	        {
                _rootElement = value;                
	        }
        }

        public CPTypes.System.ICPSystem SystemConstraints
        {
	        set
	        {
                _systemConstraints = value;
	        }
        }

        public bool IsValid(IList<Caching.Interfaces.IJobElement> checkElements)
        {
            bool inksComplies = false;
            // Without system constraints, or without a job as root, the answer is false.
            if (_systemConstraints != null && _rootElement != null && (_rootElement is Caching.Interfaces.IJob))            
            {
                Caching.Interfaces.IJob tempJob = _rootElement as Caching.Interfaces.IJob;
                // The job's printer is resolved to a printer type ID, and that ID to the model's
                // capabilities; at least one additional-layer ink color sub-domain makes the check
                // pass.
                System.Guid typeId = ((CPTypes.System.IPrinterPaperPools)_systemConstraints.SystemPools).PrinterPool.GetPrinterTypeID(tempJob.Printer);
                PrinterModelCapabilities pmc = ((CPTypes.System.IPrinterPaperPools)_systemConstraints.SystemPools).PrinterTypePool.GetPrinterModelCapabilities(typeId);
                inksComplies = pmc.InkColorDomain.AdditionalLayerInkColorSubDomainCollection.Count > 0;
            }
            return inksComplies;           
        }       
    }

    internal class OneBitChecker : IAdditionalTabChecking<Caching.Interfaces.IJobElement>
    {
        /// <summary>
        /// When true, the test passes images that are not 1 bit per channel instead of those that
        /// are.
        /// </summary>
        bool _condintionInverted;

        public OneBitChecker()
        {
            _condintionInverted = false;
        }

        public OneBitChecker(bool condintionInverted)
        {
            _condintionInverted = condintionInverted;
        }

        /// <summary>
        /// RootElement and SystemConstraints accept values but ignore them; the decision rests only
        /// on the elements.
        /// </summary>
        public Caching.Interfaces.IJobElement RootElement
        {
            set { }
        }

        public CPTypes.System.ICPSystem SystemConstraints
        {
            set { }
        }

        public bool IsValid(IList<Caching.Interfaces.IJobElement> checkElements)
        {
            // Null or empty input fails. Every element must have an image child, regardless of
            // inversion, and every image must meet the bit-depth rule. Example: with inversion on,
            // an 8-bit image gives isNot1Bit true, which is flipped to false, so the element
            // passes.
            if (checkElements != null && checkElements.Count > 0)	
            {
                bool isOk = true;
                foreach (Caching.Interfaces.IJobElement elem in checkElements)
                {
                    Caching.Interfaces.IImage img = GetRootImageFromFrame(elem);
                    if (img == null)
                    {
                        isOk = false;
                        break;
                    }

                    bool isNot1Bit = img.SourceImageDescription.BitsPerChannel != 1;

                    if (_condintionInverted)
                    {
                        isNot1Bit = !isNot1Bit;
                    }

                    if (isNot1Bit)
                    {
                        isOk &= false;
                        break;
                    }
                }
                return isOk;
            }
            return false;
        }

        /// <summary>
        /// Returns the first direct child that is an image. An element that does not implement
        /// IChilds, or has no image child, yields null.
        /// </summary>
        private Caching.Interfaces.IImage GetRootImageFromFrame(Caching.Interfaces.IJobElement elem)
        {
            Caching.Interfaces.IChilds child = elem as Caching.Interfaces.IChilds;
            if (child == null)
            {
                return null;
            }
            
            foreach(Caching.Interfaces.IJobElement element in child.ReadOnlyChildsList) 
            {                
                Caching.Interfaces.IImage img = element as Caching.Interfaces.IImage;
                if (img != null )
                { // return on first found 
                    return img;
                }
            }
            return null;
        }
    }

    internal class RipChecker : IAdditionalTabChecking<Caching.Interfaces.IJobElement>
    {

        public RipChecker()
        {
            
        }

        public Caching.Interfaces.IJobElement RootElement
        {
            set { }
        }

        public CPTypes.System.ICPSystem SystemConstraints
        {
            set { }
        }

        public bool IsValid(IList<Caching.Interfaces.IJobElement> checkElements)
        {
            // Passes only if every element has an image child whose file type is one of the four
            // listed types; null or empty input fails.
            if (checkElements != null && checkElements.Count > 0)	
            {
                bool isOk = true;
                foreach (Caching.Interfaces.IJobElement elem in checkElements)
                {
                    Caching.Interfaces.IImage img = GetRootImageFromFrame(elem);
                    if (img == null 
                        || (img.SourceImageDescription.FileTypeEnum != ImageTypes.FileType.VdpImData
                        && img.SourceImageDescription.FileTypeEnum != ImageTypes.FileType.PDFFormat
                        && img.SourceImageDescription.FileTypeEnum != ImageTypes.FileType.VdpPdfData
                        && img.SourceImageDescription.FileTypeEnum != ImageTypes.FileType.PostscriptFormat)
                    )
                    {
                        isOk = false;
                        break;
                    }
                }
                return isOk;
            }
            return false;
        }

        /// <summary>
        /// The same lookup as in OneBitChecker: the first direct image child, or null.
        /// </summary>
        private Caching.Interfaces.IImage GetRootImageFromFrame(Caching.Interfaces.IJobElement elem)
        {
            Caching.Interfaces.IChilds child = elem as Caching.Interfaces.IChilds;
            if (child == null)
            {
                return null;
            }
            
            foreach(Caching.Interfaces.IJobElement element in child.ReadOnlyChildsList) 
            {                
                Caching.Interfaces.IImage img = element as Caching.Interfaces.IImage;
                if (img != null )
                { // return on first found 
                    return img;
                }
            }
            return null;
        }
    }

    internal class LWChecker : IAdditionalTabChecking<Caching.Interfaces.IJobElement>
    {

        public LWChecker()
        {

        }

        public Caching.Interfaces.IJobElement RootElement
        {
            set { }
        }

        public CPTypes.System.ICPSystem SystemConstraints
        {
            set { }
        }

        public bool IsValid(IList<Caching.Interfaces.IJobElement> checkElements)
        {
            // The first element with an image child decides the result. Elements without one are
            // skipped, and if none has one the result is false.
            if (checkElements != null && checkElements.Count > 0)	
            {
                foreach (Caching.Interfaces.IJobElement elem in checkElements)
                {
                    Caching.Interfaces.IImage img = GetRootImageFromFrame(elem);
                    // PDF or PostScript sources pass directly.
                    if (img != null && (img.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.PDFFormat
                        || img.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.PostscriptFormat))
                    {
                        return true;
                    }

                    // A plain image source is judged by its own image children and passes if any
                    // of them is a PDF or PostScript layer; the cast expects such an image to
                    // implement IChilds.
                    if ( img != null && img.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.Image)
                    {                       
                        IList<ImageTypes.FileType> temp = new List<ImageTypes.FileType>();
                        bool pdfORps = false;
                        foreach (Caching.Interfaces.IJobElement layers in ((Caching.Interfaces.IChilds)img).ReadOnlyChildsList)
                        {

                            
                            if (layers is Caching.Interfaces.IImage)
                            {
                                temp.Add(((Caching.Interfaces.IImage)layers).SourceImageDescription.FileTypeEnum);
                                if (((Caching.Interfaces.IImage)layers).SourceImageDescription.FileTypeEnum == ImageTypes.FileType.PDFLayerFormat || ((Caching.Interfaces.IImage)layers).SourceImageDescription.FileTypeEnum == ImageTypes.FileType.PostscriptLayerFormat)
                                {
                                    pdfORps = true;
                                }
                            }
                        }
                        
                        if (pdfORps)
                        {
                            return true;
                        }                        
                        
                        return false;
                    }

                    // Any other type passes only if it is QGV or MSPICS format.
                    if (img != null)
                    {                        
                        return img.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.QGVFormat || img.SourceImageDescription.FileTypeEnum == ImageTypes.FileType.MSPICSFormat;
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// The same first-image lookup as in the other checkers.
        /// </summary>
        private Caching.Interfaces.IImage GetRootImageFromFrame(Caching.Interfaces.IJobElement elem)
        {
            Caching.Interfaces.IChilds child = elem as Caching.Interfaces.IChilds;
            if (child == null)
            {
                return null;
            }
            
            foreach(Caching.Interfaces.IJobElement element in child.ReadOnlyChildsList) 
            {                
                Caching.Interfaces.IImage img = element as Caching.Interfaces.IImage;
                if (img != null )
                { // return on first found 
                    return img;
                }
            }
            return null;
        }
    }
}
