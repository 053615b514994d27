/*
 * Hosts at most one child item control that fills the whole area, and forwards collapse and
 * shading state to it. ControlItem reads and writes that child through the Controls collection.
 * IsCollapsed and DarkerItem are kept in fields and copied to the current child when they are set.
 * Gaining focus raises ForceSwapIn. Dispose drops the focus handler and disposes the child.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using QUARORIO.CPTypes.Interfaces;

namespace QUARORIO.ColorProof.JobListView
{
    public class PlaceHolder : UserControl, IPlaceholder
    {
        #region ImplementationOfIPlaceholder

        public PlaceHolder()
        {
            InitializeComponent ();
            // Matched by the unsubscribe in CleanUp, which runs only from Dispose(true).
            GotFocus += OnGotFocus;
        }

        /// <summary>
        /// Setting ControlItem to null disposes the hosted child as well as removing it.
        /// </summary>
        private void CleanUp()
        {
            //stop listening for focus changes
            GotFocus -= OnGotFocus;
            
            //dissaociate from the control item 
            ControlItem = null;
        }

        #region IPlaceHolder Members
        /// <summary>
        /// Raised by OnGotFocus with this placeholder as the sender.
        /// </summary>
        public event EventHandler ForceSwapIn;
        Guid m_Id;
        public Guid Key
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        int m_NoOfItems;
        public int NoOfItems
        {
            get
            {
                return m_NoOfItems;
            }
            set
            {
                m_NoOfItems = value;
            }
        }

        /// <summary>
        /// Only the first child counts; returns null when there is no child or the first child does
        /// not implement IItem.
        /// </summary>
        public IItem ControlItem
        {
            get
            {
                IItem item = null;

                if (Controls.Count > 0)
                {
                    item = Controls[0] as IItem;
                }

                return item;
            }
            set
            {
                // Every child is disposed before the collection is cleared, so a removed item
                // cannot be reused.
                if (value == null)
                {
                    //we are resetting it, so remove previous instance
                    foreach (Control c in Controls)
                    {
                        c.Dispose();
                    }
                    Controls.Clear();
                }
                else
                {
                    // An assignment while a child is present is ignored, so set null first to
                    // replace the item.
                    if(Controls.Count == 0 )
                    {
                        // A value that is not a Control is dropped without notice.
                        Control c = value as Control;
                        
                        if (c != null)
                        {
                            // Filling the placeholder makes the item take its full size, 485x48 at
                            // design time.
                            c.Dock = DockStyle.Fill;
                            Controls.Add(c);
                            c.Visible = true;
                        }
                    }
                }
            }
        }
        
        bool m_collapsed;
        public bool IsCollapsed
        {
            get
            {
                return m_collapsed;
            }
            set
            {
                // Returning early means the child is only updated when the value actually changes.
                if (m_collapsed == value)
                {
                    return;
                }
                
                m_collapsed = value;
                // A child added later through ControlItem does not receive the stored value,
                // because the setter does not copy it.
                if (ControlItem != null)
                {
                    ControlItem.IsCollapsed = value;
                }
            }
        }
        
        bool m_darkerItem;
        public bool DarkerItem
        {
            get
            {
                return m_darkerItem;
            }
            set
            {
                // Unlike IsCollapsed, this is copied to the child on every set, even when
                // unchanged.
                m_darkerItem = value;
                
                if (ControlItem != null)
                {
                    ControlItem.DarkerItem = value;
                }
            }
        }

        #endregion

        void OnGotFocus(object sender, EventArgs e)
        {
            if (ForceSwapIn != null)
            {
                ForceSwapIn(this, new EventArgs());
            }
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // CleanUp runs before the container is disposed, so the child is freed through
                // this control.
                CleanUp();
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PlaceHolder
            // 
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PlaceHolder";
            this.Size = new System.Drawing.Size(485, 48);
            this.ResumeLayout(false);

        }
        
        

        #endregion

        private IContainer components;
    }
}
