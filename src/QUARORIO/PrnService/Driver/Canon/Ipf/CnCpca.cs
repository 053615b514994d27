/*
 * Wraps a CPCA image encoder for one print job page. The constructor picks up the Canon print
 * mode, paper and printing capabilities from the job and page. InitWrapper creates the encoder and
 * pushes those settings into it, and the image methods then pass their buffers straight to it. The
 * encoder field is null until InitWrapper runs and again after Dispose, so StartImage, WriteData,
 * EndImage and Cpca only work in between.
 */
using System;
using QUARORIO.PrnService.Driver.Api;
using QUARORIO.PrnService.Driver.CanoniPF;
using QUARORIO.PrnShared.Api.CpAction;
using QUARORIO.PrnShared.Canon.Api;

namespace QUARORIO.PrnService.Driver.Canon.Ipf
{
    class CnCpca : IDisposable 
    {
        #region Fields

        //reference to implementational layer of CPCA.dll
        protected ICanonCpca _cpca;
        protected IcpPrintJob _job;
        protected ICnPrintMode _printMode;
        protected ICnPaper _paper;
        protected IcpPage _page;
        protected ICnPrinting _printing;

		#endregion

		#region	Construction

        public CnCpca(IcpPrintJob job, IcpPage page)
        {
            // The as casts leave a field null when the settings are not the Canon types, and
            // InitWrapper then skips that block of settings.
            _printMode = page.HwPageSettings.HwCalisetSettings.Printmode as ICnPrintMode;
            _paper = page.HwPageSettings.HwCalisetSettings.Paper as ICnPaper;
            _printing = job.Printer.GetPrintingCapabilities() as ICnPrinting;
            _page = page;
            _job = job;
        }

        #endregion

	    #region CanonCpca Members
	    public bool StartImage(ref byte[] header)
	    {
	        return _cpca.StartImage(ref header);
	    }

	    public void WriteData(byte[] data, ref byte[] outData)
	    {
	        _cpca.WriteData(data, ref outData);
	    }

	    public void EndImage(ref byte[] data)
	    {
	        _cpca.EndImage(ref data);
	    }

	    public ICanonCpca Cpca
	    {
	        get { return _cpca; }
	    }

	    #endregion

	    #region IDisposable Members

	    public void Dispose()
	    {
	        // Nulling the field after disposing makes a second Dispose call do nothing.
	        if (_cpca != null)
	        {
	            _cpca.Dispose();
	            _cpca = null;
	        }
	    }

	    #endregion

	    #region Wrapper initialisation

	    /// <summary>
	    /// Creates the CPCA implementation and hands it the job: print mode, paper and job name.
	    /// suppressCut keeps the printer from cutting after the job. Derived jobs add their own
	    /// settings after calling this.
	    /// </summary>
	    public virtual void InitWrapper(bool suppressCut)
	    {
	        _cpca = DoCreateWrapper();

	        // Settings are written through this cast, so an override of DoCreateWrapper has to
	        // return a CanonCpcaManaged for this method to work.
	        CanonCpcaManaged cpca = _cpca as CanonCpcaManaged;
	        if (_printMode != null)
	        {
	            cpca.PathMode = _printMode.PassMode;
	            cpca.Quality = (short)_printMode.PrintQuality;
	            cpca.OptimizedLevel = (short)_printMode.OptimizeFlag;
	        }
	        if (_paper != null)
	        {
	            cpca.MediumType = _paper.PaperType;
	            cpca.MediumTypeEx = _paper.PaperTypeEx;
	            cpca.MediaGuid = _paper.PaperGuid;
	            cpca.Borderless = _paper.Borderless;
	        }
	        cpca.NoAutoCut = suppressCut;
	        cpca.JobName = _job.JobName;
	    }

	    #endregion

	    #region Wrapper generation

	    /// <summary>
	    /// Overridable so a derived class can supply its own ICanonCpca instance.
	    /// </summary>
	    protected virtual ICanonCpca DoCreateWrapper()
	    {
	        return new CanonCpcaManaged();
	    }
	    #endregion
    }
}
