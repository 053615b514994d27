/*
 * Mutable value type pairing a type name with an untyped old entity; in a default instance both
 * are null.
 */
namespace QUARORIO.CPTypes.ExportImport
{
    public struct ImportedCustomEntity
    {
        private string _type;
        private object _oldEntity;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public object OldEntity
        {
            get { return _oldEntity; }
            set { _oldEntity = value; }
        }
    }
}
