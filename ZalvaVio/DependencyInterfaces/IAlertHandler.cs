namespace ZalvaVio.DependencyInterfaces
{
    /// <summary>
    /// Interface IAlertHandler
    /// </summary>
    public interface IAlertHandler
    {
        /// <summary>
        /// Shows the app's about dialog on the native side.
        /// </summary>
        void ShowAboutDialog();
    }
}
