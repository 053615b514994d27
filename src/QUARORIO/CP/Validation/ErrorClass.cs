using System;
using System.Windows.Forms;
using QUARORIO.CP.Validation.Interfaces;
using QUARORIO.UIErrorUpdater;
using QUARORIO.Dialog;
using QUARORIO.Caching.Interfaces;

namespace QUARORIO.CP.Validation
{
    /// <summary>
    /// Base for errors on items that expose an ID. The defaults are group Job_Common, rank Error,
    /// an empty description and help ID, and priority 0.
    /// </summary>
    [Serializable]
    public abstract class ErrorBase<ItemType> : IError<ItemType> where ItemType : IElement
    {
        protected int _priority;
        protected ItemType _item;
        protected Guid _id = Guid.Empty;
        protected UpdateGroup _groupID = UpdateGroup.Job_Common;
        protected MsgRank _msgRank = MsgRank.Error;
        protected string _description = string.Empty;
        protected Guid _helpID = Guid.Empty;

        public ErrorBase() 
        {
            // With no item, ID stays Guid.Empty.
            _id = Guid.Empty;
        }


        /// <summary>
        /// This class is generic so we don't want to specify ItemType in the constructor. So you are supposed to create both item.ID and _item in the constructor
        /// with the following code.
        /// 
        /// _id = item.ID;
        /// _item = item;
        /// </summary>
        /// <param name="item"></param>
        public ErrorBase(ItemType item)
        {
            // Only the ID is taken from the item. Item keeps its default until a derived
            // constructor assigns _item.
            _id = item.ID;
        }

        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        public UpdateGroup GroupID
        {
            get
            {
                return _groupID;
            }
            set
            {
                _groupID = value;
            }
        }

        public MsgRank Rank
        {
            get
            {
                return _msgRank;
            }
            set
            {
                _msgRank = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public Guid HelpID
        {
            get
            {
                return _helpID;
            }
            set
            {
                _helpID = value;
            }
        }

        public int Priority
        {
            get 
            {
                return _priority;
            }
            set 
            {
                _priority = value;
            }
        }

        public ItemType Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Depth-first search for the first control whose IControlExtender group list contains the
        /// group. A control is checked before its children, and null means nothing in the tree
        /// matched.
        /// </summary>
        private Control FindControlToUpdate(Control control, UpdateGroup updateGroup)
        {
            if (control is IControlExtender && ((IControlExtender)control).GroupIDList.Contains(updateGroup))
            {
                return control;
            }
            else
            {
                foreach (Control childControl in control.Controls)
                {
                    Control found = FindControlToUpdate(childControl, updateGroup);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Same members and defaults as ErrorBase, for item types that need not implement IElement.
    /// </summary>
    [Serializable]
    public abstract class ErrorBaseNoInterfaceConstraint<ItemType> : IError<ItemType>
    {
        protected int _priority;
        protected ItemType _item;
        protected Guid _id = Guid.Empty;
        protected UpdateGroup _groupID = UpdateGroup.Job_Common;
        protected MsgRank _msgRank = MsgRank.Error;
        protected string _description = string.Empty;
        protected Guid _helpID = Guid.Empty;

        public ErrorBaseNoInterfaceConstraint()
        {
        }


        /// <summary>
        /// Though this class is generic we need to use the class where this element is going to be used in the constructor.
        /// For example <br/>
        ///  -if we are going to use the class in a element collection of jobs we need to use Job in the constructor <br/>
        ///	-if we are going to use the class in a element collection of images we need to use Image in the constructor <br/>
        ///	-if we are going to use the class in a element collection of frames we need to use Frame in the constructor <br/>
        ///	-if we are going to use the class in a element collection of proofers we need to use Proofer in the constructor <br/>
        /// </summary>
        /// <param name="item"></param>
        public ErrorBaseNoInterfaceConstraint(ItemType item)
        {
        }

        /// <summary>
        /// Neither constructor here assigns _id, so it stays Guid.Empty unless a derived class sets
        /// it.
        /// </summary>
        public Guid ID
        {
            get
            {
                return _id;
            }
        }

        public UpdateGroup GroupID
        {
            get
            {
                return _groupID;
            }
            set
            {
                _groupID = value;
            }
        }

        public MsgRank Rank
        {
            get
            {
                return _msgRank;
            }
            set
            {
                _msgRank = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        public Guid HelpID
        {
            get
            {
                return _helpID;
            }
            set
            {
                _helpID = value;
            }
        }

        public int Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

        public ItemType Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Same search as in ErrorBase: the control is checked first, then its children in order.
        /// </summary>
        private Control FindControlToUpdate(Control control, UpdateGroup updateGroup)
        {
            if (control is IControlExtender && ((IControlExtender)control).GroupIDList.Contains(updateGroup))
            {
                return control;
            }
            else
            {
                foreach (Control childControl in control.Controls)
                {
                    Control found = FindControlToUpdate(childControl, updateGroup);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
