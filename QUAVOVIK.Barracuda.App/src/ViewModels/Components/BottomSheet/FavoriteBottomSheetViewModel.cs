/*
 * Builds the list of entries for a favorites bottom sheet. The constructor that takes a list of
 * FavoritesActionType values turns each value into a ConfigurationListItem. Each item carries a
 * FavoriteActionModel with that action type as its Parameter, plus an icon name and localized
 * label text. Items keep the order of the input list, and a duplicate value gives a duplicate
 * item.
 */
using QUAVOVIK.Barracuda.App.Enums;
using QUAVOVIK.Barracuda.App.Models;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools.Models;

using MvvmHelpers;

using System.Collections.Generic;

namespace QUAVOVIK.Barracuda.App.ViewModels.Components.BottomSheet
{
    public class FavoriteBottomSheetViewModel : BaseViewModel
    {
        private ObservableRangeCollection<ConfigurationListItem> _actionList;
        
        public ObservableRangeCollection<ConfigurationListItem> ActionList
        {
            get => _actionList;
            set => SetProperty(ref _actionList, value);
        }

        #region Constructors
        /// <summary>
        /// Leaves ActionList null, so a bound view gets no entries.
        /// </summary>
        public FavoriteBottomSheetViewModel()
        {            
        }

        /// <summary>
        /// A null list throws NullReferenceException in the foreach loop.
        /// </summary>
        public FavoriteBottomSheetViewModel(List<FavoritesActionType> actions)
        {            
            // The collection is assigned before the loop, so SetProperty raises one property
            // notification. Items added later are reported through the collection's own change
            // events.
            ActionList = new ObservableRangeCollection<ConfigurationListItem>();
            foreach (var action in actions)
            {
                // Action types without a case add nothing. For example, input [Share, Apply]
                // yields the share item followed by the apply item.
                switch (action)
                {
                    case FavoritesActionType.Apply:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "apply_icon", Text = CommonResources.GENERAL_APPLY });
                        break;
                    
                    case FavoritesActionType.Delete:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "delete_icon", Text = CommonResources.GENERAL_DELETE });
                        break;
                    
                    case FavoritesActionType.Share:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "share_icon", Text = CommonResources.GENERAL_SHARE });
                        break;
                    
                    case FavoritesActionType.Rename:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "rename_icon", Text = CommonResources.GENERAL_RENAME });
                        break;

                    case FavoritesActionType.Import:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "import_icon", Text = CommonResources.GENERAL_IMPORT });
                        break;

                    case FavoritesActionType.ImportApply:
                        ActionList.Add(new ConfigurationListItem() { Parameter = new FavoriteActionModel() { ActionType = action }, Icon = "import_apply_icon", Text = CommonResources.GENERAL_IMPORT_APPLY });
                        break;
                }
            }
        }

        #endregion
    }
}
