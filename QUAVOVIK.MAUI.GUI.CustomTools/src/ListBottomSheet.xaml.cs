namespace QUAVOVIK.MAUI.GUI.CustomTools;
using QUAVOVIK.MAUI.GUI.CustomTools.ViewModels;
using CommunityToolkit.Maui.Views;

public partial class ListBottomSheet : Popup
{
}
