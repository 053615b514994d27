using System;
using DBBraraNex5_0_0.DbAdaption;

namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Converts model values into SQLite field values. It is the inverse of DbField2ModelLite and
    /// stores values as the program's SQLite layer does (QUARORIO.CPTypes.DB.Model2DbFieldLite).
    /// </summary>
    public class Model2DbFieldLite : IModel2DbField
    {
        public static readonly IModel2DbField s_Default = new Model2DbFieldLite();
        public static object Cast<T>(T m) => QUARORIO.CPTypes.DB.Model2DbFieldLite.Cast(m);
        object IModel2DbField.Cast<T>(T m) => Cast(m);
    }
}
