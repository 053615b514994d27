using QUARORIO.Shared.Measurement;

namespace CPRemote
{
    /// <summary>
    /// What a measuring step factory of a remote session tells beyond IMeasureStepFactory: the
    /// profile type of the steps it creates.
    /// </summary>
    public interface IMeasureStepFactoryAdd
    {
        ProfileType Profile { get; }
    }
}
