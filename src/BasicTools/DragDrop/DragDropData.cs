using System;
using System.Windows.Forms;

namespace BasicTools.DragDrop
{
    /// <summary>
    /// Serialized into the DataObject, the generic type is the type of the object that will be transfered.
    /// </summary>
    public class DragDropData<T> : IDragDropData
    {
        private object _dragItemObject;

        private DragDropEffects _currentEffect;

        private DragDropEffects _defaultEffect;

        private Control _sender;

        private Control _receiver;

        private DragEventArgs _dragDropEventArgs;

        /// <summary>
        /// This DataFormat is a dummy, since DragDrop between executables is not supported.
        /// </summary>
        private string _dataFormat;

        public DragEventArgs DragDropEventArgs
        {
            get { return _dragDropEventArgs; }
            set { _dragDropEventArgs = value; }
        }

        public Type DragItemType
        {
            get
            {
                return typeof(T);
            }
        }

        /// <summary>
        /// A null stored object yields default(T); a stored object of another type throws
        /// InvalidCastException.
        /// </summary>
        public T DragItem
        {
            get
            {
                if (_dragItemObject != null)
                {
                    return (T)_dragItemObject;
                }
                else
                {
                    return default(T);
                }
            }
        }

        /// <summary>
        /// Setting this bypasses the T type, so any object can be stored and DragItem may later
        /// fail to cast it.
        /// </summary>
        public object DragItemObject
        {
            get { return _dragItemObject; }
            set { _dragItemObject = value; }
        }


        public DragDropEffects CurrentEffect
        {
            get
            {
                return _currentEffect;
            }
            set
            {
                // Only single defined enum values pass, so combined flags such as Copy | Move are
                // rejected.
                if (!IsValidEffect(value))
                    throw new Exception("DragDropData.CurrentEffect(set) - invalid effects!");
                _currentEffect = value;
            }
        }

        public DragDropEffects DefaultEffect
        {
            get
            {
                return _defaultEffect;
            }
        }

        public Control Sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        public Control Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }

        /// <summary>
        /// Starts with no item; the item can be set later through DragItemObject.
        /// </summary>
        public DragDropData(DragDropEffects effects) : this(default(T), effects)
        {
        }

        public DragDropData(T dragItem, DragDropEffects defaultEffect)
        {
            if (!IsValidEffect(defaultEffect))
                throw new Exception("DragDropData: Invalid parameters for constructor.");

            _dragItemObject = dragItem;
            _currentEffect = defaultEffect;
            _defaultEffect = defaultEffect;
            _dataFormat = typeof(IDragDropData).ToString();
        }

        /// <summary>
        /// If this overload resolves the match to false and the source would overload as a match, e.g. when the types are derived, 
        /// then consider to do the implementation for value-comparison and not between object.ReferenceEquals -> use IEquatable
        /// </summary>
        public bool IsDragDropMatch(IDragDropData dragDropData)
        {
            // Matches on exact type T, not derived types, and on the current effect rather than
            // the default one.
            return typeof(T).Equals(dragDropData.DragItemType) &&
                _currentEffect == dragDropData.CurrentEffect;
        }

        /// <summary>
        /// True only when the value equals one named DragDropEffects member; combinations that are
        /// not themselves named members return false.
        /// </summary>
        public static bool IsValidEffect(DragDropEffects effects)
        {
            bool toReturn = false;

            DragDropEffects[] enumCollection = (DragDropEffects[])Enum.GetValues(typeof(DragDropEffects));
            foreach (DragDropEffects item in enumCollection)
            {
                if (item == effects)
                {
                    toReturn = true;
                }
            }

            return toReturn;
        }
    }

    public class DummyData
    {
        public const string DummyDataString = "Dummy Data";
    }
}
