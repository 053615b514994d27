/*
 * Fetches a localized string by key from the shared resource manager, falling back to an empty
 * string when the lookup throws.
 */
namespace QUARORIO.Localized.Resources {

    public class LocalizedResources : Properties.Resources {

        public static string GetViaReflection(string inputStr) {
            try {
                string resultMessage = Properties.Resources.ResourceManager.GetString(inputStr);
                return resultMessage;
            }
            catch (System.Exception) {
                // A null key throws ArgumentNullException and lands here, while an unknown key
                // returns null rather than reaching this branch.
                return string.Empty;
            }

        }

    }
}
