namespace DBBraraNex5_0_0
{
    /// <summary>
    /// Interface of entity class DBFrameStateTransitions. Its identity is the pair of states, so it
    /// has no primary key of its own.
    /// </summary>
    public interface IDBFrameStateTransitions
    {
    }
}
