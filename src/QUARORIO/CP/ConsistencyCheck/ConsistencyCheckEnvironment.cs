/*
 * Gathers the pools, database, defaults and services a check needs from one ICPSystem, reads them
 * once in the constructor, and exposes them to the checks. Beyond plain getters it offers two
 * helpers. GetNamesFromBinding turns calibration bindings into readable paper and printer names,
 * and GetCompletePath resolves a relative file name against the system path. Only Defaults can be
 * replaced after construction.
 */
using System;
using QUARORIO.CPTypes.System;
using QUARORIO.CPTypes.ProductInfo;

namespace QUARORIO.CP.ConsistencyCheck
{	
	/// <summary>
	/// Class for defining all dependecies for consistency checks
	/// </summary>	
    public class ConsistencyCheckEnvironment : IConsistencyCheckEnvironment
	{
		#region local vars
        /// <summary>
        /// The paper and printer pools have no getters here; they serve only GetNamesFromBinding.
        /// </summary>
        private IPaperPool _paperPool;
        private IPrinterTypePool _printerTypePool;
        /// <summary>
        /// Used only by GetCompletePath.
        /// </summary>
        private Util.Interfaces.IPathTranslate _pathTranslator;
        private ICPSystemDefaults _defaults;
        private IEntityActivation _entityUpdate;
        private ICPDatabase _database;
        private IProductInfo _productInfo;
        private QUARORIO.MeasureStep.ChartRepository.RepositoryRoot _caliWizardCharts;
        private IStandardPool _stdPool;
        private ISpotColorPool _spotColorPool;
        private ICaliContainerPool _caliPool;
        private CPInterop.IInterop _interop;
        private IStripPool _stripPool;
        private IHotfolderPool _hotfolderPool;
        private IWorkflowPool _workflowPool;
		private QUARORIO.Workflow.Interfaces.IWorkflowManager _workflowManager;
        #endregion

		#region Constructors
		/// <summary>
		/// Each reference is read once here, so a pool replaced on cpSystem later is not seen by
		/// this environment.
		/// </summary>
		public ConsistencyCheckEnvironment(ICPSystem cpSystem)
		{
			_productInfo = cpSystem.ProductInfo;

            _stdPool         = cpSystem.SystemPools.StdPool;
            _paperPool       = cpSystem.SystemPools.PaperPool;
            _printerTypePool = cpSystem.SystemPools.PrinterTypePool;
            _spotColorPool   = cpSystem.SystemPools.SpotColorPool;
            _pathTranslator  = cpSystem.PathTranslator;
            _caliPool        = cpSystem.SystemPools.CaliContainers;
            _interop         = cpSystem.Interop;
            _stripPool       = cpSystem.SystemPools.StripPool;
			_workflowManager = cpSystem.WorkflowManager;

            _workflowPool    = cpSystem.SystemPools.WorkflowPool;
            _hotfolderPool   = cpSystem.SystemPools.HotfolderPool;
			
            _database			 = cpSystem.SystemDB;
			_caliWizardCharts	 = cpSystem.SystemPools.CaliWizardCharts;
            _entityUpdate        = cpSystem.EntityUpdate.Activation;
            _defaults            = cpSystem.SystemDefaults;
		} 
		#endregion

		#region IConsistencyCheckEnviroment Members

		public ICPSystemDefaults Defaults
		{
            get { return _defaults; }
            set { _defaults = value; }
		}

		public IEntityActivation EntityUpdate
		{
            get { return _entityUpdate; }
		}

		public ICPDatabase Database
		{
            get { return _database; }
		}

		public QUARORIO.CPTypes.ProductInfo.IProductInfo ProductInfo
		{
            get { return _productInfo; }
		}

		public QUARORIO.MeasureStep.ChartRepository.RepositoryRoot CaliWizardCharts
		{
			get { return _caliWizardCharts; }
		}
        
        public IStandardPool StdPool
        {
            get { return _stdPool; }
        }

		public ISpotColorPool SpotColorPool
		{
            get { return _spotColorPool; }
		}

		
		public ICaliContainerPool CaliContainers
		{
			get { return _caliPool; }
		}

        public CPInterop.IInterop Interop
        {
            get { return _interop; }
        }

		/// <summary>
		/// Builds display strings from bindings. With one binding, the names replace the ref
		/// values. With several, each distinct paper type and printer type is appended once
		/// followed by "; ", and the final separator is removed, so papers A, A, B give "A; B".
		/// With no bindings, both strings are left as passed.
		/// </summary>
		public void GetNamesFromBinding(QUARORIO.CP.CaliContainers.CaliContainer.Binding[] bindings, ref string paperString, ref string printerString)
		{
			if(bindings.Length == 1)
			{
                paperString   = _paperPool.GetPaperTypeName(bindings[0].PaperType);
                printerString = _printerTypePool.GetPrinterTypeName(bindings[0].PrinterType);
			}
			else if(bindings.Length > 1)
			{
				System.Collections.Generic.List<Guid> paperTypesList    = new System.Collections.Generic.List<Guid>();
				System.Collections.Generic.List<Guid> printerTypesList  = new System.Collections.Generic.List<Guid>();

				// In the multi-binding case the names are appended to whatever the ref strings
				// already hold, so any existing text stays as a prefix.
				foreach(QUARORIO.CP.CaliContainers.CaliContainer.Binding binding in bindings)
				{
					//Find paper types
					if(paperTypesList.Contains(binding.PaperType) == false)
					{
                        paperString = paperString + _paperPool.GetPaperTypeName(binding.PaperType) + "; ";
						paperTypesList.Add(binding.PaperType);
					}

					//Find printer types
					if(printerTypesList.Contains(binding.PrinterType) == false)
					{
                        printerString = printerString + _printerTypePool.GetPrinterTypeName(binding.PrinterType) + "; ";
						printerTypesList.Add(binding.PrinterType);
					}
				}
				// Because bindings is non-empty here, at least one name plus separator was
				// appended to each string, so the two characters being removed always exist.
				paperString   = paperString.Remove	(paperString.Length   - 2, 2);
				printerString = printerString.Remove(printerString.Length - 2, 2);
			}
		}

        public IStripPool StripPool
        {
            get { return _stripPool; }
        }

		public IHotfolderPool HotfolderPool
		{
			get { return _hotfolderPool; }
		} 

		public IWorkflowPool WorkflowPool
		{
			get { return _workflowPool; }
		}

		public QUARORIO.Workflow.Interfaces.IWorkflowManager WorkflowManager
		{
			get { return _workflowManager; }
		} 

        /// <summary>
        /// The result is written through the ref parameter, and the previous value of filePathName
        /// is ignored. For example, a name such as Templates plus a template file becomes that name
        /// combined with the system path by the translator.
        /// </summary>
        public void GetCompletePath(string fileName, ref string filePathName)
        {
            filePathName = _pathTranslator.CombineSystemPath(fileName);
        }
		#endregion
	}
}
