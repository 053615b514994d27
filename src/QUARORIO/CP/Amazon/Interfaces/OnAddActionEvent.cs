namespace QUARORIO.CP.Amazon.Interfaces
{
    /// <summary>
    /// Payload of the onAddAction subscription: the action that was just added.
    /// </summary>
    public class OnAddActionEvent : AmazonAction
    {
    }
}
