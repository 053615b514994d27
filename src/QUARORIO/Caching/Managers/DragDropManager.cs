namespace QUARORIO.Caching.Managers
{
    using System.Windows.Forms;

    using Tools;
    using CP.Proxy;
	using CP.SpotColors;
	using CP.Standard;
    using CPTypes.System;
    using Caching.Interfaces;
    
    /// <summary>
    /// This class is used to manage the drag&drop operations within the caching objects
    /// </summary>
    public class DragDropManager : IDragDropManager
    {
        #region Constructor
        /// <summary>
        /// Holds no state; the instance exists only to provide IDragDropManager.
        /// </summary>
        public DragDropManager()
        {               
        }
        #endregion     
    }
}
