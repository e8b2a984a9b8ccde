namespace ZalvaVio.DependencyInterfaces
{
    /// <summary>
    /// Interface IProgressDialogHandler
    /// </summary>
    public interface IProgressDialogHandler
    {
        /// <summary>
        /// Shows the progress dialog.
        /// </summary>
        /// <param name="title">The title.</param>
        void ShowProgressDialog(string title);
        /// <summary>
        /// Hides the progress dialog.
        /// </summary>
        void HideProgressDialog();
    }
}
