namespace QUARORIO.Db
{
    /// <summary>
    /// A transactional accessor that modifies: the statements of IDbModify run in one
    /// transaction that Commit makes lasting.
    /// </summary>
    public interface IDbCommitableModify : IDbModify, IDbCommitable
    {
    }
}
