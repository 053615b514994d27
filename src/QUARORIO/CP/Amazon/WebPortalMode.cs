namespace QUARORIO.CP.Amazon
{
    /// <summary>
    /// The cloud stage the program talks to. Each stage has its own endpoints and stage id;
    /// Custom starts from the DEV settings and takes its values from the local settings file.
    /// </summary>
    public enum WebPortalMode
    {
        DEV,
        QA,
        Production,
        Preprod,
        Test,
        Custom
    }
}
