/*
 * Lets one control attach a list of update groups to each component it extends and raise an update
 * event for them. Per-component state lives in a dictionary keyed by component, and an entry is
 * created only when SetGroupIDList receives a non-null string. At design time the list travels as
 * a semicolon-separated string, and SetGroupIDList parses it into enum values. The aggregate
 * properties read from every entry or push a value to every entry, and UpdateData raises
 * UpdateControls with a caller-supplied filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;

namespace QUARORIO.Dialog
{
    /// <summary>
    /// The designer pairs this with GetGroupIDList and SetGroupIDList by name to show a GroupIDList
    /// property on each extended component.
    /// </summary>
    [ProvideProperty("GroupIDList", typeof(System.ComponentModel.Component))]
    public class ControlExtenderProvider : Control, IExtenderProvider, IControlExtender
    {
        #region   Fields

        private Guid _controlID;
        /// <summary>
        /// Entries are added by UpdateList.
        /// </summary>
        private Dictionary<Component, IControlExtender> _list = new Dictionary<Component, IControlExtender>();

        #endregion 

        #region   Events

        [System.ComponentModel.Category("QUARORIO Control Extender")]
        public event EventHandler<EventArgs> UpdateControls;

        #endregion

        #region   Controller

        public ControlExtenderProvider()
        {
            this._controlID = Guid.Empty;
        }

        public ControlExtenderProvider(System.ComponentModel.IContainer parent)
            :this()
        {
             // Adding itself to the container makes the container track this instance as one of
             // its components.
             parent.Add(this);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region IExtenderProvider Members

        /// <summary>
        /// Anything implementing IControlExtender is refused, including other providers of this
        /// type, so providers never extend each other.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            if (extendee is IControlExtender)
                return false;
            return true;
        }
        #endregion
        
        #region   Properties

        [System.ComponentModel.Browsable(false)]
        public Guid ControlID
        {
            get
            {
                return this._controlID;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public List<CP.Validation.UpdateGroup> GroupIDList
        {
            get
            {
                // Builds a union without duplicates in first-seen order; for example, entries
                // holding Save;Load and Load;Print yield Save, Load, Print.
                List<CP.Validation.UpdateGroup> groupIdList = new List<CP.Validation.UpdateGroup>();
                foreach (var item in this._list.Values)
                    foreach (CP.Validation.UpdateGroup groupId in item.GroupIDList)
                        if (!groupIdList.Contains(groupId))
                            groupIdList.Add(groupId);
                return groupIdList;
            }
            set
            {
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool UICheckerEnable
        {
            get
            {
                // Only the first entry in enumeration order is consulted; an empty dictionary
                // gives false.
                if (this._list.Count == 0)
                    return false;
                IEnumerator<IControlExtender> enumerator = _list.Values.GetEnumerator();
                if (enumerator.MoveNext())
                    return enumerator.Current.UICheckerEnable;

                return false;
            }
            set
            {
                // Pushes the value to every existing entry.
                foreach (var item in this._list.Values)
                    item.UICheckerEnable = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool UICheckerEnableForComponent(Component component)
        {
            // A component that was never given a group list reports false.
            if (!this._list.ContainsKey(component))
                return false;
            return this._list[component].UICheckerEnable;
        }
        #endregion

        #region   Public methods

        public void SetGroupIDList(Component component, string value)
        {
            // A null value leaves any existing list untouched, while an empty string still creates
            // the entry and clears it, because splitting it yields no items.
            if (value == null)
                return;
            string[] groupStr  = value.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            UpdateList(component);
            this._list[component].GroupIDList.Clear();
            foreach (var item in groupStr)
                try
                {
                    // Enum.Parse is case-sensitive. For "Save;;Bad", Save is added, the empty item
                    // is dropped by the split, and Bad is traced as an error and skipped.
                    CP.Validation.UpdateGroup gr = (CP.Validation.UpdateGroup)Enum.Parse(typeof(CP.Validation.UpdateGroup), item);
                    this._list[component].GroupIDList.Add(gr);
                }
                catch (ArgumentException ex)
                {
                    Trace.TraceError(string.Format("{0}: {1}: {2}", this.GetType().ToString(), "SetGroupIDList", ex.Message));
                }
            
        }

        [System.ComponentModel.Category("QUARORIO Control Extender")]
        [System.ComponentModel.Description("Observer membership: for which groups control gets UpdateData() event")]
        [Editor(typeof(EnumTypeEditor<CP.Validation.UpdateGroup>), typeof(System.Drawing.Design.UITypeEditor))]
        public string GetGroupIDList(Component component)
        {
            StringBuilder value = new StringBuilder();

            // An unknown component gives the same empty string as a component with an empty list.
            if (!this._list.ContainsKey(component))
                return value.ToString();

            foreach (var item in this._list[component].GroupIDList)
            {
                // The separator matches what SetGroupIDList splits on, so the string round-trips
                // through the designer.
                if (value.Length != 0)
                    value.Append(";");
                value.Append(item.ToString());
            }
            return value.ToString();
        }

        public string GetAllGroupIDList()
        {
            StringBuilder value = new StringBuilder();
            // Concatenates the lists of all entries without removing duplicates, unlike
            // GroupIDList; for example, Save;Load plus Load gives "Save;Load;Load".
            foreach (var curollExtender in this._list.Values)
                foreach (var groupId in curollExtender.GroupIDList)
                {
                    if (value.Length != 0)
                        value.Append(";");
                    value.Append(groupId.ToString());
                }        
            return value.ToString();
        }

        [System.ComponentModel.Browsable(false)]
        public void UpdateData(List<Guid> filter)
        {
            // Copying to a local keeps an unsubscribe between the null check and the call from
            // leaving a null delegate.
            EventHandler<EventArgs> handler = this.UpdateControls;
            if (handler != null)
                handler(this, new EventArgsControlExtender(filter));
        }

        #endregion 

        #region   Private methods

        private void UpdateList(Component component)
        {
            if (this._list.ContainsKey(component))
                return;
            // Creates the entry on first use so SetGroupIDList can index the dictionary directly
            // afterwards.
            this._list[component] = ControlExtender.Create();
        }

        private void RemoveFromList(Component component)
        {
            if (!this._list.ContainsKey(component))
                return;
            this._list.Remove(component);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Forwards to Control.IsHandleCreated through the explicit interface member.
        /// </summary>
        bool IControlExtender.IsHandleCreated
        {
            get
            {
                return this.IsHandleCreated;
            }
        }
        /// <summary>
        /// Forwards subscriptions to the control's own HandleCreated event.
        /// </summary>
        event EventHandler IControlExtender.HandleCreated
        {
            add
            {
                HandleCreated += value;
            }
            remove
            {
                HandleCreated -= value;
            }
        }
        #endregion
    }
}
