/*
 * Holds the mode in which the navigation menu was opened. Shell fills it from the "OpeningMode"
 * query parameter through the QueryProperty attribute, and MainViewModel sends FromDeviceList when
 * it opens the menu from the start screen.
 */
using QUAVOVIK.Barracuda.App.Resources.Languages;
using QUAVOVIK.Barracuda.Communication.BLE.Interfaces;
using QUAVOVIK.Barracuda.Logic.Interfaces;
using QUAVOVIK.Barracuda.App.Notifiers;
using QUAVOVIK.MAUI.CommonItems.LanguageSupport.Resources.Languages;
using QUAVOVIK.MAUI.GUI.CustomTools;
using CommunityToolkit.Mvvm.Input;
using MvvmHelpers;
using MvvmHelpers.Commands;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace QUAVOVIK.Barracuda.App.ViewModels
{
    [QueryProperty(nameof(OpeningMode), "OpeningMode")]
    public class NavigationMenuContentViewModel : BaseViewModel
    {
        #region Attributes
        private Enums.NavigationOpeningModeStatus _openingMode;
        #endregion Attributes
        #region Properties
        public Enums.NavigationOpeningModeStatus OpeningMode
        {
            get { return _openingMode; }
            // SetProperty notifies bound views, so they update when Shell applies the parameter
            // after navigation.
            set { SetProperty(ref _openingMode, value); }
        }
        #endregion Properties
    }
}
