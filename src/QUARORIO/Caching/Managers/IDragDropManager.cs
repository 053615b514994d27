namespace QUARORIO.Caching.Managers
{
    /// <summary>
    /// Manages the drag and drop operations within the caching objects.
    /// </summary>
    public interface IDragDropManager
    {
    }
}
