/*
 * Refills an existing list from an object array: the list is cleared first, a null array leaves it
 * empty, and each element is cast to T.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace DbSetup.Tools
{
    class ContainerConverter
    {
        public static void Convert2List<T>(object[] objects, ref List<T> list)
        {
            list.Clear();
            if (objects == null)
                return;
            foreach (T obj in objects)
            {
                list.Add(obj);
            }
        }
    }
}
