/*
 * Supplies System.Type handles for printer and paper property resources, for code that takes a
 * resource type rather than a string. The static constructor sets both fields once, before first
 * use, and the two getters only return them.
 */
namespace QUARORIO.Localized.Resources
{

    public static class ResourceTypes
    {
        private static System.Type _printerResourceType;
        private static System.Type _paperResourceType;

        static ResourceTypes()
        {
            // Both fields hold the same generated resource class, so printer and paper lookups
            // read one resource set.
            _printerResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources);
            _paperResourceType = typeof(QUARORIO.Localized.Resources.Properties.Resources);
        }

        public static System.Type GetPrinterPropertiesRessourceType()
        {
            return _printerResourceType;
        }

        public static System.Type GetPaperPropertiesRessourceType()
        {
            return _paperResourceType;
        }
    }
}
