using System;
using System.Collections.Generic;
using QUARORIO.CP.Validation;
using QUARORIO.Tools;

namespace QUARORIO.Dialog
{

    /// <summary>
    /// General Control Extender
    /// </summary>
    public class ControlExtender : IControlExtender
    {
        /// <summary>
        /// A unique ID generated automaticaly for all instances
        /// </summary>
        private Guid _controlID;
        /// <summary>
        /// Create gives each instance a fresh Guid. The parameterless constructor leaves ControlID
        /// as Guid.Empty.
        /// </summary>
        public static IControlExtender Create() { return new ControlExtender(Guid.NewGuid()); }

        /// <summary>
        /// List of groups of controls with valid synchronization
        /// </summary>
        private List<UpdateGroup> _groupIDList = new List<UpdateGroup>();

        /// <summary>
        /// Indicates UI control validator is enable, control will be validated on update
        /// </summary>
        private bool _uiCheckerEnable;
        /// <summary>
        /// Constructor
        /// </summary>
        public ControlExtender() { }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlID"></param>
        public ControlExtender(Guid controlID) : this() { this._controlID = controlID; }



        #region Interface IControlExtender
        /// <summary>
        /// A unique ID generated automaticaly for all instances
        /// </summary>
        public Guid ControlID { get { return _controlID; } }

        /// <summary>
        /// Intermediary property to update filter
        /// </summary>
        public List<UpdateGroup> GroupIDList
        {
            // This replaces the whole list, and it accepts null.
            set { this._groupIDList = value; }
            get { return _groupIDList; }
        }

        /// <summary>
        /// Indicates UI control validator is enable, control will be validated on update
        /// </summary>
        public bool UICheckerEnable
        {
            set { this._uiCheckerEnable = value; }
            get { return _uiCheckerEnable; }
        }

        /// <summary>
        /// Force a data update
        /// </summary>
        /// <param name="filter">List (of lists) of clients IDs as targets to be updated</param>
        public void UpdateData(List<Guid> filter) { EventsHelper.FireAsync(OnUpdateData, this, new EventArgsControlExtender(filter)); }

        /// <summary>
        /// There is no window handle here, so the handle is always reported as created.
        /// </summary>
        public bool IsHandleCreated => true;
        #endregion

        /// <summary>
        /// Trigger the restart event detection mechanism by calling his event handlers
        /// </summary>
        public event EventHandler<EventArgsControlExtender> OnUpdateData;

        /// <summary>
        /// Handlers added here are dropped and never called.
        /// </summary>
        public event EventHandler HandleCreated
        {
            add { }
            remove { }
        }

    }


}
