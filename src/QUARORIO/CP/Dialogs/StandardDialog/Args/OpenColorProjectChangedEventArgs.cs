/*
 * Event data pairing an OpenColorProject with a name string, both supplied by the raiser and
 * handed back unchanged through read-only properties.
 */
namespace QUARORIO.CP.Dialogs.StandardDialog.Args
{
    public class OpenColorProjectChangedEventArgs : System.EventArgs
    {
        private OpenColorProject _ocp;
        private string _name;

        public OpenColorProjectChangedEventArgs(OpenColorProject ocp, string name)
        {
            _ocp = ocp;
            _name = name;
        }

        public OpenColorProject OpenColorProject { get { return _ocp; } }
        public string Name { get { return _name; } }
    }
}
