/*
 * Supplies JV-33 printing capabilities: the base receives the Guid parsed from the PrnConfigMi
 * resource string, and the model name is JV-33.
 */
using QUARORIO.PrnShared.Printer;
using QUARORIO.PrnShared.Properties;

namespace QUARORIO.PrnShared.Mimaki.JV33
{
    public class MiJvPrinting : MiPrinting
    {
        public MiJvPrinting()
            : base(new System.Guid(Properties.ExternalFiles.PrnConfigMi))
        {
        }

        protected override string ModelName
        {
            get { return "JV-33"; }
        }
    }
}
