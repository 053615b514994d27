namespace CPRemote
{
    /// <summary>
    /// Control of the remoting stub by its host: CleanUp ends all calibration sessions (unlocks
    /// their resources).
    /// </summary>
    public interface IStubCtrl
    {
        bool CleanUp();
    }
}
