namespace QUARORIO.Tools.ControlUtilties
{
    /// <summary>
    /// Controls the way one control reacts on closing parent control.
    /// </summary>
    public enum ShutdownBehaviour
    {
        /// <summary>
        /// Treated like a regular control
        /// </summary>
        Regular,

        /// <summary>
        /// Control performs shutdown in any case
        /// </summary>
        AvoidAbort,

        /// <summary>
        /// Close started by some API call like e.g. setting PrintState to Shutdown.
        /// </summary>
        WaitTillCompletion
    }
}
