/*
 * Builds a fixed two-entry photo source list. The photo gallery entry comes first and the camera
 * entry second. Each entry carries a PhotoPickerActionModel naming its source, with localized text
 * and no icon.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;
using MvvmHelpers;

namespace QUAVOVIK.Barracuda.App.ViewModels.Components.BottomSheet;

public class PhotoActionBottomSheetViewModel : BaseViewModel
{   
    private ObservableRangeCollection<ConfigurationListItem> _actionList;

    public ObservableRangeCollection<ConfigurationListItem> ActionList
    {
        get => _actionList;
        set => SetProperty(ref _actionList, value);
    }

    public PhotoActionBottomSheetViewModel()
    {
        // The list is filled in a local first and then assigned, so the setter raises a single
        // notification with both entries present.
        ObservableRangeCollection<ConfigurationListItem> actionList = new();
        actionList.Add(new ConfigurationListItem() { Parameter = new PhotoPickerActionModel() { ActionType = PhotoPickerActionType.PhotoGallery }, Text = CommonResources.GENERAL_PHOTO_GALLERY });
        actionList.Add(new ConfigurationListItem() { Parameter = new PhotoPickerActionModel() { ActionType = PhotoPickerActionType.Camera }, Text = CommonResources.GENERAL_CAMERA });
        ActionList = actionList;
    }
}
