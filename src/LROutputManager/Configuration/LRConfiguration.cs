using LROutputManager.Target;

namespace LROutputManager.Configuration
{
    /// <summary>
    /// Configuration of one output: the logo printed on it and its target.
    /// </summary>
    public class LRConfiguration
    {
        public LRConfiguration(string logoFilePath, LRTarget target)
        {
            LogoFilePath = logoFilePath;
            Target = target;
        }

        public string LogoFilePath { get; private set; }

        public LRTarget Target { get; private set; }
    }
}
