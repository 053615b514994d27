/*
 * Links a record ID to two type IDs, an image type and a native type, and holds nothing else.
 */
using System;

namespace DBBraraNex5_0_0
{
	public class DBNativeContents : IDBNativeContents, IGetID
	{
		private Guid _iD;
		public Guid ID
		{
			get { return _iD; }
			set { _iD = value; }
		}

		private Guid _imageTypeGuid;
		public Guid ImageTypeGuid
		{
			get { return _imageTypeGuid; }
			set { _imageTypeGuid = value; }
		}

		private Guid _nativeTypeGuid;
		public Guid NativeTypeGuid
		{
			get { return _nativeTypeGuid; }
			set { _nativeTypeGuid = value; }
		}

	}
}
