/*
 * Holds one frame's id, display name, image status with an optional status message, image number
 * and a collection of child items. Both constructors end in InitData, which fills in defaults. The
 * parameterised constructor sets the id and state first so InitData keeps them. The default
 * constructor gets a new Guid, Queued state and an empty message.
 */
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System;
using QUARORIO.BasicTypes.States;

namespace QUARORIO.CPTypes.FrameInfoHelper
{
    [Guid("1B883837-A950-4750-A937-2BBA76639073")]
    public class FrameItem
    {
        #region Fields

        private Guid _parentId;
        string _parentName;
        private ImageStatus _state;
        string _stateTextMessage;
        private int _imageNumber;
        private Collection<ChildItem> _children;
        /// <summary>
        /// Only the parameterised constructor sets this flag; it keeps InitData from resetting the
        /// state and decides whether StateTextMessage returns the stored text.
        /// </summary>
        bool _stateIsSet;

        #endregion

        #region Public Properties

        public Guid ParentId
        {
            get { return _parentId; }
        }

        public string ParentName
        {
            get
            {
                return _parentName;
            }
            set
            {
                _parentName = value;
            }
        }

        public ImageStatus State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int ImageNumber
        {
            get { return _imageNumber; }
            set { _imageNumber = value; }
        }

        public string StateTextMessage
        {
            get 
            {
                // With the default constructor this stays empty even after the setter assigns a
                // message, because the setter never raises the flag.
                if (_stateIsSet)
                {
                    return _stateTextMessage;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                _stateTextMessage = value;
            }
        }

        public Collection<ChildItem> Children
        {
            get { return _children; }
        }

        public bool HasChildren { get { return _children.Count > 0; } }

        #endregion

        #region Constructors

        public FrameItem()
        {
            InitData();
        }

        public FrameItem(Guid frameId, ImageStatus state, string stateTextMessage)
        {
            _parentId = frameId;
            _state = state;
            _stateIsSet = true;
            _stateTextMessage = stateTextMessage;
            InitData();
        }

        #endregion

        #region Private Methods

        private void InitData()
        {
            // Passing Guid.Empty as frameId also ends with a newly generated id.
            if (_parentId == Guid.Empty)
            {
                _parentId = Guid.NewGuid();
            }
            _parentName = string.Empty;
            
            if (!_stateIsSet)
            {
                _state = ImageStatus.Queued;
            }

            // Children starts empty, so HasChildren is false until items are added.
            _children = new Collection<ChildItem>();
            _imageNumber = 1;
        }

        #endregion
    }
}
