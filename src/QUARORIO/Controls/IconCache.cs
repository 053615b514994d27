using System;
using System.Drawing;
using System.Reflection;
using System.Collections;
using System.IO;

namespace QUARORIO.Controls
{
    /// <summary>
    /// Keys are stored in a SortedList, so all keys must be comparable enums of the same type.
    /// Adding a duplicate key throws ArgumentException.
    /// </summary>
    public class IconCache
    {
        private SortedList	m_IconCache;

		#region constructors
		public IconCache( )
        {
            m_IconCache = new SortedList();
        }
		#endregion

		#region public methods

		public void AddImage(Enum eKey, Image img)
		{
			m_IconCache.Add(eKey, img);
		}


		/// <summary>
		/// retrieves a resource from the executing assembly.
		/// </summary>
		public bool AddImage(Enum eKey, String sResName)
		{
			return AddImage(eKey, sResName, Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// Returns false when the assembly is null or no manifest resource has that name. In that
		/// case nothing is added.
		/// </summary>
		public bool AddImage(Enum eKey, String sResName, Assembly asem)
		{
            bool bRet = false;

			if(asem != null) 
            {
				Stream hStream = asem.GetManifestResourceStream(sResName);

				if(hStream != null)
				{
					Image img;
					using (Bitmap hSrc = new Bitmap(hStream))
						img = new Bitmap(hSrc);
					
					m_IconCache.Add(eKey, img);
					bRet = true;
					hStream.Dispose();
				}
			}
			return bRet;
		} 

		#endregion

		#region properties

		/// <summary>
		/// returns the image from the IconCache at the specified index or
		/// returns null if the index does not exist.
		/// </summary>
        public Image this[Enum eKey]
        {
            get 
            {
				if(m_IconCache.Contains(eKey)) 
					return (m_IconCache[eKey] as Image);
				else return null;
            }
        }
		#endregion
	}
}
