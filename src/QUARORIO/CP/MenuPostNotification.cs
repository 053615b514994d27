/*
 * Holds the handlers registered for one menu item and invokes all of them, if any, when
 * ExecutePostNotification is called.
 */
namespace QUARORIO.CP
{
    public class MenuPostNotification
    {
        public void ExecutePostNotification()
        {
            if (PostNotificationEvent != null)
            {
                PostNotificationEvent();
            }
        }

        public event PostNotificationDelegate PostNotificationEvent;
    }
}
