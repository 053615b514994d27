/*
 * Describes one finding of a consistency check: an ID, an arbitrary tag object, a short message,
 * its own copy of the detail messages, an optional related file and a target type. The target type
 * and the runtime type of the tag together decide the derived flags IsRepairable and IsDeletable.
 * Subclasses fix the target type through the five-argument constructor.
 */
using System;
using System.Collections.Generic;
using QUARORIO.CPTypes;
using QUARORIO.CP.CaliContainers;
using QUARORIO.CP.SpotColors;
using QUARORIO.CP.Standard;
using QUARORIO.CPTypes.Classes;
using QUARORIO.CPTypes.Types;

namespace QUARORIO.CP.ConsistencyCheck
{
    public class ConsistencyInfoItem : IEquatable<ConsistencyInfoItem>
    {
        #region Privates
        private Guid _id;
        private string _shortMsg;
        private object _tag;

        List<string> _detailMessages = new List<string>();
        string _relatedFile;
        ItemTargetType _targetType;
        #endregion

        #region constructors
        /// <summary>
        /// Chains to the four-argument constructor first, so tag, ID and messages are stored before
        /// the target type. The four-argument form used alone leaves the target type at the enum's
        /// default value.
        /// </summary>
        public ConsistencyInfoItem(Guid id, object tag, string shortMessage, List<string> detailMessages, ItemTargetType type): this(id, tag, shortMessage, detailMessages)
        {
            _targetType = type;
        }

        public ConsistencyInfoItem(Guid id, object tag, string shortMessage, List<string> detailMessages)
        {
            _tag = tag;
            _id = id;
            // Must be assigned before CopyToList runs, because a null detail list falls back to
            // this short message.
            _shortMsg = shortMessage;

            CopyToList(detailMessages, _detailMessages);
        }
        #endregion

      

        #region Properties
        public object Tag
        {
            get { return _tag; }
        }

        public string RelatedFile
        {
            get { return _relatedFile; }
            set { _relatedFile = value; }
        }    

        public ItemTargetType TargetType
        {
            get { return _targetType; }
            set { _targetType = value; }
        }

        public Guid ID
        {
            get { return _id; }
        }

        public List<string> DetailsMessages
        {
            get { return _detailMessages; }
        }

        public string ShortMessage
        {
            get { return _shortMsg; }
        }
        
        /// <summary>
        /// The switch has only a default branch, so every item reports true whatever its target
        /// type.
        /// </summary>
        public bool HasDetails
        {
            get
            {
                bool result = false;
                switch (_targetType)
                {
                    default:
                        result = true;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// True only for DownloadAutoRepair items whose tag is not a StripCacheItem. A null tag
        /// also gives true, because null fails the type test. Every other target type falls through
        /// to false.
        /// </summary>
        public bool IsRepairable
        {
            get
            {
                switch (_targetType)
                {
                    case ItemTargetType.DownloadAutoRepair:
                        if (_tag is QUARORIO.CPTypes.Types.StripCacheItem)
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    case ItemTargetType.DownloadManualRepair:
                    case ItemTargetType.RerenderSpot:
                    case ItemTargetType.RerenderColorverif:
                    case ItemTargetType.RerenderSpotImages:
                        break;
                    default:
                        break;
                }

                return false;
            }
        }

        /// <summary>
        /// True only for DownloadAutoRepair items whose tag is one of the five listed types. A null
        /// tag or any other tag type gives false.
        /// </summary>
        public bool IsDeletable
        {
            get
            {
                bool autoDel = false;
                switch (_targetType)
                {
                    case ItemTargetType.DownloadAutoRepair:
                        if (_tag is CaliContainer ||
                            _tag is SpotColorDetail ||
                            _tag is StandardDetail ||
                            _tag is QUARORIO.CPTypes.Types.StripCacheItem ||
                            _tag is QUARORIO.CPTypes.Classes.LabelTemplateEntity)
                        {
                            autoDel = true;
                        }
                        break;
                    default:
                        break;
                }

                return autoDel;
            }
        }
        #endregion

        #region Private functions
        /// <summary>
        /// When both lists are present, the target is cleared and refilled in source order, so
        /// later changes to the caller's list don't reach the item. With a null source, for example
        /// new ConsistencyInfoItem(id, tag, "x", null), the list becomes the single entry "x".
        /// </summary>
        private void CopyToList(List<string> source, List<string> target)
        {
            if (target != null && source != null)
            {
                target.Clear();
                foreach (string msg in source)
                {
                    target.Add(msg);
                }
            }
            else
            {
                target.Add(_shortMsg);
            }
        }
        #endregion

        #region IEquatable<ConsistencyInfoItem>
        /// <summary>
        /// A null or non-ConsistencyInfoItem argument gives false before the typed overload is
        /// reached.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ConsistencyInfoItem))
            {
                return false;
            }
            return Equals(obj as ConsistencyInfoItem);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares target type, ID and short message by value, but compares the detail lists by
        /// reference, and each instance builds its own list in the constructor. Tag and RelatedFile
        /// are not compared.
        /// </summary>
        public bool Equals(ConsistencyInfoItem other)
        {
            if (this._targetType != other.TargetType)
            {
                return false;
            }

            if (this.ID != other.ID)
            {
                return false;
            }

            if (this.ShortMessage != other.ShortMessage)
            {
                return false;
            }

            if (this.DetailsMessages != other.DetailsMessages)
            {
                return false;
            }

            return true;
        }
        #endregion
    }
}
