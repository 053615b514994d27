/*
 * Hands preview requests from one side of a remoting boundary to the other through a single static
 * first-in, first-out queue. The producer calls the static SetPreviewInfo in its own application
 * domain, and a remote client holding a PreviewHelper proxy calls the instance method
 * GetPreviewInfo to take the oldest entry. Both methods lock the queue itself, so enqueue and
 * dequeue never overlap. PreviewInfo is passed by reference as well, so each property read by the
 * consumer is a call back into the producer's domain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;

namespace ObveTra.SharedTypes
{
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.RemotingConfiguration)]
    public class PreviewHelper : MarshalByRefObject
    {
        #region Fields

        /// <summary>
        /// Static, so every PreviewHelper instance, including each one activated for a remote
        /// caller, sees the same queue; it is also the lock object for both methods.
        /// </summary>
        private static Queue<PreviewInfo> _previewInfoQueue = new Queue<PreviewInfo>();

        #endregion

        #region Methods

        /// <summary>
        /// Removes and returns the oldest entry; Queue.Dequeue throws InvalidOperationException
        /// when the queue is empty, so a caller should only ask after a SetPreviewInfo.
        /// </summary>
        public PreviewInfo GetPreviewInfo()
        {
            lock (_previewInfoQueue)
            {
                return _previewInfoQueue.Dequeue();
            }
        }

        /// <summary>
        /// Static so the producing side needs no PreviewHelper instance; entries come out in the
        /// order they were added.
        /// </summary>
        public static void SetPreviewInfo(PreviewInfo previewInfo)
        {
            lock (_previewInfoQueue)
            {
                _previewInfoQueue.Enqueue(previewInfo);
            }
        }

        #endregion
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.RemotingConfiguration)]
    public class PreviewInfo : MarshalByRefObject
    {
        #region Fields

        private string _imageName;
        private string _initString;
        private string _imgTree;
        private string _colorString;
        private Icon _productIcon;
        private int _pageNumber;
        /// <summary>
        /// Defaults to true, unlike the other flags, which start false; PageNumber starts at 0.
        /// </summary>
        private bool _opaqueBackground = true;
        private bool _useCache;

        #endregion

        #region Properties

        public string ImageName
        {
            get { return _imageName; }
            set { _imageName = value; }
        }

        public string InitString
        {
            get { return _initString; }
            set { _initString = value; }
        }

        public string ImageTree
        {
            get { return _imgTree; }
            set { _imgTree = value; }
        }

        public string ColorString
        {
            get { return _colorString; }
            set { _colorString = value; }
        }

        public Icon ProductIcon
        {
            get { return _productIcon; }
            set { _productIcon = value; }
        }

        public bool OpaqueBackground
        {
            get { return _opaqueBackground; }
            set { _opaqueBackground = value; }
        }

        public int PageNumber
        {
            get { return _pageNumber; }
            set { _pageNumber = value; }
        }

        public bool UseCache
        {
            get { return _useCache; }
            set { _useCache = value; }
        }

        #endregion
    }
}
