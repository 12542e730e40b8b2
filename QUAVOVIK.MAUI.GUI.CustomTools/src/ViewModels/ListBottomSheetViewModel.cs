/*
 * View model whose CloseCommand closes the popup held in CurrentPopup, so that field must be
 * assigned before the command runs.
 */
namespace QUAVOVIK.MAUI.GUI.CustomTools.ViewModels
{
    public class ListBottomSheetViewModel : MvvmHelpers.BaseViewModel
    {
        public CommunityToolkit.Maui.Views.Popup CurrentPopup;

        

        public ListBottomSheetViewModel()
        {
            CloseCommand = new Command(Close);
        }

        void Close()
        {
            CurrentPopup.Close();
        }

        public Command CloseCommand { get; set; }
    }
}
