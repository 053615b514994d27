namespace LROutputManager.Target
{
    /// <summary>
    /// Where output goes: an image file path, a folder, or the name of a printer (spooler).
    /// </summary>
    public class LRTarget
    {
        public LRTarget(TargetType targetType, string destination)
        {
            TargetType = targetType;
            Destination = destination;
        }

        public TargetType TargetType { get; private set; }

        public string Destination { get; private set; }
    }
}
