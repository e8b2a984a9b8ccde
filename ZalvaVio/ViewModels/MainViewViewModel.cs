/*
 * Sets only the page title on construction and holds no other state.
 */
namespace ZalvaVio.ViewModels
{
    public class MainViewViewModel : BaseViewModel
    {
        public MainViewViewModel()
        {
            Title = "Wolf of Events";
        }
    }
}
