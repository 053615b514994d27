using System;


namespace QUARORIO.Cache.Interface
{
    /// <summary>
    /// Event arguments used in <see cref="ICacheClient{T}.OnCacheChange"/>
    /// </summary>
    public class PreviewPartCreatedEventArgs : EventArgs
    {
        private readonly System.Drawing.Image _item;
        private readonly QUARORIO.Caching.Preview.AdditionalImageInfo _info;
        private readonly Nullable<System.Drawing.Color> _paperTint;
        private readonly System.Guid _uniqueBitmapID;
        private bool _imageConsumed;

        /// <summary>
        /// Creates a new preview part created event argument.
        /// </summary>
        /// <param name="itemWithID"><see cref="UniqueBitmap"/>that have a unique id, a preview and extra info about the image.</param>
        public PreviewPartCreatedEventArgs(UniqueBitmap itemWithID)
        {
            // This check guarantees that Info is never null after construction and that
            // PreviewImage always carries an AdditionalImageInfo tag.
            if (itemWithID == null ||
                itemWithID.Preview == null || 
                !(itemWithID.Preview.Tag is QUARORIO.Caching.Preview.AdditionalImageInfo))
            {
                throw new ArgumentException("Not a tagged image");
            }

            _uniqueBitmapID = itemWithID.UniqueBitmapID;
            _item = itemWithID.Preview;
            _paperTint = itemWithID.PaperTint;
            // Info is the Tag object of the preview image, not a copy.
            _info = (QUARORIO.Caching.Preview.AdditionalImageInfo)itemWithID.Preview.Tag;
        }
        
        /// <summary>
        /// Gets a unique identifier for an bitmap returned from the <see cref="ICacheClient{T}.OnCacheChange"/>.
        /// </summary>
        public Guid UniqueBitmapID
        {
            get
            {
                return _uniqueBitmapID;
            }
        }

        /// <summary>
        /// Gets a preview image of the <see cref="ICacheClient{T}.OnCacheChange"/>.event
        /// </summary>
        public System.Drawing.Image PreviewImage
        {
            get
            {
                // Returns the same Image instance passed in through the UniqueBitmap. The cache
                // may share this instance, depending on how it was retrieved.
                return _item;
            }
        }

        /// <summary>
        /// Gets additional information about the image.
        /// </summary>
        public QUARORIO.Caching.Preview.AdditionalImageInfo Info
        {
            get
            {
                return _info;
            }
        }
        /// <summary>
        /// Gets the paper tint of image being retrieved.
        /// </summary>
        public System.Nullable<System.Drawing.Color> PaperTint
        {
            get
            {
                return _paperTint;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating if the preview image
        /// retrieved has been consumed by the client.
        /// Certain methods used to retrieve the image from
        /// the cache will clone the image, all others, as requested
        /// will keep a reference to the retrieved preview image.
        /// </summary>
        public bool ImageConsumed
        {
            // Only stored here. Nothing in this class reads it or acts on it.
            get
            {
                return _imageConsumed;
            }
            set
            {
                _imageConsumed = value;
            }
        }
    }


    /// <summary>
    /// Used after the cache is retrieved
    /// </summary>
    public class UniqueBitmap
    {
        System.Drawing.Image _image;
        System.Guid _uniqueBitmapID;
        System.Nullable<System.Drawing.Color> _paperTint;

        /// <summary>
        /// No argument is validated here. PreviewPartCreatedEventArgs throws for a null preview or
        /// an untagged preview.
        /// </summary>
        public UniqueBitmap(System.Drawing.Image image, Guid uniqueBitmapID, System.Nullable<System.Drawing.Color> paperTint)
        {
            _image = image;
            _uniqueBitmapID = uniqueBitmapID;
            _paperTint = paperTint;
        }

        public System.Drawing.Image Preview
        {
            get
            {
                return _image;
            }
        }
        public System.Guid UniqueBitmapID
        {
            get
            {
                return _uniqueBitmapID;
            }
        }
        public System.Nullable<System.Drawing.Color> PaperTint
        {
          get 
          {
            return _paperTint;
          }
        }
    }

    public class CacheClientHelper<T> : ICacheClient<T>
    {
        public event CacheClientCallback<T> OnCacheChange;
        /// <summary>
        /// Used internally to fire the OnCacheChange event.
        /// </summary>
        /// <param name="item"></param>
        public void OnCacheItemUpdate(T item)
        {
            // The handler is copied locally so an unsubscribe between the null check and the call
            // cannot null it.
            CacheClientCallback<T> handler = OnCacheChange;

            if (handler != null)
            {
                handler(item);
            }
        }
    }
}
