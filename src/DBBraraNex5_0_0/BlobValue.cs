/*
 * Wraps a byte array so blobs can be ordered through IComparable: shorter arrays sort first, and
 * arrays of equal length are compared byte by byte from the start.
 */
using System;
using System.Linq;

namespace DBBraraNex5_0_0
{
  [Serializable]
  public class BlobValue : IComparable
  {
    private byte[] _data = new byte[0];

    public Byte[] Data
    {
      get
      {
        return _data;
      }
      set
      {
        _data = value;
      }
    }

    /// <summary>
    /// Stores the given array itself, so later changes to the caller's array show through Data.
    /// </summary>
    public BlobValue(Byte[] data)
    {
      _data = data;
    }

    /// <summary>
    /// Explicit implementation, reached only through an IComparable reference. For example, {1,9}
    /// against {1,2,3} gives -1 by length alone, and {1,5} against {1,3} gives 1 at index 1.
    /// </summary>
    int IComparable.CompareTo(object obj)
    {
      BlobValue otherBlob = obj as BlobValue;

      if (otherBlob != null)
      {
        //if sizes are equal compare in detail
        if (otherBlob._data.Length == this._data.Length)
        {
          for (int index = 0; index < this._data.Length; index++)
          {
            if (this._data[index] != otherBlob._data[index])
            {
              if (this._data[index] < otherBlob._data[index])
                return -1;
              else if (this._data[index] > otherBlob._data[index])
                return 1;
            }
          }
          return 0;
        }
        else
        {
          if (this._data.Length < otherBlob._data.Length)
            return -1;
          else
            return 1;
        }
      }

      // A null argument also ends here, because the as-cast yields null.
      throw new ArgumentException("Object is not from type BlobValue");
    }
  }
}
