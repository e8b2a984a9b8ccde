/*
 * Platform hooks for closing the app and playing a notification sound.
 */
namespace ZalvaVio.DependencyInterfaces
{
    /// <summary>
    /// Interface IAppStateHandler
    /// </summary>
    public interface IAppStateHandler
    {
        void CloseApp();
        void PlayNotificationSound();
    }
}
