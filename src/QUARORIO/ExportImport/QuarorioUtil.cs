/*
 * Reads the product caption from the database on demand and keeps it in a static field, so later
 * calls reuse it.
 */
using QUARORIO.CPTypes.System;
using System.Windows.Forms;
using Win32Util;

namespace QUARORIO.ExportImport
{
    public class QuarorioUtil
    {

        private static string ProductCaption = string.Empty;

        /// <summary>
        /// Returns product caption
        /// </summary>
        public static string GetProductCaption(QUARORIO.Db.IDbCommon2 dbCommon)
        {
            // An empty string means the caption has not been read yet. If the database returns an
            // empty caption, each later call reads it again.
            if (ProductCaption == string.Empty)
            {
                // With no database object, the empty caption is returned and nothing is cached, so
                // a later call that passes a database can still fill it.
                if (dbCommon == null)
                {
                    return ProductCaption;
                }
                else
                {
                    dbCommon.ReadDbInfo("VersionInfo", "ProductInfo", out ProductCaption);
                }
            }
            return ProductCaption;
        }
    }
}
